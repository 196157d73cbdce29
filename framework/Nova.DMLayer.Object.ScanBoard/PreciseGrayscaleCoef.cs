using System.Collections.ObjectModel;
using Common.Public.Models;

namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// The precise gray-scale coefficients of one frame rate, as the card keeps them: red, green and
    /// blue coefficient tables, the magnitudes and the colour-gamut data.
    /// </summary>
    public class PreciseGrayscaleCoef
    {
        public string FrequencyName { get; set; }

        public byte[] RCoefData { get; set; }

        public byte[] GCoefData { get; set; }

        public byte[] BCoefData { get; set; }

        public byte[] Magnitude { get; set; }

        public byte[] ColorGamutData { get; set; }

        /// <summary>The frame rate of the entry: a fixed rate, or the top of a range.</summary>
        public float FixedValue { get; set; }

        public float RangeValueMax { get; set; }

        // The coefficients under the names the image-quality parts give them.
        [Newtonsoft.Json.JsonIgnore]
        public byte[] RGrayCoefData { get => RCoefData; set => RCoefData = value; }

        [Newtonsoft.Json.JsonIgnore]
        public byte[] GGrayCoefData { get => GCoefData; set => GCoefData = value; }

        [Newtonsoft.Json.JsonIgnore]
        public byte[] BGrayCoefData { get => BCoefData; set => BCoefData = value; }

        /// <summary>Whether the entry holds colour-gamut data (ColorManageData, LEDColorGamnut).</summary>
        public bool IsHaveColorGamut { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public byte[] ColorManageData { get => ColorGamutData; set => ColorGamutData = value; }

        /// <summary>The measured LED gamut the colour-gamut data was made from.</summary>
        public LedColorGamut LEDColorGamnut { get; set; }

        /// <summary>The gamut the colour-gamut data corrects to.</summary>
        public LedColorGamut TargetColorGamnut { get; set; }

        /// <summary>The brightness result, as JSON (LEDBrightInfo); null when there is none.</summary>
        public string LEDBrightInfo { get; set; }

        /// <summary>The named gamuts offered as targets; the first is the LED's own.</summary>
        public ObservableCollection<KeyAndValue> ColourGamut_ItemSource { get; set; } = new ObservableCollection<KeyAndValue>();
    }
}
