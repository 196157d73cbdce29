using System.Collections.Generic;
using SyveTra.Message.Client;

namespace SyveTra.GigabitSystem.HardwareUpdate
{
    /// <summary>What an update works on: the program package, the link and the service that reaches it.</summary>
    public class HWUpdateProcessorParam
    {
        public string PackPath { get; set; }

        public string PortName { get; set; }

        public ILCTServerBaseProxy ServerProxy { get; set; }

        /// <summary>Files of the package (by file name) not to send; null sends them all.</summary>
        public List<string> UnSendFileList { get; set; }
    }
}
