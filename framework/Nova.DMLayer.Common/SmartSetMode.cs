namespace Nova.DMLayer.Common
{
    /// <summary>
    /// A receiving card's setting mode: normal, or one of the chained (smart) modes.
    /// </summary>
    public enum SmartSetMode
    {
        Normal = 0,
        Smart1_8 = 1,
        Smart1_5 = 2,
    }
}
