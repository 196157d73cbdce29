namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// One colour meter reading: chromaticity x, y and luminance.
    /// </summary>
    public class MeasureInfo
    {
    }
}
