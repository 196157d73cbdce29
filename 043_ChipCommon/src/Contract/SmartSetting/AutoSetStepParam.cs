using Nova.DMLayer.Common;
namespace Common.SmartSetting.CommonData
{
    /// <summary>
    /// One step of the smart setting: the module's scan type and chip group found so far.
    /// </summary>
    public class AutoSetStepParam
    {
        public int ScanType { get; set; }

        public byte DriverTypePro { get; set; }

        /// <summary>The driver chip of the step.</summary>
        public ModuleChipType ChipType { get; set; }
    }
}
