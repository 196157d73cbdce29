namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// What an image-quality collection produced for a chip mode and frame rate, with the panel's
    /// settings it was made with.
    /// </summary>
    public class ImageEngineCollectInfo
    {
        public LEDFineGrayInfo FineGrayInfo { get; set; }

        public LEDBrightInfo LEDBrightInfo { get; set; }

        public LEDColorGamutInfo ColorGamutInfo { get; set; }

        public LowGrayMGInfo LowGrayMGInfo { get; set; }

        public ImageQualityConfig ImageQualityConfig { get; set; }

        public ImageEngineOptimization ImageEngineOptimizationInfo { get; set; }

        public ModelCommonParam ModelCommonParam { get; set; }
    }
}
