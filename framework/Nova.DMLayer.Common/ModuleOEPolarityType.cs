namespace Nova.DMLayer.Common
{
    /// <summary>
    /// The level at which a module's OE (output enable) signal is active.
    /// </summary>
    public enum ModuleOEPolarityType
    {
        HighEffective,
        LowEffective,
    }
}
