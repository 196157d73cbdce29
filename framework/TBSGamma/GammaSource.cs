namespace TBSGamma
{
    /// <summary>
    /// Where a gamma table comes from.
    /// </summary>
    public enum GammaSource
    {
        /// <summary>Tables read from a file or computed from the gamma settings.</summary>
        FILE,
    }
}
