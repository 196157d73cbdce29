using Nova.DMLayer.Common;

namespace Nova.DMLayer.Object.CabinetConstruction
{
    /// <summary>
    /// One module (LED board) of a cabinet.
    /// </summary>
    public class ModuleInfo
    {
        public ModuleScreenDriverType ScreenDriverType { get; set; }

        public int DriverChipType { get; set; }

        /// <summary>
        /// The number of colours driven in series by one chip.
        /// </summary>
        public int SerialColorNum { get; set; } = 1;

        public int TotalPointInTable { get; set; }

        /// <summary>
        /// The number of scan points in one scan group.
        /// </summary>
        public int ScanPointInGroup { get; set; }

        /// <summary>The scan count (rows driven in turn by one output).</summary>
        public ModuleScanType ScanType { get; set; }

        /// <summary>The driver chip's group (variant) number, as the module board reports it.</summary>
        public byte DriverTypePro { get; set; }
    }
}
