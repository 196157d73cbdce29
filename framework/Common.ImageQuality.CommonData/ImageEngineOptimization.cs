namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// The 22bit+ optimisation settings exported with a result: bit width and depth and the
    /// skipped start gray levels.
    /// </summary>
    public class ImageEngineOptimization
    {
        public int SelectBitWide { get; set; }

        public int SelectBitDepth { get; set; }

        public bool IsCheckStartGrayLevel { get; set; }

        public int SelectGrayLevelR { get; set; }

        public int SelectGrayLevelG { get; set; }

        public int SelectGrayLevelB { get; set; }
    }
}
