namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// The chip mode an image-quality collection belongs to.
    /// </summary>
    public class CollectModelParent
    {
    }
}
