namespace Nova.DMLayer.Common
{
    /// <summary>
    /// A module's scan type: its value is the scan count (the rows one output drives in turn).
    /// </summary>
    public enum ModuleScanType
    {
        Undefined = 0,
        ScanType1_32 = 32,
        ScanType1_64 = 64,
    }
}
