using System.Collections.ObjectModel;
using Common.ImageQuality.Enum;
using Common.Public.Models;

namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// The image-quality panel's settings saved with a chip mode's results: the target gamuts and
    /// the one chosen, the ticked items and how they run, the switches, the white point of the
    /// colour temperature overwrite, the 22bit+ options and when each item was calibrated.
    /// </summary>
    public class ImageQualityConfig
    {
        public float CollectHz { get; set; }

        public CollectFunEnum CollectFun { get; set; }

        public ObservableCollection<KeyAndValue> ColourGamut_ItemSource { get; set; }

        public ColorGamut O_DefaultColorGamut { get; set; }

        public int Colorindex { get; set; }

        public bool IsBrightnessSelect { get; set; }

        public bool IsColorTemperatureOverwriteSelect { get; set; }

        public bool IsColorTemperatureSelect { get; set; }

        public bool IsColourGamutSelect { get; set; }

        public bool IsGrayLevelSelect { get; set; }

        public bool IsColorTemperatureSpeedUp { get; set; }

        /// <summary>The white point of the colour temperature overwrite.</summary>
        public double X { get; set; }

        public double Y { get; set; }

        public bool IsOMagicGray { get; set; }

        public bool IsO22bit { get; set; }

        public bool IsOGrayscale { get; set; }

        public bool Is18Bit { get; set; }

        public bool IsOpenDyEngine { get; set; }

        public int StrengLevel { get; set; }

        public bool? IsColorTempreture2 { get; set; }

        public string ColorGamutAddDate { get; set; }

        public string GrayAddDate { get; set; }

        public string IsBrightTime { get; set; }

        public bool IsCheckStartGrayLevel { get; set; }

        public int SelectBitDepth { get; set; }

        public int SelectBitWide { get; set; }

        public int SelectGrayLevelR { get; set; }

        public int SelectGrayLevelG { get; set; }

        public int SelectGrayLevelB { get; set; }
    }
}
