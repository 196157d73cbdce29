namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// Colour maths of the colour management: chromaticity, colour temperature, gamut coverage and the correction matrix.
    /// </summary>
    public static class ColorManagerCoefConvert
    {
    }
}
