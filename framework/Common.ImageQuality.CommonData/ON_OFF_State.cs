namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// The image-quality switches as last sent to the receiving cards.
    /// </summary>
    public class ON_OFF_State
    {
 
        public static ON_OFF_State Instance { get; } = new ON_OFF_State();

        public bool Bit18Switch { get; set; }

        public bool IsXbitEN { get; set; }

        public bool IsGrayCoefficientEN { get; set; }
    }
}
