using Common.Public.Enums;
using System.Collections.Generic;
using Nova.DMLayer.Object.TemperatureCalibration;
using Nova.SampleFrameWork.UI.Wpf;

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

        /// <summary>
        /// The software space (NCP): the cabinet's description kept on the card; null until made
        /// or read.
        /// </summary>
        public NcPSoftSpaceMode NcpSpace { get; set; }

        /// <summary>
        /// Whether the card's parameters come from a third-party application (gamma and tables are
        /// then not computed here).
        /// </summary>
        public bool Is3thApp { get; set; }

        /// <summary>The receiving card's protocol version (ReceiveCardVer); above 0 the new gamma protocol.</summary>
        public int Version { get; set; }

        /// <summary>The program the card runs; null when unknown.</summary>
        public Program Program { get; set; }

        public TempCalibrationInfo TempCalibrationInfo { get; set; } = new TempCalibrationInfo();

        public TemperatureCalibrationInfoNew TemperatureCalibrationInfoNew { get; set; } = new TemperatureCalibrationInfoNew();

        public DetectPointConfig DetectPointConfig { get; set; } = new DetectPointConfig();

        public ControlParam ControlParam { get; set; } = new ControlParam();

        /// <summary>
        /// The image-quality results of each chip mode (collection mode to result), or their JSON
        /// objects before they are restored.
        /// </summary>
        public Dictionary<object, object> ChipListImageQuality { get; set; } = new Dictionary<object, object>();

        /// <summary>The image-quality settings of each mode (mode name, settings), or their JSON objects.</summary>
        public List<object> ModelCommonParams { get; set; } = new List<object>();

        public MutiModeBrightnessOverDive MutiModeBrightnessOverDive { get; set; }

        public MutiModeCalibrationInfo MutiModeCalibrationInfo { get; set; }

        /// <summary>The cabinet file's GUID as the software space stores it.</summary>
        public byte[] CabinetConfigGuid { get; set; }

        public ChipMode ChipModlEnum { get; set; }

        /// <summary>
        /// Takes the card's size and data groups from its cabinet: the cabinet's pixel size and
        /// (unless keepDataGroups) its logical data groups.
        /// </summary>
        public void UpdateRecivedCardParamByCabinetStruct(bool keepDataGroups)
        {
            var cabinet = ConstData.CabinetConstructionInfo;
            VarData.Width = cabinet.PropertySet.WidthPixel;
            VarData.Height = cabinet.PropertySet.HeightPixel;
            if (!keepDataGroups)
            {
                VarData.LogicalDataGroupCount = (ushort)cabinet.LogicalDataGroupCount;
                VarData.PhysicalDataGroupCount = (ushort)cabinet.PhysicalDataGroupCount;
            }
        }
    }
}
