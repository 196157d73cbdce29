namespace ChipCommon.Model
{
    /// <summary>
    /// ParaConfig
    /// </summary>
    public class ParaConfig
    {
        /// <summary>
        /// dclkUnitCycleMin
        /// </summary>
        public int DclkUnitCycleMin { get; set; }
        /// <summary>
        /// dclkUnitCycleMax
        /// </summary>
        public int DclkUnitCycleMax { get; set; }
        /// <summary>
        /// vsFreq
        /// </summary>
        public float VsFreq { get; set; }
        /// <summary>
        /// targetGclk
        /// </summary>
        public float TargetGclk { get; set; }
        /// <summary>
        /// brightEffictSyncEn
        /// </summary>
        public bool BrightEffictSyncEn { get; set; }
        /// <summary>
        /// brightEffMin
        /// </summary>
        public float BrightEffMin { get; set; }
        /// <summary>
        /// brightEfficiency
        /// </summary>
        public float BrightEfficiency { get; set; }
    }
}
