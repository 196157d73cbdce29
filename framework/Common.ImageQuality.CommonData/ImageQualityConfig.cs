namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// The image-quality panel's settings saved with a chip mode's results.
    /// </summary>
    public class ImageQualityConfig
    {
    }
}
