namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// What an image-quality collection produced for a chip mode: the panel's settings and the
    /// brightness found.
    /// </summary>
    public class ImageEngineCollectInfo
    {
        public ImageQualityConfig ImageQualityConfig { get; set; }

        public LEDBrightInfo LEDBrightInfo { get; set; }
    }
}
