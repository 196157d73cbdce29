using System.Collections.Generic;

namespace SyveTra.GigabitSystem.HardwareUpdate
{
    /// <summary>
    /// The configuration of a program package (the XML file at its top): the files it holds.
    /// </summary>
    public class DataPackage
    {
        public List<FileConfigInfo> FileConfigInfoList { get; set; } = new List<FileConfigInfo>();
    }

    /// <summary>
    /// One file of a package: its name in the package, what it is (FileLabel: MCU or FPGA for the
    /// receiving card's two programs), and the version and remark the card reports once it runs it.
    /// </summary>
    public class FileConfigInfo
    {
        public string FileLabel { get; set; }

        public string FileName { get; set; }

        public string Version { get; set; }

        public string Remark { get; set; }
    }
}
