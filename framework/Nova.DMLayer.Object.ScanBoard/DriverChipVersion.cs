namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// The version of the driver chip a card reports.
    /// </summary>
    public class DriverChipVersion
    {
        public int MainVer { get; set; }

        public int SubVer { get; set; } = -1;
    }
}
