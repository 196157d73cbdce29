namespace Nova.DMLayer.Object
{
    /// <summary>
    /// The correction thresholds: the trigger levels of red, green and blue, the transition ranges and
    /// the total gray-scale coefficients.
    /// </summary>
    public class CabinetCorrectionThreshold
    {
        public bool Enable { get; set; }

        public ushort R { get; set; }

        public ushort G { get; set; }

        public ushort B { get; set; }

        public ushort TransitionR { get; set; }

        public ushort TransitionG { get; set; }

        public ushort TransitionB { get; set; }

        public ushort TransitionV { get; set; }

        public ushort TotalGrayScaleCofeR { get; set; }

        public ushort TotalGrayScaleCofeG { get; set; }

        public ushort TotalGrayScaleCofeB { get; set; }

        public ushort TotalGrayScaleCofeV { get; set; }
    }
}
