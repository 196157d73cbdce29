using Nova.DMLayer.Object;

namespace Nova.DMLayer.Object.CorrectParameter
{
    /// <summary>
    /// A cabinet's correction switches (brightness, chroma, gray, low-gray, edge, white) and its
    /// correction thresholds.
    /// </summary>
    public class CorrectParameter
    {
        public bool BrightnessEn { get; set; }

        public bool ChromaCorrectEn { get; set; }

        public bool GrayCorrectEn { get; set; }

        public bool LowGrayCorrectEn { get; set; }

        public bool EdgeCorrectionSwitch { get; set; }

        public bool AutoCorrectionWEn { get; set; }

        public CabinetCorrectionThreshold CorrectionThreshold { get; set; } = new CabinetCorrectionThreshold();
    }
}
