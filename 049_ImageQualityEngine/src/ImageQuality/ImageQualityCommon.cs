namespace ImageQuality
{
    /// <summary>
    /// Holds the image-quality command set of the connected receiving cards.
    /// </summary>
    public class ImageQualityCommon
    {
        public static ImageQualityCommon Instance { get; } = new ImageQualityCommon();

        public ImageQualityCommand ImageQualityCommand { get; } = new ImageQualityCommand();
    }
}
