namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// One chromaticity point (CIE x, y) and its luminance.
    /// </summary>
    public class OneColorPoint
    {
    }
}
