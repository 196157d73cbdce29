namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// Brightness calibration: white luminance before and after the correction, the peak, and the
    /// maximum used by the dynamic brightness (cd/m²), and whether over-drive is on.
    /// </summary>
    public class LEDBrightInfo
    {
        public double BeforeCorrectBrightness { get; set; }

        public double AfterCorrectBrightness { get; set; }

        public double PeakBrightness { get; set; }

        public double MaxBrightness { get; set; }

        public bool IsBrightnessOverDive { get; set; }
    }
}
