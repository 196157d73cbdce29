using System.Collections.Generic;
using Nova.DMLayer.Object;

namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// A measured LED gamut as the card keeps it with its coefficients: a point a colour.
    /// </summary>
    public class LedColorGamut
    {
        public List<LedColorItem> ColorItemList { get; set; } = new List<LedColorItem>();
    }

    /// <summary>One colour's point: luminance (cd/m²) and chromaticity.</summary>
    public class LedColorItem
    {
        public LedType ColLedType { get; set; }

        public float LedLum { get; set; }

        public float LedCx { get; set; }

        public float LedCy { get; set; }
    }
}
