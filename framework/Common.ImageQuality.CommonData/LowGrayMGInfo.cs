namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// Low-gray (MG) calibration result.
    /// </summary>
    public class LowGrayMGInfo
    {
    }
}
