using System;

namespace Nova.GrayLevelFileInfo
{
    /// <summary>
    /// The heading of a gray-level table: its gray level (stored as text) and its refresh rate
    /// (sub-fields per reference).
    /// </summary>
    [Serializable]
    public class XmlFileData
    {
        public string GrayLevel { get; set; }

        public Int32 RefreshRate { get; set; }
    }
}
