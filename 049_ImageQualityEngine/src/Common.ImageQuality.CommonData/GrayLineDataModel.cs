using Common.ImageQuality.Enum;

namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// A point of the gray curve chart: the colour it belongs to and its (gray, luminance)
    /// coordinates in that colour's pair (the earlier colours' last points ride along).
    /// ColorType None resets the chart.
    /// </summary>
    public class GrayLineDataModel
    {
        public LEDColorType ColorType { get; set; }

        public double RedX { get; set; }

        public double RedY { get; set; }

        public double GreenX { get; set; }

        public double GreenY { get; set; }

        public double BlueX { get; set; }

        public double BlueY { get; set; }

        public double WhiteX { get; set; }

        public double WhiteY { get; set; }

        /// <summary>Whether the point starts its colour's curve.</summary>
        public bool IsFirstPoint { get; set; }

        /// <summary>How many gray levels the curve has.</summary>
        public int GrayTotalCount { get; set; }
    }
}
