namespace TBSGamma
{
    /// <summary>
    /// Where a gamma table comes from.
    /// </summary>
    public enum GammaSource
    {
    }
}
