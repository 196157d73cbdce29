namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// The image-quality switches as last sent to the receiving cards.
    /// </summary>
    public class ON_OFF_State
    {
    }
}
