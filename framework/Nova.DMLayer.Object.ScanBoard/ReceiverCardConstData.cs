using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ModuleFlash;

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


        /// <summary>The chip's register groups of the power-on, bad-point and point-detect states (cbb chips).</summary>
        public RegValueGroup[] ChipRegisterLatPower { get; set; } = new RegValueGroup[0];

        public RegValueGroup[] ChipRegisterBadPoint { get; set; } = new RegValueGroup[0];

        public RegValueGroup[] ChipRegisterPointDetect { get; set; } = new RegValueGroup[0];

        /// <summary>The cbb latch RAM tables (128 bytes each; all zero: the chip script's defaults).</summary>
        public byte[] LatRamPowerOn { get; set; } = new byte[128];

        public byte[] LatRamDisplay { get; set; } = new byte[128];

        public byte[] LatRamBadPoint { get; set; } = new byte[128];

        public byte[] LatRamPointDetect { get; set; } = new byte[128];

        public ModuleFlashInfo ModuleFlashInfo { get; set; }

        /// <summary>The LED current (ICVLED) values of the chip, 32 bits each.</summary>
        public uint[] ICVLED { get; set; } = new uint[0];
    }
}
