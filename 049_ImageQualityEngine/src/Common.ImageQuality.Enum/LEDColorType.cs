namespace Common.ImageQuality.Enum
{
    /// <summary>
    /// A colour put on the screen and a curve of the gray chart. None (Close) is black: the
    /// screen off, or a chart reset.
    /// </summary>
    public enum LEDColorType
    {
        None = 0,
        Close = None,
        NOVA_NULL = None,

        Red = 1,
        R = Red,
        RedType = Red,

        Green = 2,
        GreenType = Green,

        Blue = 3,
        BlueType = Blue,

        White = 4,
        WhiteType = White,
        LedWhite = White,
        Blank = White,
    }
}
