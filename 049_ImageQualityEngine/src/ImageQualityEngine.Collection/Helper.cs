using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Common.ImageQuality.CommonData;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ChipManager;
using Nova.DMLayer.Object.RegValue;
using ScanBoardAccessor.Opration;

namespace ImageQualityEngine.Collection
{
    /// <summary>
    /// The collectors' helpers: gamma tables for the cards, the gray levels put on the screen
    /// (from the gray files), the colour gamut coefficients, and the measurement and result files.
    /// </summary>
    public class Helper
    {
        public static Helper Instance { get; } = new Helper();

        /// <summary>The 22-bit gamma table of the chip (the card's gamma change point).</summary>
        public uint[] Get22BitGammaTable(bool isLowEffective, uint maxGammaValue, int grayDepth, float gammaValue = 2.8f, int driverChipType = 107, double lumRatio = 1)
        {
            return GammaOperate.Get22BitPlusGammaTable(isLowEffective, maxGammaValue, grayDepth, gammaValue, driverChipType, lumRatio);
        }

        /// <summary>The 16-bit gamma table of the chip, or null when the chip gives none.</summary>
        public uint[] Get16BitGammaTable(bool isLowEffective, uint maxGammaValue, int grayDepth, double gammaValue = 2.8, int driverChipType = 107)
        {
            var param = new GammaParameter
            {
                Bit = SourceBitDepth.Bit8,
                IsXBit = false,
                LowEffect = isLowEffective,
                MaxGammaValue = maxGammaValue,
                GrayScale = grayDepth,
                CellScale = 16,
                LowGraySet = 0.0625,
                Gamma = gammaValue,
                ChipRegisterGroups = Enumerable.Range(0, 16).Select(i => new RegValueGroup()).ToArray(),
            };
            return GammaOperate.GetGammaTable((ModuleChipType)driverChipType, param);
        }

        /// <summary>
        /// The gray levels measured for a gray depth (the gray file of the depth, see
        /// FineGrayCoefManger.CroppingGrayGammaTable; empty without one). Low-effective chips drop
        /// the levels above their maximum; the callers do that.
        /// </summary>
        public int[] GetGammaArrayFromFile(int grayDepth, bool isLowEffective)
        {
            return FineGrayCoefManger.CroppingGrayGammaTable((uint)grayDepth, false, 0);
        }

        /// <summary>The white gray levels of a file (nGray_White.txt), or an empty array when it is missing.</summary>
        public uint[] GetWhiteGrayFromFile(string path)
        {
            return ReadNumbers(path)?.Select(x => (uint)x).ToArray() ?? new uint[0];
        }

        private static double[] ReadNumbers(string path)
        {
            if (!File.Exists(path))
                return null;
            return File.ReadAllText(path)
                .Split(new[] { ' ', ',', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => double.Parse(s, System.Globalization.CultureInfo.InvariantCulture))
                .ToArray();
        }

        /// <summary>Writes the measurements one a line: x y luminance.</summary>
        public void SaveMeasureValuesToFile(string path, List<MeasureInfo> values)
        {
            Write(path, values?.Select(m => $"{m.X} {m.Y} {m.Lum}"));
        }

        /// <summary>Writes the measurements as CSV: x,y,luminance.</summary>
        public void WriteMeasureValueToCSVFile(string path, List<MeasureInfo> values)
        {
            Write(path, new[] { "x,y,Lum" }.Concat(values?.Select(m => $"{m.X},{m.Y},{m.Lum}") ?? new string[0]));
        }

        /// <summary>Writes the values one a line.</summary>
        public void SaveResultValuesToFile<T>(string path, IEnumerable<T> values)
        {
            Write(path, values?.Select(v => Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)));
        }

        private static void Write(string path, IEnumerable<string> lines)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, lines ?? new string[0], Encoding.UTF8);
        }

        /// <summary>
        /// The colour gamut coefficient block the card keeps (read back with
        /// ReadColorGamutCoefficient): bytes 1 and 2 are the gamut and colour temperature flags
        /// (0x05 on), byte 3 whether a custom target is selected, then the measured and the target
        /// blue, green and red points (x and y as 1/10000, luminance in cd/m², 16 bits each,
        /// little-endian), then the colour temperature of the target white at 0x62/0x63.
        /// </summary>
        public byte[] GetColorGamutCoefficient(ColorGamut ledColorGamut, ColorGamut targetColorGamut, bool isColorGamut, bool isGamutOn, bool isColorTempOn, bool isCustom)
        {
            if (ledColorGamut?.RedPoint == null || ledColorGamut.GreenPoint == null || ledColorGamut.BluePoint == null
                || targetColorGamut?.RedPoint == null || targetColorGamut.GreenPoint == null || targetColorGamut.BluePoint == null)
            {
                return null;
            }
            var data = new byte[100];
            data[0] = (byte)(isColorGamut ? 0x05 : 0x00);
            data[1] = (byte)(isGamutOn ? 0x05 : 0x00);
            data[2] = (byte)(isColorTempOn ? 0x05 : 0x00);
            data[3] = (byte)(isCustom ? 1 : 0);
            int offset = 4;
            foreach (var gamut in new[] { ledColorGamut, targetColorGamut })
            {
                foreach (var point in new[] { gamut.BluePoint, gamut.GreenPoint, gamut.RedPoint })
                {
                    foreach (var value in new[] { point.X * 10000, point.Y * 10000, point.Lum })
                    {
                        ushort v = (ushort)Math.Max(0, Math.Min(ushort.MaxValue, Math.Round(value)));
                        data[offset++] = (byte)v;
                        data[offset++] = (byte)(v >> 8);
                    }
                }
            }
            var white = targetColorGamut.WhitePoint;
            var temperature = white == null ? null : ColorManagerCoefConvert.GetTemperatureFromXY(white.X, white.Y);
            if (temperature != null && temperature.Item1 >= 0)
            {
                data[0x62] = (byte)(int)temperature.Item2;
                data[0x63] = (byte)((int)temperature.Item2 >> 8);
            }
            return data;
        }
    }
}
