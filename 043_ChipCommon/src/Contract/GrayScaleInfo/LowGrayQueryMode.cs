namespace GrayScaleInfo
{
    /// <summary>
    /// Low-gray levels added on top of a 16-bit traditional table: none, the first step
    /// (3 more sub-fields) or the second (7 more).
    /// </summary>
    public enum LowGrayQueryMode
    {
        None,
        Low_1,
        Low_2
    }
}
