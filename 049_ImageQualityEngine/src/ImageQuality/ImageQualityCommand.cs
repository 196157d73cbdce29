/*
 * Turns image-quality settings into byte payloads for fixed receiving-card register addresses and
 * moves them through three private helpers: Write, Read and WriteAll. The public methods pack
 * their values into bytes (clamped and shifted brightness, little-endian words, bit masks) and
 * hand them to these helpers. The helpers fetch the link from SendScanBoardParameters on every
 * call, so a link switched while the program runs is used by the next command. Settings that span
 * several registers go through WriteAll in a fixed order, and it stops at the first part that
 * fails. Reads with no equipment given, and the parameterless reads, fall back to the first
 * selected card through Selected. The class keeps no state of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.ImageQuality.Enum;
using Common.Params;
using ProtocalLibComomon;
using ScanBoardAccessor;
using ScanBoardAccessor.Opration;
using SI.ControllerMode.Equipment;
using ThirdGenProtocolLib;

namespace ImageQuality
{
    /// <summary>
    /// The image-quality commands of the receiving cards: each reads or writes the card registers
    /// below through the link the program has chosen (SendScanBoardParameters.Accessor). A write
    /// goes to the selected cards, or to those listed; a read to the card given. A write returns
    /// the link's result, a read (read, data).
    /// </summary>
    public class ImageQualityCommand
    {
        // The capability block (0x02000000, 512 bytes and its extension) and the bytes of it used here.
        public const uint CapabilityAddr = 0x02000000;
        public const uint GlobalBrightnessHighAddr = 0x02000001;   // with 0x020001E6: brightness << 4
        public const uint RgbBrightnessHighAddr = 0x02000002;      // R, G, B; with 0x020001E3..E5
        public const uint GlobalBrightnessLowAddr = 0x020001E6;
        public const uint RgbBrightnessLowAddr = 0x020001E3;
        public const uint GrayDepthAddr = 0x02000025;
        public const uint SelfTestModeAddr = 0x02000101;
        public const uint ColorAdjustEnableAddr = 0x02000130;
        public const uint Bit18SwitchAddr = 0x0200016F;
        public const uint GrayCoefficientEnableAddr = 0x02000172;
        public const uint TestColorAddr = 0x02000173;              // R, G, B of the test picture
        public const uint XBitEnableAddr = 0x0200019C;             // bit 0
        public const uint GrayMagnitudeAddr = 0x020001DA;
        public const uint CorrectionSwitchAddr = 0x020001FA;       // 2 bytes
        public const uint SkipGrayAddr = 0x020004C8;               // flag, R | G << 4, B
        public const uint FineGrayHitSwitchAddr = 0x020004D0;
        public const uint FineGrayHitGrayAddr = 0x020004D4;        // R, G, B gray levels, 32 bits each
        public const uint AblSwitchAddr = 0x02000500;
        public const uint AblMeasureAddr = 0x02000501;             // 2 bytes
        public const uint AblCoefAddr = 0x02000503;                // coefficient, maximum
        public const uint EdeSwitchAddr = 0x02000505;
        public const uint EdeGainAddr = 0x02000506;
        public const uint ItmoSwitchAddr = 0x02000507;
        public const uint FrameRateAddr = 0x02000508;              // Hz × 100, 2 bytes

        // Other blocks.
        public const uint SoftWareSpaceAddr = 0x06000000;
        public const int SoftWareSpaceLength = 1024;
        public const uint ColorGamutIndexAddr = 0x060001BF;         // software space byte 447
        public const uint ColorAdjustCoefficientAddr = 0x0F002000;  // enable, 9 × 16-bit matrix
        public const uint ColorGamutCoefficientAddr = 0x12000000;
        public const int ColorGamutCoefficientLength = 100;
        public const uint Gamma16Addr = 0x1E000000;                 // R, G, B 0x10000 apart
        public const int Gamma16Length = 0x2000;
        public const uint Gamma18Addr = 0x1F000000;                 // first halves R, G, B, then second halves
        public const int Gamma18Length = 512;
        /// <summary>
        /// One block per colour, red, green then blue, indexed 0 to 2; UpLoadGrayCoefficient uses
        /// them only when it gets no base address.
        /// </summary>
        public static readonly uint[] GrayCoefficientAddr = { 0x21000000, 0x22000000, 0x23000000 };

        /// <summary>
        /// Read again on every access, not cached, so each command sees the link chosen at that
        /// moment; it may be null when no link is set.
        /// </summary>
        private static IDataAccessor Accessor => SendScanBoardParameters.Instance.Accessor;

        /// <summary>
        /// With no accessor, or null data, nothing is sent and NotParam comes back.
        /// </summary>
        private static PackageResult Write(uint address, byte[] data, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false)
        {
            var accessor = Accessor;
            if (accessor == null || data == null)
                return PackageResult.NotParam;
            // The second argument is true only when no list was given; per the class summary, the
            // link then writes to the selected cards instead of the listed ones.
            return accessor.SendData(new PackageRequestV3 { ScanboardAddr = address, DataThree = data }, listEquipment == null, listEquipment, isBroadcast);
        }

        /// <summary>
        /// Returns (false, null) when there is no accessor or when the read is not a Success with
        /// data, so callers must check Item1 before touching Item2.
        /// </summary>
        private static Tuple<bool, byte[]> Read(AbstractEquipment equipment, uint address, int length)
        {
            var accessor = Accessor;
            if (accessor == null)
                return new Tuple<bool, byte[]>(false, null);
            // A null equipment sets the second argument, which asks the link to read from the
            // selected card instead.
            var result = accessor.ReadData(new PackageRequestV3 { ScanboardAddr = address, Length = length }, equipment == null, equipment);
            bool ok = result != null && result.State == PackageResult.Success && result.Data != null;
            return new Tuple<bool, byte[]>(ok, ok ? result.Data : null);
        }

        /// <summary>
        /// Null when the selection list is null or empty; Read then passes null on to the link.
        /// </summary>
        private static AbstractEquipment Selected => SelectedEquipmentManager.Instance.SelectedEquipmentList?.FirstOrDefault();

        /// <summary>Writes each part in turn; stops at the first that fails.</summary>
        private static PackageResult WriteAll(IEnumerable<Tuple<uint, byte[]>> parts, List<AbstractEquipment> listEquipment, bool isBroadcast)
        {
            foreach (var part in parts)
            {
                var result = Write(part.Item1, part.Item2, listEquipment, isBroadcast);
                if (result != PackageResult.Success)
                    return result;
            }
            return PackageResult.Success;
        }

        /// <summary>
        /// Clamps to 12 bits and shifts left 4, returning the high byte, then the low byte. For
        /// example, 100 becomes 1600 (0x0640), giving 0x06 and 0x40; 5000 is clamped to 4095 and
        /// becomes 0xFFF0, giving 0xFF and 0xF0.
        /// </summary>
        private static byte[] Brightness(uint value)
        {
            uint v = Math.Min(value, 0xFFFu) << 4;
            return new[] { (byte)(v >> 8), (byte)v };
        }

        /// <summary>
        /// Each int becomes four bytes in the machine's byte order, which is little-endian on x86.
        /// Three values therefore give the 12 bytes of the R, G, B gray registers: 512 becomes 00
        /// 02 00 00.
        /// </summary>
        private static byte[] Int32Bytes(params int[] values)
        {
            return values.SelectMany(BitConverter.GetBytes).ToArray();
        }

        #region Reads

        public Tuple<bool, byte[]> ReadScanBoardCapabilityParamData(AbstractEquipment equipment, int length = 512)
        {
            return Read(equipment, CapabilityAddr, length);
        }

        public Tuple<bool, byte[]> ReadScanSoftWareSpace(AbstractEquipment equipment)
        {
            return Read(equipment, SoftWareSpaceAddr, SoftWareSpaceLength);
        }

        public Tuple<bool, byte[]> GetCorrectionSwitch(AbstractEquipment equipment)
        {
            return Read(equipment, CorrectionSwitchAddr, 2);
        }

        public Tuple<bool, byte[]> ReadColorGamutCoefficient(AbstractEquipment equipment)
        {
            return Read(equipment, ColorGamutCoefficientAddr, ColorGamutCoefficientLength);
        }

        public Tuple<bool, byte[]> ReadColorGamutIndex()
        {
            // Reads from the first selected card; a null selection is passed on to the link as
            // described at Read.
            return Read(Selected, ColorGamutIndexAddr, 1);
        }

        /// <summary>The gray level the card puts up in a colour (1 red, 2 green, 3 blue), 32 bits.</summary>
        public Tuple<bool, byte[]> ReadScanBoardGrayGamma(AbstractEquipment equipment, int color)
        {
            // The three colours sit four bytes apart: 1 reads 0x020004D4, 2 reads 0x020004D8 and 3
            // reads 0x020004DC. Only 1 to 3 land on these registers.
            return Read(equipment, FineGrayHitGrayAddr + (uint)(4 * (color - 1)), 4);
        }

        /// <summary>The gray levels the card puts up in red, green and blue.</summary>
        public Tuple<bool, byte[]> ReadScanBoardColorTempretureGamma(AbstractEquipment equipment)
        {
            return Read(equipment, FineGrayHitGrayAddr, 12);
        }

        public Tuple<bool, byte[], byte[], byte[]> Read16BitGammaTable(AbstractEquipment equipment)
        {
            // All three reads are made even if one fails. Item1 is true only when all three
            // succeed, and a failed colour's array is null.
            var r = Read(equipment, Gamma16Addr, Gamma16Length);
            var g = Read(equipment, Gamma16Addr + 0x10000, Gamma16Length);
            var b = Read(equipment, Gamma16Addr + 0x20000, Gamma16Length);
            return Tuple.Create(r.Item1 && g.Item1 && b.Item1, r.Item2, g.Item2, b.Item2);
        }

        public Tuple<bool, byte[], byte[], byte[], byte[], byte[], byte[]> Read18BitGammaTable(AbstractEquipment equipment)
        {
            // Parts 0 to 5 map through Gamma18Address, giving the first halves of R, G and B, then
            // the second halves. Every part is read even after a failure.
            var parts = Enumerable.Range(0, 6).Select(i => Read(equipment, Gamma18Address(i), Gamma18Length)).ToArray();
            return new Tuple<bool, byte[], byte[], byte[], byte[], byte[], byte[]>(parts.All(p => p.Item1),
                parts[0].Item2, parts[1].Item2, parts[2].Item2, parts[3].Item2, parts[4].Item2, parts[5].Item2);
        }

        public Tuple<PackageResult, bool> GetScannerXBitEN()
        {
            var read = Read(Selected, XBitEnableAddr, 1);
            // Only bit 0 counts. The && stops the byte from being read when the read failed, so a
            // failure yields (ReadFail, false).
            return Tuple.Create(read.Item1 ? PackageResult.NoError : PackageResult.ReadFail, read.Item1 && (read.Item2[0] & 1) == 1);
        }

        public Tuple<PackageResult, bool> GetGrayCoefficientEN()
        {
            var read = Read(Selected, GrayCoefficientEnableAddr, 1);
            // Any nonzero byte counts as enabled.
            return Tuple.Create(read.Item1 ? PackageResult.NoError : PackageResult.ReadFail, read.Item1 && read.Item2[0] != 0);
        }

        public Tuple<PackageResult, bool> Read18bitSwitc()
        {
            var read = Read(Selected, Bit18SwitchAddr, 1);
            // Only the exact value 5 counts as on, matching what Set18bitSwitc writes; any other
            // byte reads as off.
            return Tuple.Create(read.Item1 ? PackageResult.NoError : PackageResult.ReadFail, read.Item1 && read.Item2[0] == 5);
        }

        #endregion

        #region The test picture

        public PackageResult SetSelfTestMode(byte mode, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false)
        {
            return Write(SelfTestModeAddr, new[] { mode }, listEquipment, isBroadcast);
        }

        /// <summary>Puts up a full colour: red, green, blue, white, or black for None.</summary>
        public PackageResult SetSpecifyColorFrame(LEDColorType color, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false)
        {
            // White sets all three channels to 0xFF. None, and its aliases Close and NOVA_NULL,
            // leaves all three at 0, which puts up black.
            byte r = (byte)(color == LEDColorType.Red || color == LEDColorType.White ? 0xFF : 0);
            byte g = (byte)(color == LEDColorType.Green || color == LEDColorType.White ? 0xFF : 0);
            byte b = (byte)(color == LEDColorType.Blue || color == LEDColorType.White ? 0xFF : 0);
            return Write(TestColorAddr, new[] { r, g, b }, listEquipment, isBroadcast);
        }

        public PackageResult SetFineGrayHitScreenSwitch(bool on, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false)
        {
            return Write(FineGrayHitSwitchAddr, new[] { (byte)(on ? 1 : 0) }, listEquipment, isBroadcast);
        }

        /// <summary>Puts up a colour at a gray level (the card's gray scale); None puts up black.</summary>
        public PackageResult GrayCollectionHitScreen(LEDColorType color, int gray, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false)
        {
            // The gray level goes only into the channels the colour lights, and white lights all
            // three. Red at gray 300 writes (300, 0, 0) as three 32-bit words to 0x020004D4.
            int r = color == LEDColorType.Red || color == LEDColorType.White ? gray : 0;
            int g = color == LEDColorType.Green || color == LEDColorType.White ? gray : 0;
            int b = color == LEDColorType.Blue || color == LEDColorType.White ? gray : 0;
            return Write(FineGrayHitGrayAddr, Int32Bytes(r, g, b), listEquipment, isBroadcast);
        }

        /// <summary>Puts up white at a gray level.</summary>
        public PackageResult ColorTemptureCollectionHitScreen(long gray, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false)
        {
            // The long is cast to int before the write.
            return GrayCollectionHitScreen(LEDColorType.White, (int)gray, listEquipment, isBroadcast);
        }

        #endregion

        #region Switches and levels

        public PackageResult SetGrayDepth(byte depth, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false)
        {
            return Write(GrayDepthAddr, new[] { depth }, listEquipment, isBroadcast);
        }

        /// <summary>Switches 22bit+ (bit 0 of its register; the other bits are kept).</summary>
        public PackageResult SetScannerXBitEN(bool on, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false)
        {
            // Reads the current byte from the first listed card, or from the first selected card,
            // so that the bits other than bit 0 are kept. If the read fails, those bits are
            // written as 0.
            var read = Read(listEquipment?.FirstOrDefault() ?? Selected, XBitEnableAddr, 1);
            // Clears bit 0 and sets it from on. For example, 0x06 read back with on true gives
            // 0x07.
            byte value = (byte)(((read.Item1 ? read.Item2[0] : 0) & 0xFE) | (on ? 1 : 0));
            return Write(XBitEnableAddr, new[] { value }, listEquipment, isBroadcast);
        }

        /// <summary>Writes the 22bit+ register whole (enable bits and bit width).</summary>
        public PackageResult SetScannerXBitEN(byte value, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false)
        {
            // Overwrites every bit of the register, with no read first.
            return Write(XBitEnableAddr, new[] { value }, listEquipment, isBroadcast);
        }

        public PackageResult SetGrayCoefficientEN(byte value, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false)
        {
            return Write(GrayCoefficientEnableAddr, new[] { value }, listEquipment, isBroadcast);
        }

        public PackageResult SetCorrectionSwitch(byte[] value, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false)
        {
            return Write(CorrectionSwitchAddr, value, listEquipment, isBroadcast);
        }

        public PackageResult SetCorrectionSwitch(bool on, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false)
        {
            // Writes a single byte, the first of the two the register holds; the byte[] overload
            // writes both.
            return Write(CorrectionSwitchAddr, new[] { (byte)(on ? 1 : 0) }, listEquipment, isBroadcast);
        }

        public PackageResult SetColorAdjustEnable(byte value, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false)
        {
            return Write(ColorAdjustEnableAddr, new[] { value }, listEquipment, isBroadcast);
        }

        /// <summary>The global brightness, 0 to 4095.</summary>
        public PackageResult SetGlobalBrightness(uint value, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false)
        {
            // The 16-bit value is split across two registers that are not next to each other. If
            // the high byte's write fails, the low byte is never sent.
            var bytes = Brightness(value);
            return WriteAll(new[] { Tuple.Create(GlobalBrightnessHighAddr, new[] { bytes[0] }), Tuple.Create(GlobalBrightnessLowAddr, new[] { bytes[1] }) }, listEquipment, isBroadcast);
        }

        /// <summary>The red, green and blue brightness, 0 to 4095 each.</summary>
        public PackageResult SetRGBBrightness(Tuple<uint, uint, uint> value, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false)
        {
            var values = new[] { value.Item1, value.Item2, value.Item3 };
            // Writes six parts in this order: R high, R low, G high, G low, B high, B low. Each
            // colour is offset by its index c in both blocks, so green goes to 0x02000003 and
            // 0x020001E4.
            return WriteAll(Enumerable.Range(0, 3).SelectMany(c =>
            {
                var bytes = Brightness(values[c]);
                return new[] { Tuple.Create(RgbBrightnessHighAddr + (uint)c, new[] { bytes[0] }), Tuple.Create(RgbBrightnessLowAddr + (uint)c, new[] { bytes[1] }) };
            }), listEquipment, isBroadcast);
        }

        /// <summary>The 18bit switch: 5 on, 0 off.</summary>
        public PackageResult Set18bitSwitc(byte[] value, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false)
        {
            return Write(Bit18SwitchAddr, value, listEquipment, isBroadcast);
        }

        public PackageResult SetABLSwitch(bool on)
        {
            // Has no list parameter, so it goes to the selected cards; so do the other ABL, EDE,
            // ITMO and frame-rate writes.
            return Write(AblSwitchAddr, new[] { (byte)(on ? 1 : 0) });
        }

        /// <summary>The measured peak luminance the dynamic brightness works from (cd/m²).</summary>
        public PackageResult SetABLMeasure(int luminance)
        {
            // Only the low 16 bits are kept, sent low byte first. For example, 1200 cd/m² (0x04B0)
            // is sent as 0xB0, 0x04.
            return Write(AblMeasureAddr, new[] { (byte)luminance, (byte)(luminance >> 8) });
        }

        public PackageResult SetABLCoef(int coefficient, int maximum)
        {
            // Each value is cut to its low 8 bits; the coefficient goes at 0x02000503 and the
            // maximum at 0x02000504.
            return Write(AblCoefAddr, new[] { (byte)coefficient, (byte)maximum });
        }

        public PackageResult SetEdeSwitch(bool on)
        {
            return Write(EdeSwitchAddr, new[] { (byte)(on ? 1 : 0) });
        }

        public PackageResult SetEdeGain(int gain)
        {
            return Write(EdeGainAddr, new[] { (byte)gain });
        }

        public PackageResult SetItmoSwitch(bool on)
        {
            return Write(ItmoSwitchAddr, new[] { (byte)(on ? 1 : 0) });
        }

        /// <summary>The frame rate the cards run at.</summary>
        public PackageResult SetFrameData(float hz)
        {
            // Hundredths of a hertz in 16 bits, low byte first. For example, 59.94 Hz becomes 5994
            // (0x176A), sent as 0x6A, 0x17. Math.Round here rounds exact halves to the even
            // neighbour.
            int value = (int)Math.Round(hz * 100);
            return Write(FrameRateAddr, new[] { (byte)value, (byte)(value >> 8) });
        }

        #endregion

        #region Tables and coefficients

        /// <summary>
        /// None writes all three colours, and Red, Green or Blue writes only its own table. White
        /// matches none of the cases, so nothing is written and WriteAll returns Success.
        /// </summary>
        public PackageResult Set16BitGammaTable(Tuple<byte[], byte[], byte[]> tables, LEDColorType color, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false)
        {
            var parts = new List<Tuple<uint, byte[]>>();
            if (color == LEDColorType.None || color == LEDColorType.Red)
                parts.Add(Tuple.Create(Gamma16Addr, tables.Item1));
            if (color == LEDColorType.None || color == LEDColorType.Green)
                parts.Add(Tuple.Create(Gamma16Addr + 0x10000, tables.Item2));
            if (color == LEDColorType.None || color == LEDColorType.Blue)
                parts.Add(Tuple.Create(Gamma16Addr + 0x20000, tables.Item3));
            return WriteAll(parts, listEquipment, isBroadcast);
        }

        /// <summary>The 18-bit gamma tables: the first halves of red, green and blue, then their second halves.</summary>
        public PackageResult Set18BitGammaTable(Tuple<byte[], byte[], byte[], byte[], byte[], byte[]> tables, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false)
        {
            var data = new[] { tables.Item1, tables.Item2, tables.Item3, tables.Item4, tables.Item5, tables.Item6 };
            return WriteAll(Enumerable.Range(0, 6).Select(i => Tuple.Create(Gamma18Address(i), data[i])), listEquipment, isBroadcast);
        }

        /// <summary>
        /// part / 3 picks the half, 0x100000 apart; part % 3 picks the colour, 0x10000 apart. For
        /// example, part 4 (the second half of green) lands at 0x1F000000 + 0x100000 + 0x10000 =
        /// 0x1F110000.
        /// </summary>
        private static uint Gamma18Address(int part)
        {
            return Gamma18Addr + (uint)(part / 3) * 0x100000 + (uint)(part % 3) * 0x10000;
        }

        /// <summary>
        /// The fine-gray coefficients of red, green and blue: at their own blocks, or from baseAddr
        /// (a mode and frame rate's block) one after the other.
        /// </summary>
        public PackageResult UpLoadGrayCoefficient(Tuple<byte[], byte[], byte[]> coefficients, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false, uint baseAddr = 0)
        {
            var data = new[] { coefficients.Item1, coefficients.Item2, coefficients.Item3 };
            // Checked before any lengths are used, so a missing colour sends nothing at all.
            if (data.Any(d => d == null))
                return PackageResult.NotParam;
            // With a base address, each colour starts where the previous one ended. Three 100-byte
            // arrays from 0x30000000 go to 0x30000000, 0x30000064 and 0x300000C8.
            uint next = baseAddr;
            var parts = new List<Tuple<uint, byte[]>>();
            for (int c = 0; c < 3; c++)
            {
                parts.Add(Tuple.Create(baseAddr == 0 ? GrayCoefficientAddr[c] : next, data[c]));
                next += (uint)data[c].Length;
            }
            return WriteAll(parts, listEquipment, isBroadcast);
        }

        public PackageResult UpLoadGrayMagnitude(byte[] magnitudes, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false, uint baseAddr = 0)
        {
            return Write(baseAddr == 0 ? GrayMagnitudeAddr : baseAddr, magnitudes, listEquipment, isBroadcast);
        }

        /// <summary>The magnitudes on a card with a CBB (at its CBB address unless another is given).</summary>
        public PackageResult UpLoadGrayMagnitudeCBB(byte[] magnitudes, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false, uint baseAddr = 0)
        {
            // Base address 0 means no override; the default address is read from ConstValue when
            // the call is made.
            return Write(baseAddr == 0 ? ConstValue.Instance.GrayMagnitudeCBBAddr : baseAddr, magnitudes, listEquipment, isBroadcast);
        }

        /// <summary>As UpLoadGrayMagnitudeCBB, the data padded with zeros to whole 32-bit words.</summary>
        public PackageResult UpLoadGrayMagnitudeCBBAlign(byte[] data, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false, uint baseAddr = 0)
        {
            if (data == null)
                return PackageResult.NotParam;
            // Rounds the length up to a multiple of 4. For example, 10 bytes become 12, with two
            // trailing zeros; an empty array stays empty.
            var padded = new byte[(data.Length + 3) / 4 * 4];
            Array.Copy(data, padded, data.Length);
            return UpLoadGrayMagnitudeCBB(padded, listEquipment, isBroadcast, baseAddr);
        }

        /// <summary>The skipped start gray levels: flag (0x55 on), R | G &lt;&lt; 4, B.</summary>
        public PackageResult UploadSkipGray(byte[] data, uint baseAddr = 0)
        {
            // Has no list parameter, so it goes to the selected cards.
            return Write(baseAddr == 0 ? SkipGrayAddr : baseAddr, data);
        }

        /// <summary>The colour correction matrix (9 values, 1.0 = 4096), on or off.</summary>
        public PackageResult UpLoadColorAdjustCoefficient(bool enable, short[] coefficients, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false)
        {
            // Exactly nine values are required; any other count sends nothing.
            if (coefficients == null || coefficients.Length != 9)
                return PackageResult.NotParam;
            // Produces 19 bytes: the enable byte, then each short low byte first. For example,
            // 4096 (1.0) becomes 0x00, 0x10, and -1 becomes 0xFF, 0xFF.
            var data = new[] { (byte)(enable ? 1 : 0) }.Concat(coefficients.SelectMany(c => new[] { (byte)c, (byte)(c >> 8) })).ToArray();
            return Write(ColorAdjustCoefficientAddr, data, listEquipment, isBroadcast);
        }

        public PackageResult UpLoadColorGamutCoefficient(byte[] data, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false)
        {
            return Write(ColorGamutCoefficientAddr, data, listEquipment, isBroadcast);
        }

        public PackageResult SendColorGamutIndex(int index)
        {
            // Only the low 8 bits of the index are written, to byte 0x1BF of the software space.
            return Write(ColorGamutIndexAddr, new[] { (byte)index });
        }

        /// <summary>
        /// Writes the software space: all of it, or the bytes at a hex address ("060003d1") in it.
        /// </summary>
        public PackageResult SendDataToScanSoftWareSpace(byte[] data, List<AbstractEquipment> listEquipment = null, bool isBroadcast = false, string address = null)
        {
            // The address is parsed as hexadecimal, so "060003d1" becomes 0x060003D1. A string
            // that is not hex makes Convert.ToUInt32 throw a FormatException instead of returning
            // a result.
            uint target = string.IsNullOrEmpty(address) ? SoftWareSpaceAddr : Convert.ToUInt32(address, 16);
            return Write(target, data, listEquipment, isBroadcast);
        }

        #endregion

        #region Bins

        /// <summary>The software space as a bin (the records the cards apply in turn).</summary>
        public byte[] GetBinFileBytes(byte[] softWareSpace)
        {
            // Wraps the whole software space as one request at its own address and lets BinOperate
            // lay it out as the bin page.
            return new BinOperate().GetBinPage(new List<PackageRequestV3> { new PackageRequestV3 { ScanboardAddr = SoftWareSpaceAddr, DataThree = softWareSpace } });
        }

        public PackageResult SendBinData(byte[] bin)
        {
            var accessor = Accessor;
            // No address is set on the request; only the bin bytes are handed to the link, and
            // NotParam comes back when there is no link.
            return accessor == null ? PackageResult.NotParam : accessor.SendBinData(new PackageRequestV3 { DataThree = bin });
        }

        #endregion
    }
}
