namespace GrayScaleInfo
{
    /// <summary>
    /// How the gray levels are realised: the traditional sub-field split, high and low sent
    /// together (ZDF), or high gray first with a doubled sub-field count (DSGray).
    /// </summary>
    public enum GrayRealizeType
    {
        Traditional,
        ZDF,
        DSGray
    }
}
