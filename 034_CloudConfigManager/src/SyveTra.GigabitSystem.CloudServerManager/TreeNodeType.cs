namespace SyveTra.GigabitSystem.CloudServerManager
{
    /// <summary>
    /// The kind of a node of the cloud tree. The dialogs spell the folder and the configuration
    /// file in several ways: each spelling is the same value.
    /// </summary>
    public enum TreeNodeType
    {
        Directory = 0,
        DIR = Directory,
        DocumentRoot = Directory,
        Folder = Directory,

        /// <summary>A receiving-card configuration (.rcfgx).</summary>
        RcfgxFile = 1,
        FILE = RcfgxFile,
        Document = RcfgxFile,

        /// <summary>A firmware package.</summary>
        Firmware = 2
    }
}
