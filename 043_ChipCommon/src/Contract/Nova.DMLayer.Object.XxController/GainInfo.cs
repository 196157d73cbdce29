namespace Nova.DMLayer.Object.XxController
{
    /// <summary>
    /// The current gains of a chip's red, green and blue channels, and whether they are adjusted
    /// together.
    /// </summary>
    public class GainInfo
    {
        public bool IsSynAdjust { get; set; }

        public double RGain { get; set; }

        public double GGain { get; set; }

        public double BGain { get; set; }

        public double MinGain { get; set; }

        public double MaxGain { get; set; }
    }
}
