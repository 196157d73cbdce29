namespace Nova.DMLayer.Object
{
    /// <summary>
    /// The LED colour of a gamut point as the card keeps it (the nicc file's LedColor): red,
    /// green, blue, or General for the white of all three.
    /// </summary>
    public enum LedType
    {
        RedLed,
        GreenLed,
        BlueLed,
        General,

        // The white's name in the colorgamut2.cfg file.
        WhiteLed = General,
    }
}
