using System.Collections.Generic;

namespace SyveTra.GigabitSystem.CloudServerManager.V2
{
    /// <summary>
    /// What the cloud knows of a configuration file or firmware package.
    /// </summary>
    public class RcfgxFileContent
    {
        public int ID { get; set; }

        /// <summary>The file's path in the cloud.</summary>
        public string FilePath { get; set; }

        /// <summary>Where the file was downloaded to; null until it is.</summary>
        public string LocalFilePath { get; set; }

        /// <summary>The card or device model it is for.</summary>
        public string Model { get; set; }

        /// <summary>Packing date, in DateTime ticks.</summary>
        public long CreateTime { get; set; }

        public string LCTVersion { get; set; }

        public string Describe { get; set; }

        /// <summary>The module (lamp board) IDs the configuration is for.</summary>
        public List<string> Lamp_Number_List { get; set; }

        public string Parsed_Decode_Ic { get; set; }

        public string Parsed_Driver_Ic { get; set; }
    }
}
