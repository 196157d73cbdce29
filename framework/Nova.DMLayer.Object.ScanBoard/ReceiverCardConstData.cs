using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.RegValue;

namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// A receiving card's fixed data: the driver-chip registers, the computed capability, the
    /// decode timing and the cabinet it drives.
    /// </summary>
    public class ReceiverCardConstData
    {
        public RegValueGroup[] ChipRegisterGroups { get; set; } = new RegValueGroup[0];

        public CapabilityParamInfo CapabilityParam { get; set; } = new CapabilityParamInfo();

        public DecodeParamCBBInfo DecodeParamCBB { get; set; } = new DecodeParamCBBInfo();

        public DecodeParam DecodeParam { get; set; } = new DecodeParam();

        public CabinetConstructionInfo CabinetConstructionInfo { get; set; } = new CabinetConstructionInfo();
    }
}
