namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// The image-quality panel's settings saved with a chip mode's results.
    /// </summary>
    public class ImageQualityConfig
    {
        public bool IsO22bit { get; set; }

        public bool Is18Bit { get; set; }

        public bool IsOGrayscale { get; set; }

        public bool IsCheckStartGrayLevel { get; set; }

        public bool IsColorTemperatureSpeedUp { get; set; }

        public int SelectBitDepth { get; set; }

        public int SelectBitWide { get; set; }

        public int SelectGrayLevelR { get; set; }

        public int SelectGrayLevelG { get; set; }

        public int SelectGrayLevelB { get; set; }
    }
}
