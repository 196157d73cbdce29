using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nova.DMLayer.Common;

namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// The fine-gray coefficients: one byte a measured gray level and colour (128 = 1.0), which
    /// the card multiplies its output by so that each channel's luminance rises in proportion to
    /// its gray level, and the colour temperature pass that moves them so the white mix reaches a
    /// white point.
    /// </summary>
    public static class FineGrayCoefManger
    {
        /// <summary>The coefficient byte of 1.0.</summary>
        public const int CoefOne = 128;

        /// <summary>The magnitude bits of each of the table's sections: 2^7 = 128 is 1.0.</summary>
        public const byte Magnitude = 7;

        private const int Sections = 9;

        /// <summary>The entries of each colour's 22-bit coefficient table.</summary>
        private const int Table22BitLength = 2048;

        /// <summary>
        /// The gray levels the coefficients are made for: those of the gray file of the depth
        /// (ApplicationConstants.GrayGammaFilePath, nGray_{depth}.txt), where the chip's outputs
        /// are high-valid only the levels below maxGamma and then maxGamma - 1; empty without a file.
        /// </summary>
        public static int[] CroppingGrayGammaTable(uint grayDepth, bool isHighValid, int maxGamma)
        {
            string file = Path.Combine(ApplicationConstants.GrayGammaFilePath, $"nGray_{grayDepth}.txt");
            if (!File.Exists(file))
                return new int[0];
            var levels = ReadLevels(file);
            if (isHighValid)
            {
                levels = levels.Where(l => l <= maxGamma - 1).ToList();
                if (!levels.Contains(maxGamma - 1))
                    levels.Add(maxGamma - 1);
            }
            return levels.ToArray();
        }

        private static List<int> ReadLevels(string file)
        {
            return File.Exists(file) ? File.ReadAllText(file).Split(new[] { ' ', ',', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(int.Parse).ToList() : new List<int>();
        }

        /// <summary>
        /// Makes the coefficients of the readings at the gray levels (the readings in the order of
        /// the levels): the target luminance of a level is the top level's luminance scaled by
        /// level / top level, and its coefficient target / reading. With isCheckStartGrayLevel the
        /// first skipR/G/B levels of a colour keep 1.0. The 22-bit tables hold the coefficients
        /// (same scale, as ints) at 2048 gray levels spread evenly up to the top level, between two
        /// measured levels in proportion. False when a colour has fewer than two readings or its
        /// top reading is dark.
        /// </summary>
        public static bool GetFineGrayCoef(ref LEDFineGrayInfo info, int[] grayLevels, bool isCheckStartGrayLevel = false,
            int skipR = 0, int skipG = 0, int skipB = 0, int grayMax = 0)
        {
            if (info == null || grayLevels == null)
                return false;
            var r = Coefficients(info.RMeasure, grayLevels, isCheckStartGrayLevel ? skipR : 0);
            var g = Coefficients(info.GMeasure, grayLevels, isCheckStartGrayLevel ? skipG : 0);
            var b = Coefficients(info.BMeasure, grayLevels, isCheckStartGrayLevel ? skipB : 0);
            if (r == null || g == null || b == null)
                return false;
            info.Red_Lum_Target = r.Item1;
            info.Green_Lum_Target = g.Item1;
            info.Blue_Lum_Target = b.Item1;
            info.RGrayCoeffs = r.Item2;
            info.GGrayCoeffs = g.Item2;
            info.BGrayCoeffs = b.Item2;
            info.Coef_Cali_Red22bit = Table22Bit(r.Item2, grayLevels);
            info.Coef_Cali_Green22bit = Table22Bit(g.Item2, grayLevels);
            info.Coef_Cali_Blue22bit = Table22Bit(b.Item2, grayLevels);
            info.Magnitudes = Enumerable.Repeat(Magnitude, Sections).ToArray();
            return true;
        }

        private static Tuple<double[], byte[]> Coefficients(MeasureInfo[] readings, int[] levels, int skip)
        {
            int n = Math.Min(readings?.Length ?? 0, levels.Length);
            if (n < 2 || levels[n - 1] <= 0 || readings[n - 1].Lum <= 0)
                return null;
            double top = readings[n - 1].Lum;
            var target = new double[n];
            var coef = new byte[n];
            for (int i = 0; i < n; i++)
            {
                target[i] = top * levels[i] / levels[n - 1];
                double c = i < skip || readings[i].Lum <= 0 ? 1.0 : target[i] / readings[i].Lum;
                coef[i] = ToByte(c * CoefOne);
            }
            return Tuple.Create(target, coef);
        }

        private static int[] Table22Bit(byte[] coef, int[] levels)
        {
            int n = coef.Length;
            var table = new int[Table22BitLength];
            for (int k = 0, i = 0; k < table.Length; k++)
            {
                double gray = k * (double)levels[n - 1] / (table.Length - 1);
                while (i < n - 2 && levels[i + 1] < gray)
                    i++;
                double span = levels[i + 1] - levels[i];
                double t = span <= 0 ? 1 : Math.Max(0, Math.Min(1, (gray - levels[i]) / span));
                table[k] = (int)Math.Round(coef[i] + t * (coef[i + 1] - coef[i]));
            }
            return table;
        }

        /// <summary>
        /// One colour temperature pass: at each white level (the first CaliLength of the white gray
        /// file, nGray_White.txt) the measured gray level nearest it is corrected: the luminances
        /// of red, green and blue that mix to the white point at the white reading's luminance
        /// (scaled in proportion to that gray level) are worked out from the colours'
        /// chromaticities there, and each colour's coefficient moves by CaliStep of the way to
        /// them. False without fine-gray coefficients, gray levels, white readings or a white point.
        /// </summary>
        public static bool ColorTemptureCompsention(ref ColorTemptureCompsention compsention, int[] grayLevels)
        {
            var info = compsention?.FineGrayInfo;
            var white = compsention?.WhiteData;
            var point = compsention?.ColorCoordinateSet;
            if (info?.RGrayCoeffs == null || info.GGrayCoeffs == null || info.BGrayCoeffs == null
                || info.RMeasure == null || info.GMeasure == null || info.BMeasure == null
                || grayLevels == null || white == null || white.Count == 0 || point == null || point.Length < 2 || point[1] <= 0)
            {
                return false;
            }
            int levels = new[] { info.RGrayCoeffs.Length, info.GGrayCoeffs.Length, info.BGrayCoeffs.Length,
                info.RMeasure.Length, info.GMeasure.Length, info.BMeasure.Length, grayLevels.Length }.Min();
            var whiteLevels = ReadLevels(Path.Combine(ApplicationConstants.GrayGammaFilePath, "nGray_White.txt"));
            int count = Math.Min(compsention.CaliLength > 0 ? Math.Min(compsention.CaliLength, white.Count) : white.Count, whiteLevels.Count);
            double step = compsention.CaliStep > 0 ? compsention.CaliStep : 1;
            var coefs = new[] { info.RGrayCoeffs, info.GGrayCoeffs, info.BGrayCoeffs };
            var readings = new[] { info.RMeasure, info.GMeasure, info.BMeasure };
            for (int j = 0; j < count && levels > 0; j++)
            {
                int k = Enumerable.Range(0, levels).OrderBy(i => Math.Abs(grayLevels[i] - whiteLevels[j])).First();
                double lum = whiteLevels[j] > 0 ? white[j].Lum * grayLevels[k] / whiteLevels[j] : white[j].Lum;
                var mix = Mix(readings[0][k], readings[1][k], readings[2][k], point[0], point[1], lum);
                if (mix == null)
                    continue;
                for (int c = 0; c < 3; c++)
                {
                    double now = readings[c][k].Lum * coefs[c][k] / CoefOne;
                    if (now <= 0 || mix[c] <= 0)
                        continue;
                    double ratio = mix[c] / now;
                    coefs[c][k] = ToByte(coefs[c][k] * (1 + step * (ratio - 1)));
                }
            }
            return true;
        }

        /// <summary>The luminances of three colours (their chromaticities) that mix to (x, y) at luminance lum.</summary>
        private static double[] Mix(MeasureInfo r, MeasureInfo g, MeasureInfo b, double x, double y, double lum)
        {
            var p = new[] { r, g, b };
            if (p.Any(m => m == null || m.Y <= 0))
                return null;
            // Columns: X, Y, Z of each colour per unit of luminance.
            double[,] m3 = new double[3, 3];
            for (int c = 0; c < 3; c++)
            {
                m3[0, c] = p[c].X / p[c].Y;
                m3[1, c] = 1;
                m3[2, c] = (1 - p[c].X - p[c].Y) / p[c].Y;
            }
            double[] w = { x / y * lum, lum, (1 - x - y) / y * lum };
            double det = Det(m3);
            if (Math.Abs(det) < 1e-12)
                return null;
            var result = new double[3];
            for (int c = 0; c < 3; c++)
            {
                var a = (double[,])m3.Clone();
                for (int row = 0; row < 3; row++)
                    a[row, c] = w[row];
                result[c] = Det(a) / det;
            }
            return result;
        }

        private static double Det(double[,] m)
        {
            return m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1])
                - m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0])
                + m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);
        }

        private static byte ToByte(double value)
        {
            return (byte)Math.Max(0, Math.Min(255, Math.Round(value)));
        }
    }
}
