namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// Brightness calibration: luminance before and after correction, peak and maximum.
    /// </summary>
    public class LEDBrightInfo
    {
        public double MaxBrightness { get; set; }

        public double PeakBrightness { get; set; }
    }
}
