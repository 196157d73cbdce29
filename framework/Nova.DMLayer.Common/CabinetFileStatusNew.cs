namespace Nova.DMLayer.Common
{
    /// <summary>
    /// Whether a cabinet file is new or was modified.
    /// </summary>
    public enum CabinetFileStatusNew
    {
        New,
        Modified,
    }
}
