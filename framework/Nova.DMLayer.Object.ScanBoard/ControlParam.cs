using Nova.DMLayer.Object.ScanBoard.Mode;

namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// A receiving card's control settings: the module safety thresholds.
    /// </summary>
    public class ControlParam
    {
        public ModuleThreshodeParam ModuleThreshodeConfig { get; set; }

        /// <summary>Whether the card waits the shorter synchronisation time at a field's start.</summary>
        public bool ShortenSynchronizationTime { get; set; }
    }
}
