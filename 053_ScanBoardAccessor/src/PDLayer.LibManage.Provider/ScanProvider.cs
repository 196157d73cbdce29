using System.Collections.Generic;
using Nova.DMLayer.Object;

namespace PDLayer.LibManage.Provider
{
    /// <summary>
    /// The receiving-card program library: the program files installed with the software. The
    /// tree ships no program files, so the library starts empty; a host adds the files it has.
    /// </summary>
    public class ScanProvider
    {
        /// <summary>One program file of the library.</summary>
        public class ScanFile
        {
            public string FileModel { get; set; }

            public string FileTypeStr { get; set; }

            public ScanCardIni IniInfo { get; set; }

            public string Number { get; set; }

            public string FilePath { get; set; }

            public string FileIniPath { get; set; }

            public string FileName { get; set; }

            public string ModifyTime { get; set; }

            public string Version { get; set; }
        }

        /// <summary>The library's files.</summary>
        public class FileOperation
        {
            public List<ScanFile> ScanFiles { get; } = new List<ScanFile>();
        }

        /// <summary>The library in use.</summary>
        public class Operation
        {
            private static readonly Operation _instance = new Operation();

            public FileOperation fileOp { get; } = new FileOperation();

            public static Operation GetInstance()
            {
                return _instance;
            }
        }
    }
}
