using System.Collections.Generic;
using Newtonsoft.Json;

namespace Nova.DMLayer.Object
{
    /// <summary>
    /// A receiving-card program's description (its JSON file): the functions it supports and the
    /// chips it supports, with their frame-rate versions.
    /// </summary>
    public class ScanCardIni
    {
        public List<Function> functions { get; set; }

        public List<IniChipInfo> ChipSupports { get; set; }


        /// <summary>The program's function bytes (bit flags of what it supports).</summary>
        public byte[] FunctionBytes { get; set; }

        public ScanCardBasicInfo basicInfo { get; set; }

        /// <summary>A deep copy of the ini.</summary>
        public object CloneObject()
        {
            return JsonConvert.DeserializeObject<ScanCardIni>(JsonConvert.SerializeObject(this));
        }
    }
}
