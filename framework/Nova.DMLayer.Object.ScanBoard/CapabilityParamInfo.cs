using Nova.DMLayer.Object.CapabilityParam;

namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// The timing a chip plug-in computes for a receiving card: clocks, refresh counts, gray depth.
    /// </summary>
    public class CapabilityParamInfo
    {
        public uint DclkUnitCycle { get; set; }

        public uint MaxGamma { get; set; }

        public uint GrayDepth { get; set; }

        /// <summary>
        /// Whether the high data bits are the valid ones.
        /// </summary>
        public bool IsHighValid { get; set; }

        public GrayModeType GrayModeType { get; set; }
    }
}
