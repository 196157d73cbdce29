namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// A chip mode's image-quality settings: gray coefficient and number, airspace check, phase jitter.
    /// </summary>
    public class ModelCommonParam
    {
        /// <summary>The low-gray setting key (ImageEngineConverter turns it into its value).</summary>
        public byte GrayCoefficient { get; set; }

        /// <summary>The gamma compensation.</summary>
        public byte GrayNumber { get; set; }

        public bool IsCheckAirspace { get; set; }

        public bool PhaseJitter { get; set; }
    }
}
