namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// The chip mode an image-quality collection belongs to: its name and frame rate.
    /// </summary>
    public class CollectModelParent
    {
        public string ModeName { get; set; }

        public int CollectHz { get; set; }
    }
}
