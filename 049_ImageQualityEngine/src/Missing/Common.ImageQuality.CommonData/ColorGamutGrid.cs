namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// A row of the gamut table: colour name, luminance and chromaticity.
    /// </summary>
    public class ColorGamutGrid
    {
    }
}
