namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// The image-quality switches as last sent to (or read from) the receiving cards: fine-gray
    /// coefficients, 22bit+ (X-bit), 18bit, and the index of the target gamut chosen.
    /// </summary>
    public class ON_OFF_State
    {
        public static ON_OFF_State Instance { get; } = new ON_OFF_State();

        public bool IsGrayCoefficientEN { get; set; }

        public bool IsXbitEN { get; set; }

        public bool Bit18Switch { get; set; }

        public int ColorIndex { get; set; }
    }
}
