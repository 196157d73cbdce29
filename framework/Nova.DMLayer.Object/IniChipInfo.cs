using System.Collections.Generic;

namespace Nova.DMLayer.Object
{
    /// <summary>
    /// A chip a receiving-card program supports: its kind (ChipInterfaceType), its code in hex and
    /// the frame-rate versions ("V1.0", "V2.0", "V2.1", "V3.0", "V3.1") it supports.
    /// </summary>
    public class IniChipInfo
    {
        public int ChipType { get; set; }

        public string ChipCode { get; set; }

        public Dictionary<string, bool> FieldFreqAdaps { get; set; } = new Dictionary<string, bool>();
    }
}
