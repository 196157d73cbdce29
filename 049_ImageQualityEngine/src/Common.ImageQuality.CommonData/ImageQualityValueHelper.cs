using System.Collections.Generic;
using System.Linq;

namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// Checks of a result before it is exported.
    /// </summary>
    public static class ImageQualityValueHelper
    {
        /// <summary>
        /// True when every luminance of the result (brightness and gamut points) is a number not
        /// below zero; false when one is not.
        /// </summary>
        public static bool ImageLuminanceIllegal(ImageEngineCollectInfo info)
        {
            var values = new List<double>();
            var bright = info?.LEDBrightInfo;
            if (bright != null)
                values.AddRange(new[] { bright.BeforeCorrectBrightness, bright.AfterCorrectBrightness, bright.PeakBrightness, bright.MaxBrightness });
            foreach (var gamut in new[] { info?.ColorGamutInfo?.LEDColorGamnut, info?.ColorGamutInfo?.TargetColorGamnut })
            {
                if (gamut == null)
                    continue;
                values.AddRange(new[] { gamut.RedPoint, gamut.GreenPoint, gamut.BluePoint, gamut.WhitePoint }.Where(p => p != null).Select(p => p.Lum));
            }
            return values.All(v => !double.IsNaN(v) && !double.IsInfinity(v) && v >= 0);
        }
    }
}
