using System.IO;
using Nova.Message.Common;
using SyveTra.GigabitSystem.Common;

namespace Nova.Equipment.Protocol.TGProtocol
{
    /// <summary>
    /// The requests of point correction: the scan board's gamma, brightness, gamma tables,
    /// correction switch and coefficient storage, and the sending card's HD mode. A scan-board
    /// request goes to the boards at sender, port and board index (the broadcast addresses reach
    /// every one).
    /// </summary>
    public static partial class TGProtocolParser
    {
        /// <summary>The scan board's parameter block (ScanBoardProperty reads it).</summary>
        public const uint ScanBoardParametersAddr = 0x02000000;

        /// <summary>Correction switch: bit 0 on, bits 1-2 CorrectType, bit 3 low-grey chroma correction.</summary>
        public const uint CorrectionSwitchAddr = 0x02000030;

        /// <summary>Writing here makes the scan board store its coefficients in flash: the command, then the value.</summary>
        public const uint CoefficientStoreAddr = 0x02000040;

        public const byte CoefficientStoreCommand = 0x01;

        /// <summary>The red gamma table; green, blue and the extended red, green and blue follow, 0x10000 apart.</summary>
        public const uint RedGammaTableAddr = 0x03000000;

        /// <summary>
        /// Table n starts at RedGammaTableAddr + n × GammaTableStep: red 0, green 1, blue 2,
        /// extended red 3, extended green 4, extended blue 5. Blue, for example, starts at
        /// 0x03020000.
        /// </summary>
        public const uint GammaTableStep = 0x10000;

        /// <summary>The sending card's HD mode (HDEnableMode, one byte).</summary>
        public const uint HDEnableAddr = 0x02000211;

        /// <summary>
        /// This goes in the place where sending-card requests pass SenderDevice.
        /// </summary>
        private const byte ScanBoardDevice = 1;

        public static PackageRequestWriteData SetCoefficientStore2SpiFlash(string portName, byte senderIndex, byte portIndex,
            ushort scanBoardIndex, int timeout, string tag, bool isHighPriority, byte value,
            BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest)
        {
            // This is one write of two bytes: CoefficientStoreCommand at the address, then value
            // in the next byte.
            return Write(portName, senderIndex, portIndex, scanBoardIndex, CoefficientStoreAddr, timeout, tag, isHighPriority,
                new[] { CoefficientStoreCommand, value }, beginRequest, completeRequest);
        }

        public static PackageRequestWriteData SetCorrectionOn(string portName, byte senderIndex, byte portIndex,
            ushort scanBoardIndex, int timeout, string tag, bool isHighPriority, bool isEnable, CorrectType correctType,
            bool isChromaCorrentionLowGray, BeginPackageRequestEventHandler beginRequest,
            CompletePackageRequestEventHandler completeRequest)
        {
            // CorrectType must be 0 to 3 to stay in bits 1-2; a value of 4 would land on bit 3,
            // the low-grey flag. For example, on, type 2 and low grey give 1 | 4 | 8 = 0x0D.
            // Disabling still writes the type and low-grey bits, with bit 0 clear.
            byte value = (byte)((isEnable ? 1 : 0) | ((int)correctType << 1) | (isChromaCorrentionLowGray ? 8 : 0));
            return Write(portName, senderIndex, portIndex, scanBoardIndex, CorrectionSwitchAddr, timeout, tag, isHighPriority,
                new[] { value }, beginRequest, completeRequest);
        }

        /// <summary>Reads the whole parameter block of one scan board.</summary>
        public static PackageRequestReadData ReadOnePackageSBParameters(string portName, byte senderIndex, byte portIndex,
            ushort scanBoardIndex, int timeout, string tag, BeginPackageRequestEventHandler beginRequest,
            CompletePackageRequestEventHandler completeRequest)
        {
            // The address goes as its high and low 16-bit halves, 0x0200 and 0x0000. The length is
            // the whole block, MaxValueInfo.MAX_PARAMETER_TABLE_LEN.
            return new PackageRequestReadData(portName, ControlSystem, senderIndex, ScanBoardDevice, portIndex, scanBoardIndex,
                (ushort)(ScanBoardParametersAddr >> 16), (ushort)(ScanBoardParametersAddr & 0xFFFF), PackageBase.DoNothingWhenTimeoutOrError,
                timeout, tag, MaxValueInfo.MAX_PARAMETER_TABLE_LEN, beginRequest, completeRequest);
        }

        public static PackageRequestWriteData SetGamma(string portName, byte senderIndex, byte portIndex, ushort scanBoardIndex,
            int timeout, string tag, bool isHighPriority, byte gamma, BeginPackageRequestEventHandler beginRequest,
            CompletePackageRequestEventHandler completeRequest)
        {
            // This writes one byte at ScanBoardProperty's offset, so reads and writes of the block
            // share one layout.
            return Write(portName, senderIndex, portIndex, scanBoardIndex, ScanBoardParametersAddr + ScanBoardProperty.GammaOffset,
                timeout, tag, isHighPriority, new[] { gamma }, beginRequest, completeRequest);
        }

        public static PackageRequestWriteData SetGlobalBrightness(string portName, byte senderIndex, byte portIndex,
            ushort scanBoardIndex, int timeout, string tag, bool isHighPriority, byte brightness,
            BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest)
        {
            // This writes one byte at ScanBoardProperty's brightness offset within the parameter
            // block.
            return Write(portName, senderIndex, portIndex, scanBoardIndex, ScanBoardParametersAddr + ScanBoardProperty.BrightnessOffset,
                timeout, tag, isHighPriority, new[] { brightness }, beginRequest, completeRequest);
        }

        public static PackageRequestWriteData SetCustomGammaConfigInfo(string portName, byte senderIndex, byte portIndex,
            ushort scanBoardIndex, int timeout, string tag, bool isHighPriority, byte value,
            BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest)
        {
            return Write(portName, senderIndex, portIndex, scanBoardIndex, ScanBoardParametersAddr + ScanBoardProperty.CustomGammaOffset,
                timeout, tag, isHighPriority, new[] { value }, beginRequest, completeRequest);
        }

        /// <summary>The red gamma table from memory; the last argument is reserved (every caller passes false).</summary>
        public static PackageRequestWriteData SetRedGammaTableData(string portName, byte senderIndex, byte portIndex,
            ushort scanBoardIndex, int timeout, string tag, bool isHighPriority, byte[] table,
            BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest, bool reserved)
        {
            // The write length is the table's own length, and a null table throws in Write.
            return Write(portName, senderIndex, portIndex, scanBoardIndex, RedGammaTableAddr, timeout, tag, isHighPriority,
                table, beginRequest, completeRequest);
        }

        /// <summary>The green gamma table from a file, written offset bytes into the table.</summary>
        public static PackageRequestWriteFile SetGreenGammaTable(string portName, byte senderIndex, byte portIndex,
            ushort scanBoardIndex, int timeout, string tag, bool isHighPriority, string fileName, int offset,
            BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest)
        {
            // Green is table 1, so the write goes to 0x03010000 plus offset.
            return WriteTable(1, portName, senderIndex, portIndex, scanBoardIndex, timeout, tag, isHighPriority, fileName, offset,
                beginRequest, completeRequest);
        }

        public static PackageRequestWriteFile SetBlueGammaTable(string portName, byte senderIndex, byte portIndex,
            ushort scanBoardIndex, int timeout, string tag, bool isHighPriority, string fileName, int offset,
            BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest)
        {
            return WriteTable(2, portName, senderIndex, portIndex, scanBoardIndex, timeout, tag, isHighPriority, fileName, offset,
                beginRequest, completeRequest);
        }

        public static PackageRequestWriteFile SetExtendRedGammaTable(string portName, byte senderIndex, byte portIndex,
            ushort scanBoardIndex, int timeout, string tag, bool isHighPriority, string fileName, int offset,
            BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest, bool reserved)
        {
            return WriteTable(3, portName, senderIndex, portIndex, scanBoardIndex, timeout, tag, isHighPriority, fileName, offset,
                beginRequest, completeRequest);
        }

        public static PackageRequestWriteFile SetExtendGreenGammaTable(string portName, byte senderIndex, byte portIndex,
            ushort scanBoardIndex, int timeout, string tag, bool isHighPriority, string fileName, int offset,
            BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest, bool reserved)
        {
            return WriteTable(4, portName, senderIndex, portIndex, scanBoardIndex, timeout, tag, isHighPriority, fileName, offset,
                beginRequest, completeRequest);
        }

        public static PackageRequestWriteFile SetExtendBlueGammaTable(string portName, byte senderIndex, byte portIndex,
            ushort scanBoardIndex, int timeout, string tag, bool isHighPriority, string fileName, int offset,
            BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest, bool reserved)
        {
            return WriteTable(5, portName, senderIndex, portIndex, scanBoardIndex, timeout, tag, isHighPriority, fileName, offset,
                beginRequest, completeRequest);
        }

        /// <summary>Reads one scan board's red gamma table into fileName; the last argument is reserved (every caller passes false).</summary>
        public static PackageRequestReadFile ReadRedGammaTable(string portName, byte senderIndex, byte portIndex, ushort scanBoardIndex,
            int timeout, string tag, string fileName, BeginPackageRequestEventHandler beginRequest,
            CompletePackageRequestEventHandler completeRequest, bool reserved)
        {
            return ReadTable(0, portName, senderIndex, portIndex, scanBoardIndex, timeout, tag, fileName, beginRequest, completeRequest);
        }

        public static PackageRequestReadFile ReadGreenGammaTable(string portName, byte senderIndex, byte portIndex, ushort scanBoardIndex,
            int timeout, string tag, string fileName, BeginPackageRequestEventHandler beginRequest,
            CompletePackageRequestEventHandler completeRequest, bool reserved)
        {
            return ReadTable(1, portName, senderIndex, portIndex, scanBoardIndex, timeout, tag, fileName, beginRequest, completeRequest);
        }

        public static PackageRequestReadFile ReadBlueGammaTable(string portName, byte senderIndex, byte portIndex, ushort scanBoardIndex,
            int timeout, string tag, string fileName, BeginPackageRequestEventHandler beginRequest,
            CompletePackageRequestEventHandler completeRequest, bool reserved)
        {
            return ReadTable(2, portName, senderIndex, portIndex, scanBoardIndex, timeout, tag, fileName, beginRequest, completeRequest);
        }

        public static PackageRequestReadFile ReadExtendRedGammaTable(string portName, byte senderIndex, byte portIndex, ushort scanBoardIndex,
            int timeout, string tag, string fileName, BeginPackageRequestEventHandler beginRequest,
            CompletePackageRequestEventHandler completeRequest, bool reserved)
        {
            return ReadTable(3, portName, senderIndex, portIndex, scanBoardIndex, timeout, tag, fileName, beginRequest, completeRequest);
        }

        public static PackageRequestReadFile ReadExtendGreenGammaTable(string portName, byte senderIndex, byte portIndex, ushort scanBoardIndex,
            int timeout, string tag, string fileName, BeginPackageRequestEventHandler beginRequest,
            CompletePackageRequestEventHandler completeRequest, bool reserved)
        {
            return ReadTable(4, portName, senderIndex, portIndex, scanBoardIndex, timeout, tag, fileName, beginRequest, completeRequest);
        }

        public static PackageRequestReadFile ReadExtendBlueGammaTable(string portName, byte senderIndex, byte portIndex, ushort scanBoardIndex,
            int timeout, string tag, string fileName, BeginPackageRequestEventHandler beginRequest,
            CompletePackageRequestEventHandler completeRequest, bool reserved)
        {
            return ReadTable(5, portName, senderIndex, portIndex, scanBoardIndex, timeout, tag, fileName, beginRequest, completeRequest);
        }

        /// <summary>The file a gamma-table read filled; false when the read failed or left no file.</summary>
        public static bool ParseRedGammaTable(PackageRequestReadFile request, out string file)
        {
            // file is set even when the method returns false.
            file = request.FileNameWithPath;
            // Success alone isn't enough; the file must also exist.
            return request.PackResult == PackageResults.Successful && File.Exists(file);
        }

        public static PackageRequestReadData ReadHDEnable(string portName, byte senderIndex, int timeout, string tag,
            BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest)
        {
            // This is a sending-card request: port and board index are 0, and one byte is read.
            // The address goes as high half 0x0200 and low half 0x0211.
            return new PackageRequestReadData(portName, ControlSystem, senderIndex, SenderDevice, 0, 0, (ushort)(HDEnableAddr >> 16),
                (ushort)(HDEnableAddr & 0xFFFF), PackageBase.DoNothingWhenTimeoutOrError, timeout, tag, 1, beginRequest, completeRequest);
        }

        /// <summary>The HD mode a ReadHDEnable answered; false (mode untouched) when it holds none.</summary>
        public static bool ParseHDEnable(PackageRequestReadData request, out HDEnableMode mode)
        {
            // On false, mode is left at HDEnableMode.ALL.
            mode = HDEnableMode.ALL;
            // Empty data, or a byte that names no HDEnableMode member, gives false instead of an
            // undefined cast.
            if (request.Data == null || request.Data.Length < 1 || !System.Enum.IsDefined(typeof(HDEnableMode), (int)request.Data[0]))
            {
                return false;
            }
            mode = (HDEnableMode)request.Data[0];
            return true;
        }

        public static PackageRequestWriteData SetHDEnable(string portName, byte senderIndex, int timeout, string tag,
            bool isHighPriority, HDEnableMode mode, BeginPackageRequestEventHandler beginRequest,
            CompletePackageRequestEventHandler completeRequest)
        {
            // This writes one byte holding the mode's numeric value, with length 1.
            return new PackageRequestWriteData(portName, ControlSystem, senderIndex, SenderDevice, 0, 0, (ushort)(HDEnableAddr >> 16),
                (ushort)(HDEnableAddr & 0xFFFF), PackageBase.DoNothingWhenTimeoutOrError, timeout, tag, isHighPriority, new[] { (byte)mode }, 1,
                beginRequest, completeRequest);
        }

        /// <summary>
        /// Every scan-board register write goes through here, and the length sent is always
        /// data.Length.
        /// </summary>
        private static PackageRequestWriteData Write(string portName, byte senderIndex, byte portIndex, ushort scanBoardIndex,
            uint address, int timeout, string tag, bool isHighPriority, byte[] data, BeginPackageRequestEventHandler beginRequest,
            CompletePackageRequestEventHandler completeRequest)
        {
            // (ushort)address keeps the low 16 bits, so 0x02000030 goes as 0x0200 and 0x0030.
            return new PackageRequestWriteData(portName, ControlSystem, senderIndex, ScanBoardDevice, portIndex, scanBoardIndex,
                (ushort)(address >> 16), (ushort)address, PackageBase.DoNothingWhenTimeoutOrError, timeout, tag, isHighPriority,
                data, data.Length, beginRequest, completeRequest);
        }

        private static PackageRequestWriteFile WriteTable(int table, string portName, byte senderIndex, byte portIndex,
            ushort scanBoardIndex, int timeout, string tag, bool isHighPriority, string fileName, int offset,
            BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest)
        {
            // For example, table 2 with offset 0x100 gives 0x03020100. The offset must stay within
            // 0 to 0xFFFF: a larger one reaches the next table's address, and a negative one wraps
            // through the uint cast.
            uint address = RedGammaTableAddr + (uint)table * GammaTableStep + (uint)offset;
            return new PackageRequestWriteFile(portName, ControlSystem, senderIndex, ScanBoardDevice, portIndex, scanBoardIndex,
                (ushort)(address >> 16), (ushort)address, PackageBase.DoNothingWhenTimeoutOrError, timeout, tag, isHighPriority,
                fileName, beginRequest, completeRequest);
        }

        private static PackageRequestReadFile ReadTable(int table, string portName, byte senderIndex, byte portIndex,
            ushort scanBoardIndex, int timeout, string tag, string fileName, BeginPackageRequestEventHandler beginRequest,
            CompletePackageRequestEventHandler completeRequest)
        {
            // There is no offset here: a read always covers a table from its first byte.
            uint address = RedGammaTableAddr + (uint)table * GammaTableStep;
            // The read length is MaxValue.GAMMAVALUE_COUNT as an int, the same for all six tables.
            return new PackageRequestReadFile(portName, ControlSystem, senderIndex, ScanBoardDevice, portIndex, scanBoardIndex,
                (ushort)(address >> 16), (ushort)address, PackageBase.DoNothingWhenTimeoutOrError, timeout, tag, fileName,
                (int)MaxValue.GAMMAVALUE_COUNT, beginRequest, completeRequest);
        }
    }
}
