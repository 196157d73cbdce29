namespace Nova.DMLayer.Common
{
    /// <summary>
    /// The direction in which a module's data groups drive its pixels.
    /// </summary>
    public enum ModuleDataDirectionType
    {
        ByRow,
        ByColumn,
        Horizontal,
        VerticalUpToDown,
        ByColTransfer,
    }
}
