namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// One program version read from a card (or named by a package): its version, remark, type
    /// and where it was found, as one-based names (sending card, output port, receiving card) and,
    /// for a module, its bus and its place on the bus (zero-based).
    /// </summary>
    public class VersionItem
    {
        public string VersionName { get; set; } = "";

        public string Remark { get; set; } = "";

        public EVersionType VersionType { get; set; }

        public string SendName { get; set; } = "";

        public string NetName { get; set; } = "";

        public string ScannerName { get; set; } = "";

        public bool IsMainVersion { get; set; }

        public int BusIndex { get; set; }

        public int PerNumberIndex { get; set; }
    }
}
