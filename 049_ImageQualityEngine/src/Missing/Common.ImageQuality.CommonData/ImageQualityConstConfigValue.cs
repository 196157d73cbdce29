namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// Timings and switches of the image-quality collection.
    /// </summary>
    public class ImageQualityConstConfigValue
    {
    }
}
