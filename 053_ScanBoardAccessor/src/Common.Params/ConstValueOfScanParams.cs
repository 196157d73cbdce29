namespace Common.Params
{
    /// <summary>
    /// Default values of a receiving card's parameters.
    /// </summary>
    public static class ConstValueOfScanParams
    {
        /// <summary>The gamma a new card shows.</summary>
        public const float GammaValue = 2.8f;
    }
}
