using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// Colour maths of the colour management, on CIE 1931 chromaticities: colour temperature and
    /// white point, gamut coverage, the correction matrix from a target gamut to the panel's own
    /// primaries, and the R/G/B brightness that makes a colour temperature. A failed conversion
    /// returns null or a negative first item.
    /// </summary>
    public static class ColorManagerCoefConvert
    {
        /// <summary>Fixed-point scale of the matrix coefficients (1.0 = 4096).</summary>
        public const int MatrixScale = 4096;

        /// <summary>
        /// Correlated colour temperature of a white point (McCamy): (0, kelvin), or (-1, 0) for a
        /// point the formula does not cover.
        /// </summary>
        public static Tuple<double, double> GetTemperatureFromXY(double x, double y)
        {
            if (y <= 0.1858 || x <= 0 || y <= 0)
                return new Tuple<double, double>(-1, 0);
            double n = (x - 0.3320) / (0.1858 - y);
            double cct = 449 * n * n * n + 3525 * n * n + 6823.3 * n + 5520.33;
            return cct < 1000 || cct > 25000 ? new Tuple<double, double>(-1, 0) : new Tuple<double, double>(0, cct);
        }

        /// <summary>
        /// The white point of a colour temperature on the Planckian locus (1667 K to 25000 K):
        /// (0, x, y), or (-1, 0, 0) outside that range.
        /// </summary>
        public static Tuple<double, double, double> GetXYFromTemperature(double kelvin)
        {
            if (kelvin < 1667 || kelvin > 25000)
                return new Tuple<double, double, double>(-1, 0, 0);
            double t = kelvin, t2 = t * t, t3 = t2 * t;
            double x = t <= 4000
                ? -0.2661239e9 / t3 - 0.2343589e6 / t2 + 0.8776956e3 / t + 0.179910
                : -3.0258469e9 / t3 + 2.1070379e6 / t2 + 0.2226347e3 / t + 0.240390;
            double x2 = x * x, x3 = x2 * x;
            double y = t <= 2222 ? -1.1063814 * x3 - 1.34811020 * x2 + 2.18555832 * x - 0.20219683
                : t <= 4000 ? -0.9549476 * x3 - 1.37418593 * x2 + 2.09137015 * x - 0.16748867
                : 3.0817580 * x3 - 5.87338670 * x2 + 3.75112997 * x - 0.37001483;
            return new Tuple<double, double, double>(0, x, y);
        }

        /// <summary>
        /// The R, G and B brightness (0 to 4095) at which the gamut's primaries mix to the white of
        /// a colour temperature, the brightest at 4095: (0, r, g, b), or (-1, …) when it cannot.
        /// </summary>
        public static Tuple<double, double, double, double> GetRGBLumFromColorTempture(double kelvin, ColorGamut colorGamut)
        {
            var failed = new Tuple<double, double, double, double>(-1, 0, 0, 0);
            var white = GetXYFromTemperature(kelvin);
            if (white.Item1 < 0 || !HasPrimaries(colorGamut))
                return failed;
            var lum = PrimaryLuminances(colorGamut, white.Item2, white.Item3);
            if (lum == null || lum.Any(l => l <= 0))
                return failed;
            // The luminance each primary must give, as a share of what it gives at full brightness.
            double[] share =
            {
                lum[0] / colorGamut.RedPoint.Lum, lum[1] / colorGamut.GreenPoint.Lum, lum[2] / colorGamut.BluePoint.Lum,
            };
            double max = share.Max();
            if (double.IsNaN(max) || double.IsInfinity(max) || max <= 0)
                return failed;
            return new Tuple<double, double, double, double>(0,
                Math.Round(share[0] / max * 4095), Math.Round(share[1] / max * 4095), Math.Round(share[2] / max * 4095));
        }

        /// <summary>
        /// How the target gamut and the panel's gamut overlap in the xy plane: (share of the
        /// panel's gamut the target uses, share of the target the panel covers), or null when a
        /// gamut lacks a point.
        /// </summary>
        public static Tuple<double, double> GetICCgamutCoverge(LEDColorGamutInfo info)
        {
            if (info == null || !HasPrimaries(info.LEDColorGamnut) || !HasPrimaries(info.TargetColorGamnut))
                return null;
            var led = Triangle(info.LEDColorGamnut);
            var target = Triangle(info.TargetColorGamnut);
            double ledArea = Area(led), targetArea = Area(target);
            if (ledArea <= 0 || targetArea <= 0)
                return null;
            double common = Area(Clip(target, led));
            return new Tuple<double, double>(common / ledArea, common / targetArea);
        }

        /// <summary>
        /// The matrix that turns the target gamut's R, G, B into the panel's own (row-major, 1.0 =
        /// MatrixScale), scaled down so that no channel is driven past full, and that scale (the
        /// white attenuation); null when a gamut lacks a point. Each gamut's white point is its
        /// white; the panel without one takes the target's.
        /// </summary>
        public static Tuple<short[], double> GetICCMatrixCoef(LEDColorGamutInfo info)
        {
            if (info == null || !HasPrimaries(info.LEDColorGamnut) || !HasPrimaries(info.TargetColorGamnut))
                return null;
            var targetWhite = info.TargetColorGamnut.WhitePoint ?? info.LEDColorGamnut.WhitePoint;
            var ledWhite = info.LEDColorGamnut.WhitePoint ?? targetWhite;
            if (targetWhite == null || ledWhite == null)
                return null;
            var led = RgbToXyz(info.LEDColorGamnut, ledWhite.X, ledWhite.Y);
            var target = RgbToXyz(info.TargetColorGamnut, targetWhite.X, targetWhite.Y);
            var ledInverse = led == null ? null : Invert(led);
            if (target == null || ledInverse == null)
                return null;
            var m = Multiply(ledInverse, target);
            double rowMax = Enumerable.Range(0, 3).Max(r => m[r, 0] + m[r, 1] + m[r, 2]);
            double attenuation = rowMax > 1 ? 1 / rowMax : 1;
            var coef = new short[9];
            for (int r = 0; r < 3; r++)
            {
                for (int c = 0; c < 3; c++)
                {
                    double v = Math.Round(m[r, c] * attenuation * MatrixScale);
                    coef[r * 3 + c] = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, v));
                }
            }
            return new Tuple<short[], double>(coef, attenuation);
        }

        /// <summary>
        /// The RGB (linear, 0 to 1) to XYZ matrix of a gamut, its white at luminance 1; null when a
        /// point is missing.
        /// </summary>
        public static double[,] GetRgbToXyz(ColorGamut colorGamut)
        {
            if (!HasPrimaries(colorGamut) || colorGamut.WhitePoint == null)
                return null;
            return RgbToXyz(colorGamut, colorGamut.WhitePoint.X, colorGamut.WhitePoint.Y);
        }

        private static bool HasPrimaries(ColorGamut g)
        {
            return g?.RedPoint != null && g.GreenPoint != null && g.BluePoint != null
                && g.RedPoint.Y > 0 && g.GreenPoint.Y > 0 && g.BluePoint.Y > 0;
        }

        private static double[] Xyz(double x, double y)
        {
            return new[] { x / y, 1.0, (1 - x - y) / y };
        }

        /// <summary>The luminance of each primary whose mix has the chromaticity (x, y) at luminance 1.</summary>
        private static double[] PrimaryLuminances(ColorGamut g, double x, double y)
        {
            var p = new double[3, 3];
            var points = new[] { g.RedPoint, g.GreenPoint, g.BluePoint };
            for (int c = 0; c < 3; c++)
            {
                var v = Xyz(points[c].X, points[c].Y);
                for (int r = 0; r < 3; r++)
                    p[r, c] = v[r];
            }
            var inverse = Invert(p);
            if (inverse == null || y <= 0)
                return null;
            var w = Xyz(x, y);
            return Enumerable.Range(0, 3).Select(r => inverse[r, 0] * w[0] + inverse[r, 1] * w[1] + inverse[r, 2] * w[2]).ToArray();
        }

        /// <summary>The RGB to XYZ matrix of a gamut whose full white has chromaticity (x, y) and luminance 1.</summary>
        private static double[,] RgbToXyz(ColorGamut g, double x, double y)
        {
            var lum = PrimaryLuminances(g, x, y);
            if (lum == null)
                return null;
            var m = new double[3, 3];
            var points = new[] { g.RedPoint, g.GreenPoint, g.BluePoint };
            for (int c = 0; c < 3; c++)
            {
                var v = Xyz(points[c].X, points[c].Y);
                for (int r = 0; r < 3; r++)
                    m[r, c] = v[r] * lum[c];
            }
            return m;
        }

        private static double[,] Multiply(double[,] a, double[,] b)
        {
            var m = new double[3, 3];
            for (int r = 0; r < 3; r++)
                for (int c = 0; c < 3; c++)
                    m[r, c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c];
            return m;
        }

        private static double[,] Invert(double[,] m)
        {
            double det = m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1])
                - m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0])
                + m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);
            if (Math.Abs(det) < 1e-12)
                return null;
            var inv = new double[3, 3];
            for (int r = 0; r < 3; r++)
            {
                for (int c = 0; c < 3; c++)
                {
                    int r1 = (c + 1) % 3, r2 = (c + 2) % 3, c1 = (r + 1) % 3, c2 = (r + 2) % 3;
                    inv[r, c] = (m[r1, c1] * m[r2, c2] - m[r1, c2] * m[r2, c1]) / det;
                }
            }
            return inv;
        }

        private static List<double[]> Triangle(ColorGamut g)
        {
            var t = new List<double[]>
            {
                new[] { g.RedPoint.X, g.RedPoint.Y }, new[] { g.GreenPoint.X, g.GreenPoint.Y }, new[] { g.BluePoint.X, g.BluePoint.Y },
            };
            // Counter-clockwise, as the clipping expects.
            if (SignedArea(t) < 0)
                t.Reverse();
            return t;
        }

        private static double SignedArea(List<double[]> poly)
        {
            double s = 0;
            for (int i = 0; i < poly.Count; i++)
            {
                var a = poly[i];
                var b = poly[(i + 1) % poly.Count];
                s += a[0] * b[1] - b[0] * a[1];
            }
            return s / 2;
        }

        private static double Area(List<double[]> poly)
        {
            return poly.Count < 3 ? 0 : Math.Abs(SignedArea(poly));
        }

        /// <summary>The part of subject inside the convex, counter-clockwise polygon clip (Sutherland–Hodgman).</summary>
        private static List<double[]> Clip(List<double[]> subject, List<double[]> clip)
        {
            var output = subject;
            for (int i = 0; i < clip.Count && output.Count > 0; i++)
            {
                var a = clip[i];
                var b = clip[(i + 1) % clip.Count];
                Func<double[], double> side = p => (b[0] - a[0]) * (p[1] - a[1]) - (b[1] - a[1]) * (p[0] - a[0]);
                var input = output;
                output = new List<double[]>();
                for (int j = 0; j < input.Count; j++)
                {
                    var p = input[j];
                    var q = input[(j + 1) % input.Count];
                    double sp = side(p), sq = side(q);
                    if (sp >= 0)
                        output.Add(p);
                    if ((sp >= 0) != (sq >= 0))
                    {
                        double t = sp / (sp - sq);
                        output.Add(new[] { p[0] + t * (q[0] - p[0]), p[1] + t * (q[1] - p[1]) });
                    }
                }
            }
            return output;
        }
    }
}
