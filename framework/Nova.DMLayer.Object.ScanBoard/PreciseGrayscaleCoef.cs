namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// The precise gray-scale coefficients of one frame rate, as the card keeps them: red, green and
    /// blue coefficient tables, the magnitudes and the colour-gamut data.
    /// </summary>
    public class PreciseGrayscaleCoef
    {
        public string FrequencyName { get; set; }

        public byte[] RCoefData { get; set; }

        public byte[] GCoefData { get; set; }

        public byte[] BCoefData { get; set; }

        public byte[] Magnitude { get; set; }

        public byte[] ColorGamutData { get; set; }
    }
}
