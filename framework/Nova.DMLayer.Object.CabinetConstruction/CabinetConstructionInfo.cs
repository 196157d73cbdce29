using System.Linq;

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

        /// <summary>The highest frame rate the cabinet runs at (Hz).</summary>
        public float VsFreMax { get; set; } = 60;

        /// <summary>
        /// The largest number of scan points in one scan group over the modules.
        /// </summary>
        public int GetMaxSumOfScanPointInGroup()
        {
            return ModuleInfos.Length == 0 ? 0 : ModuleInfos.Max(m => m.ScanPointInGroup);
        }
    }
}
