using System;
using System.Globalization;
using System.Linq;
using Common.ImageQuality.CommonData;
using Common.ImageQuality.Enum;
using Common.Log;
using ImageQuality;
using ProtocalLibComomon;

namespace ImageQualityEngine.MVVM
{
    public partial class ColorAssess_VM
    {
        /// <summary>
        /// The assessment run (StartAssessOp starts it on a worker thread): each of the 24 patches
        /// is put on the screen in the selected target gamut, measured without the colour
        /// correction (before) and with it (after), and its ΔE*ab from the patch's colour in the
        /// target gamut is worked out (the white of the target at the measured white's luminance
        /// is the reference). The buttons are enabled again at the end; a stop ends the run early.
        /// </summary>
        private void Start()
        {
            var command = ImageQualityCommon.Instance.ImageQualityCommand;
            try
            {
                var target = SelectColourGamut?.Value as ColorGamut;
                var info = new LEDColorGamutInfo { LEDColorGamnut = LedColorGamutInfo?.LEDColorGamnut, TargetColorGamnut = target };
                var matrix = ColorManagerCoefConvert.GetICCMatrixCoef(info);
                var toXyz = ColorManagerCoefConvert.GetRgbToXyz(target);
                if (matrix == null || toXyz == null)
                {
                    LogHelper.WriteLog(new MsgInfo { Content = $"{Tag} >> 目标色域或原始色域不完整", ErrLevel = ErrLevel.Error });
                    return;
                }
                command.SetSelfTestMode(0x0b);
                command.UpLoadColorAdjustCoefficient(true, matrix.Item1);
                var white = Measure(new byte[] { 0xFF, 0xFF, 0xFF });
                if (white == null || white.Item3 <= 0)
                    return;
                for (int i = 0; i < ColorAss.Count && !Stop; i++)
                {
                    var row = ColorAss[i];
                    row.ProIndex = i;
                    var rgb = Enumerable.Range(0, 3).Select(c => byte.Parse(row.Tone.Substring(1 + 2 * c, 2), NumberStyles.HexNumber)).ToArray();
                    var linear = rgb.Select(v => SrgbToLinear(v / 255.0)).ToArray();
                    var xyz = Enumerable.Range(0, 3).Select(r => toXyz[r, 0] * linear[0] + toXyz[r, 1] * linear[1] + toXyz[r, 2] * linear[2]).ToArray();
                    double sum = xyz.Sum();
                    row.CIE31 = sum <= 0 ? "0,0" : $"{xyz[0] / sum:F4},{xyz[1] / sum:F4}";
                    var reference = XyzFromXyY(target.WhitePoint.X, target.WhitePoint.Y, white.Item3);
                    var expected = xyz.Select(v => v * white.Item3).ToArray();

                    command.UpLoadColorAdjustCoefficient(false, matrix.Item1);
                    var before = Measure(rgb);
                    command.UpLoadColorAdjustCoefficient(true, matrix.Item1);
                    var after = Measure(rgb);
                    if (before == null || after == null)
                        break;
                    row.BeforeMeasuredValue = $"{before.Item1:F4},{before.Item2:F4},{before.Item3:F2}";
                    row.AfterMeasuredValue = $"{after.Item1:F4},{after.Item2:F4},{after.Item3:F2}";
                    row.BeforeDeltaE = Math.Round(DeltaE(expected, XyzFromXyY(before.Item1, before.Item2, before.Item3), reference), 2);
                    row.AfterDeltaE = Math.Round(DeltaE(expected, XyzFromXyY(after.Item1, after.Item2, after.Item3), reference), 2);
                    row.Percent = (i + 1) * 100 / ColorAss.Count;
                }
                ExprotIsEnable = true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog($"{Tag}.Start", ex);
            }
            finally
            {
                command.SetSelfTestMode(0);
                StartIsEnable = true;
                CheckIsEnable = true;
                IsClose = true;
            }
        }

        /// <summary>Puts the colour on the screen and reads the meter: x, y, luminance; null when it cannot.</summary>
        private static Tuple<double, double, double> Measure(byte[] rgb)
        {
            if (ScanBoardAccessor.SendScanBoardParameters.Instance.Accessor.SendData(new ThirdGenProtocolLib.PackageRequestV3
            {
                ScanboardAddr = ImageQualityCommand.TestColorAddr,
                DataThree = rgb,
            }) != PackageResult.Success)
            {
                return null;
            }
            return CA410.LightGunCommon.Instance.LightGunCommand?.Read(out var value) == true ? value : null;
        }

        private static double SrgbToLinear(double v)
        {
            return v <= 0.04045 ? v / 12.92 : Math.Pow((v + 0.055) / 1.055, 2.4);
        }

        private static double[] XyzFromXyY(double x, double y, double lum)
        {
            return y <= 0 ? new double[3] : new[] { x / y * lum, lum, (1 - x - y) / y * lum };
        }

        /// <summary>CIE 1976 ΔE*ab of two XYZ colours against a reference white.</summary>
        private static double DeltaE(double[] a, double[] b, double[] white)
        {
            var la = Lab(a, white);
            var lb = Lab(b, white);
            return Math.Sqrt(Enumerable.Range(0, 3).Sum(i => (la[i] - lb[i]) * (la[i] - lb[i])));
        }

        private static double[] Lab(double[] xyz, double[] white)
        {
            Func<double, double> f = t => t > 216.0 / 24389 ? Math.Pow(t, 1.0 / 3) : (24389.0 / 27 * t + 16) / 116;
            var fx = f(xyz[0] / white[0]);
            var fy = f(xyz[1] / white[1]);
            var fz = f(xyz[2] / white[2]);
            return new[] { 116 * fy - 16, 500 * (fx - fy), 200 * (fy - fz) };
        }
    }
}
