namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// A colour gamut: the red, green, blue and white points.
    /// </summary>
    public class ColorGamut
    {
    }
}
