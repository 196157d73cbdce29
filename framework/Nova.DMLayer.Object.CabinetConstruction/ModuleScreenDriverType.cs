namespace Nova.DMLayer.Object.CabinetConstruction
{
    /// <summary>
    /// How a module's driver chips are chained.
    /// </summary>
    public enum ModuleScreenDriverType
    {
        Common,
        ICN286SerialDriver
    }
}
