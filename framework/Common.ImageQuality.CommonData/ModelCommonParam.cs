namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// A chip mode's image-quality settings: gray coefficient (low-gray key) and number, airspace check,
    /// phase jitter.
    /// </summary>
    public class ModelCommonParam
    {
        public int GrayCoefficient { get; set; }

        public int GrayNumber { get; set; }

        public bool IsCheckAirspace { get; set; }

        public bool PhaseJitter { get; set; }
    }
}
