namespace Common.ImageQuality.Enum
{
    /// <summary>
    /// How a collection is run: the panel saves it as Auto/Manual and syncs it as
    /// Simple/Maunally, one value each.
    /// </summary>
    public enum CollectFunEnum
    {
        /// <summary>All items measured with the colour meter.</summary>
        Auto = 0,
        Simple = Auto,

        /// <summary>The gamut entered by hand, no meter.</summary>
        Manual = 1,
        Maunally = Manual,

        /// <summary>The ticked items only.</summary>
        Advance = 2,
    }
}
