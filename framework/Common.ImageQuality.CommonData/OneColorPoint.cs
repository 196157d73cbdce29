namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// One chromaticity point (CIE x, y) and its luminance (cd/m²).
    /// </summary>
    public class OneColorPoint
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double Lum { get; set; }
    }
}
