using System.Linq;
using Nova.DMLayer.Object.CabinetPropertySet;

namespace Nova.DMLayer.Object.CabinetConstruction
{
    /// <summary>
    /// The cabinet a receiving card drives: its modules.
    /// </summary>
    public class CabinetConstructionInfo
    {
        public ModuleInfo[] ModuleInfos { get; set; } = new ModuleInfo[0];

        /// <summary>
        /// The modules' scan count (rows driven in turn by one output).
        /// </summary>
        public int ModuleScanType { get; set; }

        /// <summary>
        /// The largest number of scan points in one scan group over the modules.
        /// </summary>
        public int GetMaxSumOfScanPointInGroup()
        {
            return ModuleInfos.Length == 0 ? 0 : ModuleInfos.Max(m => m.ScanPointInGroup);
        }


        /// <summary>The cabinet's size in pixels.</summary>
        public int Width { get; set; }

        public int Height { get; set; }

        public PropertySet PropertySet { get; set; } = new PropertySet();

        public FilePropertySet FilePropertySet { get; set; } = new FilePropertySet();

        /// <summary>The modules' driver chip (ModuleChipType code), chip group and decode chip.</summary>
        public int ModuleDriverChipType { get; set; }

        public byte ModuleDriverTypePro { get; set; }

        public int ModuleDecodeChipType { get; set; }

        /// <summary>The modules' chaining (ModuleScreenDriverType).</summary>
        public int ModuleScreenDriverType { get; set; }

        /// <summary>The cabinet's data groups: as wired, as driven, and as the card counts them.</summary>
        public int PhysicalDataGroupCount { get; set; }

        public int RealDataGroupCount { get; set; }

        public int LogicalDataGroupCount { get; set; }

        /// <summary>Whether the cabinet carries more than the card's normal load (an irregular cut).</summary>
        public bool IsLargePayLoad { get; set; }

        /// <summary>The highest frame rate the cabinet runs at (Hz).</summary>
        public float VsFreMax { get; set; } = 60;

        /// <summary>
        /// Takes the cabinet's module-wide settings from its first module: driver chip, decode chip,
        /// chaining and scan count.
        /// </summary>
        public void SynModuleInfoToCabinetInfo()
        {
            ModuleInfo first = ModuleInfos.FirstOrDefault();
            if (first == null)
            {
                return;
            }
            ModuleDriverChipType = first.DriverChipType;
            ModuleDecodeChipType = (int)first.DecodeChipType;
            ModuleScreenDriverType = (int)first.ScreenDriverType;
            ModuleScanType = (int)first.ScanType;
        }
    }
}
