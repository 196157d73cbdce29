namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// A chip mode's image-quality settings: gray coefficient and number, airspace check, phase jitter.
    /// </summary>
    public class ModelCommonParam
    {
    }
}
