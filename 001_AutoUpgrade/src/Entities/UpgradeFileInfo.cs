/*
 * Lists a file's name, path, version and size, all held as strings.
 */
using System;

namespace AutoUpgrade.Entities
{
    public class UpgradeFileInfo
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public string Version { get; set; }
        public string FileSize { get; set; }
    }
}
