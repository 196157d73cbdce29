/*
 * Builds, but does not send, the write requests that set a third-generation receiving card's
 * modes, registers and tables. Each public setter pairs a fixed 32-bit card address with a payload
 * and hands both to the private Write. The address is either a literal or a
 * ThirdGenerationAddressMappingScanBoard constant. Write splits the address into high and low
 * 16-bit halves and wraps everything in a PackageRequestWriteData stamped with the class's source
 * address and device type. SetScanBoardRunLineTableNew instead adds an offset to its base address
 * and builds a PackageRequestWriteFile that carries a file path rather than bytes. No method keeps
 * state between calls; sending and ordering the returned requests is up to the caller.
 */
using System;
using Nova.Message.Common;
using Nova.SILayer.InternalObject;

namespace Nova.SILayer.CommunicationProtocol
{
    /// <summary>
    /// Builds the write requests of a third-generation receiving card: each setting as data at its
    /// card address (ThirdGenerationAddressMappingScanBoard), from the LED control system (254) to
    /// the receiving card (device type 1) at sender, port and card index.
    /// </summary>
    public static class ThirdGenerationProtocolParserScanBoard
    {
        /// <summary>
        /// Both constants go into every request this class builds, through Write and
        /// SetScanBoardRunLineTableNew alike, so changing either one changes the source or device
        /// type of all of them.
        /// </summary>
        private const byte ControlSystemAddress = 254;
        private const byte ReceivingCardType = 1;

        /// <summary>Kill mode (0: display on, 0xFF: black).</summary>
        public static PackageRequestWriteData SetKillMode(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, int value, BeginPackageRequestEventHandler beginRequest)
        {
            // Only the low 8 bits of value are sent: in C#'s default unchecked context (byte)value
            // turns 0x1FF into 0xFF. The address 0x02000100 goes out as high half 0x0200 and low
            // half 0x0100.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x02000100, new[] { (byte)value }, beginRequest, null);
        }

        /// <summary>Lock (freeze) the displayed frame.</summary>
        public static PackageRequestWriteData SetLockMode(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, int value, BeginPackageRequestEventHandler beginRequest)
        {
            // Same one-byte form as SetKillMode at low half 0x0102; the request carries no
            // completion handler.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x02000102, new[] { (byte)value }, beginRequest, null);
        }

        /// <summary>Half-frequency mode.</summary>
        public static PackageRequestWriteData SetHalfFreqSetMode(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, int value, BeginPackageRequestEventHandler beginRequest)
        {
            // One-byte write at low half 0x0103, under the high half 0x0200 shared by the kill,
            // lock, self-test and smart-mode setters.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x02000103, new[] { (byte)value }, beginRequest, null);
        }

        /// <summary>Smart (chained) setting mode: 0 normal.</summary>
        public static PackageRequestWriteData SetSmartSetMode(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, int value, BeginPackageRequestEventHandler beginRequest)
        {
            // One byte at 0x02000104; values above 255 lose their high bits in the byte cast, so a
            // caller passing 256 writes 0.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x02000104, new[] { (byte)value }, beginRequest, null);
        }

        /// <summary>The test-frame (self-test) mode.</summary>
        public static PackageRequestWriteData SetSelfTestMode(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, ScanBoardTestModeParameter mode, BeginPackageRequestEventHandler beginRequest)
        {
            // The enum's underlying type is byte, so this cast cannot truncate. NonScanline,
            // selftest_Okey and BitmodeTest_Okey go out as 0x00, 0x01 and 0x02 at 0x02000101,
            // between the kill and lock addresses.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x02000101, new[] { (byte)mode }, beginRequest, null);
        }

        /// <summary>The extended-bit (22-bit) enable.</summary>
        public static PackageRequestWriteData SetScannerxBitEnable(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, int value, BeginPackageRequestEventHandler beginRequest)
        {
            // Same high half 0x0200 as the mode setters, low half 0x019C; one byte taken from
            // value.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x0200019C, new[] { (byte)value }, beginRequest, null);
        }

        /// <summary>The scan IC count.</summary>
        public static PackageRequestWriteData SetScaleInfo(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, int value, BeginPackageRequestEventHandler beginRequest)
        {
            // The only setter here whose payload is four bytes. BitConverter.GetBytes writes the
            // int in the host's byte order, so on a little-endian machine 16 becomes 10 00 00 00,
            // and the request length is 4.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x0200002C, BitConverter.GetBytes(value), beginRequest, null);
        }

        /// <summary>Makes the card regenerate its run-line table.</summary>
        public static PackageRequestWriteData SetGenLinearScanBoardRunLineTable(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, int value, BeginPackageRequestEventHandler beginRequest)
        {
            // Shares high half 0x0100 with SetRecaculateParameter at 0x01000012, but this one
            // passes null for the completion handler.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x01000013, new[] { (byte)value }, beginRequest, null);
        }

        /// <summary>Makes the card recalculate its parameters.</summary>
        public static PackageRequestWriteData SetRecaculateParameter(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, int value, BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest)
        {
            // This is the only one-byte setter that forwards a completion handler; it goes into
            // the request alongside the begin handler.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x01000012, new[] { (byte)value }, beginRequest, completeRequest);
        }

        /// <summary>The module display data (V2.1 bytes).</summary>
        public static PackageRequestWriteData SetScanbdV2_1(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest)
        {
            // The whole array is sent, its length taken from data.Length, at 0x02000800 (high
            // 0x0200, low 0x0800).
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x02000800, data, beginRequest, null);
        }

        /// <summary>The driver chip's register groups.</summary>
        public static PackageRequestWriteData Set5359RegAddress(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest)
        {
            // The address comes from a mapping constant rather than a literal, so its value lives
            // in ThirdGenerationAddressMappingScanBoard; Write splits it the same way.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, ThirdGenerationAddressMappingScanBoard.Register5359Addres, data, beginRequest, null);
        }

        /// <summary>The refresh-rate adaptation parameters.</summary>
        public static PackageRequestWriteData SetScanner_AutoRefreshRate(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest)
        {
            // The caller's bytes go unchanged to the mapping's NewAutoFrequencyAddr, with no
            // completion handler.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, ThirdGenerationAddressMappingScanBoard.NewAutoFrequencyAddr, data, beginRequest, null);
        }

        /// <summary>The module's scan order (ABCD code).</summary>
        public static PackageRequestWriteData SetModuleScanSequenceInfo(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest)
        {
            // Writes the caller's bytes at Module_ScanSequenceInfoAddr; nothing here checks their
            // length or format.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, ThirdGenerationAddressMappingScanBoard.Module_ScanSequenceInfoAddr, data, beginRequest, null);
        }

        /// <summary>The module's point table.</summary>
        public static PackageRequestWriteData SetModuleRunLineTable(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, int dataLength, BeginPackageRequestEventHandler beginRequest)
        {
            // dataLength is forwarded, so the request length is the caller's count rather than
            // data.Length. A negative count falls back to the whole array, as Write's default
            // does.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, ThirdGenerationAddressMappingScanBoard.ModuleRunLineTableAddr, data, beginRequest, null, dataLength);
        }

        /// <summary>The OE table.</summary>
        public static PackageRequestWriteData SetOETable(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, int dataLength, BeginPackageRequestEventHandler beginRequest)
        {
            // Same length rule as SetModuleRunLineTable: a 1024-byte buffer with dataLength 600
            // yields a request whose length is 600.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, ThirdGenerationAddressMappingScanBoard.OETableAddr, data, beginRequest, null, dataLength);
        }

        /// <summary>The OE table of irregular cabinets.</summary>
        public static PackageRequestWriteData SetScanner_NewOETable(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest)
        {
            // Goes to the mapping's ScanCbbModeAddr constant with the full array length.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, ThirdGenerationAddressMappingScanBoard.ScanCbbModeAddr, data, beginRequest, null);
        }

        /// <summary>The low-gray code table.</summary>
        public static PackageRequestWriteData SetScanner_LowGrayCodeTable(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest)
        {
            // The literal address 0x2B000000 splits into high half 0x2B00 and low half 0x0000.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x2B000000, data, beginRequest, null);
        }

        /// <summary>The irregular-cabinet table.</summary>
        public static PackageRequestWriteData SetScannerIrCabientCfg(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest)
        {
            // Sends the whole array to ScannerIrCanbinetCfgAddr, with no completion handler.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, ThirdGenerationAddressMappingScanBoard.ScannerIrCanbinetCfgAddr, data, beginRequest, null);
        }

        /// <summary>The module flash topology.</summary>
        public static PackageRequestWriteData SetLightPlankFlashTopology(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest)
        {
            // Passes the completion handler through, as the gamma and recalculation setters do.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, ThirdGenerationAddressMappingScanBoard.LightPlankFlashTopologyAddr, data, beginRequest, completeRequest);
        }

        /// <summary>The flash topology of modules without smart module.</summary>
        public static PackageRequestWriteData SetNoSmartModuleLightPlankFlashTopology(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest)
        {
            // Same form as SetLightPlankFlashTopology but at
            // NoSmartModuleLightPlankFlashTopologyAddr; both handlers are forwarded.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, ThirdGenerationAddressMappingScanBoard.NoSmartModuleLightPlankFlashTopologyAddr, data, beginRequest, completeRequest);
        }

        /// <summary>The gamma table.</summary>
        public static PackageRequestWriteData SetRedGammaTableData(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest, bool isXBit)
        {
            // The base gamma table goes to 0x05000000 (high 0x0500, low 0x0000). The three extend
            // tables below sit in the same high group.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x05000000, data, beginRequest, completeRequest);
        }

        /// <summary>The red gamma table's high 16 bits.</summary>
        public static PackageRequestWriteData SetRedGammaExtendTableData(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest, bool isXBit)
        {
            // The red, green and blue extend tables start at low halves 0x0600, 0x0800 and 0x0A00,
            // each 0x200 apart in address.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x05000600, data, beginRequest, completeRequest);
        }

        /// <summary>The green gamma table's high 16 bits.</summary>
        public static PackageRequestWriteData SetGreenGammaExtendTableData(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest, bool isXBit)
        {
            // Green extend table at 0x05000800, which splits to 0x0500 and 0x0800.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x05000800, data, beginRequest, completeRequest);
        }

        /// <summary>The blue gamma table's high 16 bits.</summary>
        public static PackageRequestWriteData SetBlueGammaExtendTableData(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest, bool isXBit)
        {
            // Blue extend table at 0x05000A00; like the other gamma setters it forwards
            // completeRequest.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x05000A00, data, beginRequest, completeRequest);
        }

        /// <summary>The cbb latch RAM table (display).</summary>
        public static PackageRequestWriteData SetScanner_MutiChipLatRamDisplay(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest)
        {
            // The latch and decode display tables share high half 0x1000, at low halves 0x0200 and
            // 0x0800.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x10000200, data, beginRequest, null);
        }

        /// <summary>The cbb decode RAM table (display).</summary>
        public static PackageRequestWriteData SetScanner_MutiChipDecodeRamDisplay(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest)
        {
            // Decode display table at 0x10000800, sent with the full array length.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x10000800, data, beginRequest, null);
        }

        /// <summary>Chip RAM table A (DCLK).</summary>
        public static PackageRequestWriteData SetScanner_MutiChipRamA(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest)
        {
            // By address the chip RAM tables are not in letter order. A, E, H and F sit at
            // 0x0E000000, 0x0E000100, 0x0E000200 and 0x0E000300. B, C, G and D sit at 0x1A000000
            // to 0x1A000300 in steps of 0x100. Each letter's address must therefore be kept
            // exactly as written.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x0E000000, data, beginRequest, null);
        }

        /// <summary>Chip RAM table B (latch).</summary>
        public static PackageRequestWriteData SetScanner_MutiChipRamB(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest)
        {
            // Table B opens the 0x1A00 group at low half 0x0000.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x1A000000, data, beginRequest, null);
        }

        /// <summary>Chip RAM table C (GCLK).</summary>
        public static PackageRequestWriteData SetScanner_MutiChipRamC(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest)
        {
            // Table C sits at 0x1A000100, the second slot of the 0x1A00 group.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x1A000100, data, beginRequest, null);
        }

        /// <summary>Chip RAM table D (pattern ABCD).</summary>
        public static PackageRequestWriteData SetScanner_MutiChipRamD(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest)
        {
            // Table D is the last of the 0x1A00 group at 0x1A000300, one step after G.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x1A000300, data, beginRequest, null);
        }

        /// <summary>Chip RAM table E.</summary>
        public static PackageRequestWriteData SetScanner_MutiChipRamE(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest)
        {
            // Table E sits at 0x0E000100, between A and H.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x0E000100, data, beginRequest, null);
        }

        /// <summary>Chip RAM table F.</summary>
        public static PackageRequestWriteData SetScanner_MutiChipRamF(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest)
        {
            // Table F is the last of the 0x0E00 group at 0x0E000300.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x0E000300, data, beginRequest, null);
        }

        /// <summary>Chip RAM table G.</summary>
        public static PackageRequestWriteData SetScanner_MutiChipRamG(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest)
        {
            // Table G sits at 0x1A000200, between C and D.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x1A000200, data, beginRequest, null);
        }

        /// <summary>Chip RAM table H.</summary>
        public static PackageRequestWriteData SetScanner_MutiChipRamH(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest)
        {
            // Table H sits at 0x0E000200, between E and F.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, 0x0E000200, data, beginRequest, null);
        }

        /// <summary>The cbb chip RAM table at the given address.</summary>
        public static PackageRequestWriteData SetScanner_MutiChipCbbRam(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest, uint address)
        {
            // The address comes from the caller and is split like the fixed ones. Passing
            // 0x0E000300 therefore yields the same request as SetScanner_MutiChipRamF with the
            // same data.
            return Write(portName, senderIndex, portIndex, scanBdIndex, timeout, tag, isHighPriority, address, data, beginRequest, null);
        }

        /// <summary>The cabinet's run-line table, from the file it was saved to.</summary>
        public static PackageRequestWriteFile SetScanBoardRunLineTableNew(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout, string tag, bool isHighPriority, string fileNameWithPath, int offset, BeginPackageRequestEventHandler beginRequest)
        {
            // offset is cast to uint and added to the base. A carry out of the low 16 bits lands
            // in the high half after the split below: a low half of 0xFF00 plus 0x200 gives low
            // 0x0100 and a high half one greater. In the default unchecked context, a negative
            // offset wraps to an address below the base.
            uint address = ThirdGenerationAddressMappingScanBoard.ScanBoardRunLineTableAddr + (uint)offset;
            // Uses the same header fields and address split as Write, but the payload is the file
            // at fileNameWithPath and the completion handler is null. The file itself is not
            // opened here.
            return new PackageRequestWriteFile(portName, ControlSystemAddress, senderIndex, ReceivingCardType, portIndex, scanBdIndex,
                (ushort)(address >> 16), (ushort)address, PackageBase.DoNothingWhenTimeoutOrError, timeout, tag, isHighPriority,
                fileNameWithPath, beginRequest, null);
        }

        /// <summary>
        /// Common builder for every byte-array setter. dataLength defaults to -1, meaning the whole
        /// array; with that default, data must not be null because data.Length is read.
        /// </summary>
        private static PackageRequestWriteData Write(string portName, byte senderIndex, byte portIndex, ushort scanBdIndex, int timeout,
            string tag, bool isHighPriority, uint address, byte[] data, BeginPackageRequestEventHandler beginRequest,
            CompletePackageRequestEventHandler completeRequest, int dataLength = -1)
        {
            // The address splits as 0x05000A00 into high (address >> 16) = 0x0500 and low 0x0A00,
            // the ushort cast keeping only the lower 16 bits. Every request also gets
            // PackageBase.DoNothingWhenTimeoutOrError and the caller's timeout, tag and priority.
            return new PackageRequestWriteData(portName, ControlSystemAddress, senderIndex, ReceivingCardType, portIndex, scanBdIndex,
                (ushort)(address >> 16), (ushort)address, PackageBase.DoNothingWhenTimeoutOrError, timeout, tag, isHighPriority,
                data, dataLength < 0 ? data.Length : dataLength, beginRequest, completeRequest);
        }
    }
}
