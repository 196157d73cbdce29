namespace ImageQualityEngine
{
    /// <summary>
    /// A mode and frame rate of the collection list with its right-hand panel.
    /// </summary>
    public class CollectModel : Common.ImageQuality.CommonData.CollectModelParent
    {
    }
}
