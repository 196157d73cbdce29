using Nova.DMLayer.Object;

namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// The receiving-card program (firmware) a card runs: its file, ini and version.
    /// </summary>
    public class Program
    {
        public string FileModel { get; set; }

        public string FileTypeStr { get; set; }

        public ScanCardIni IniInfo { get; set; }

        public string Number { get; set; }

        public string ProgramFilePath { get; set; }

        public string ProgramIniFilePath { get; set; }

        public string ProgramName { get; set; }

        public string ProgramNameWithExtension { get; set; }

        public string PrograTime { get; set; }

        public string Version { get; set; }
    }
}
