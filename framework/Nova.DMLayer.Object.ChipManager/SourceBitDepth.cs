namespace Nova.DMLayer.Object.ChipManager
{
    /// <summary>
    /// The bit depth (or channel) a gamma table is computed for.
    /// </summary>
    public enum SourceBitDepth
    {
        FiveBitDepth = 0,
        Bit8,
        SixteenBit,
        SOURCE_BIT_DEPTH_16 = SixteenBit,
        R,
        G,
        Other,
    }
}
