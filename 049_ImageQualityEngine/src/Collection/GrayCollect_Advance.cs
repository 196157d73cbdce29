namespace ImageQualityEngine.Collection
{
    /// <summary>
    /// The gray collection for cards with multi-mode high-bit gamma (DispatchHelper picks it for
    /// them); like ColorTempretureCollect_Advance it adds no members to its base.
    /// </summary>
    public class GrayCollect_Advance : GrayCollect
    {
    }
}
