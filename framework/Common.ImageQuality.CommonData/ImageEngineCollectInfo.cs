namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// What an image-quality collection produced for a chip mode.
    /// </summary>
    public class ImageEngineCollectInfo
    {
    }
}
