namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// The colour temperature calibration result handed on by its collector.
    /// </summary>
    public class ColorTemptureCompsention
    {
    }
}
