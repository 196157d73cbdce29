namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// One colour meter reading: chromaticity x, y and luminance (cd/m²).
    /// </summary>
    public class MeasureInfo
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double Lum { get; set; }
    }
}
