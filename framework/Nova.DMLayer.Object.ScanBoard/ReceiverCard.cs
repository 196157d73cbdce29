using Common.Public.Enums;
using System.Collections.Generic;

namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// A receiving card's parameters: its fixed data (registers, capability, cabinet), the chip
    /// plug-ins saved with it and the frame-rate version they were made for.
    /// </summary>
    public class ReceiverCard
    {
        public ReceiverCardConstData ConstData { get; set; } = new ReceiverCardConstData();

        /// <summary>
        /// The chips saved with the card, one per mode: chip plug-ins, or their JSON objects before
        /// they are restored.
        /// </summary>
        public List<object> ChipList { get; set; } = new List<object>();

        /// <summary>
        /// The chip in the old single-chip format.
        /// </summary>
        public object Chip { get; set; }

        public string ChipVersion { get; set; }

        /// <summary>
        /// The frame-rate version chosen for the card; null until one is chosen or read.
        /// </summary>
        public FreVerionEnum? FreqVersion { get; set; }

        /// <summary>
        /// Whether the card runs in frame-rate-adaptive mode; null when unknown.
        /// </summary>
        public bool? IsVsFreqMode { get; set; }

        /// <summary>
        /// The names of the card's modes; SelectChipModelIndex picks one.
        /// </summary>
        public List<string> Modes { get; set; } = new List<string>();

        public int SelectChipModelIndex { get; set; }

        public ReceiverCardVarData VarData { get; set; } = new ReceiverCardVarData();

        public Scanboard02Info Scanboard02Info { get; set; } = new Scanboard02Info();
    }
}
