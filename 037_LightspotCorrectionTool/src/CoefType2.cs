namespace SyveTra.CorrectionProtocol
{
    /// <summary>Which coefficients of a correction database are read.</summary>
    public enum CoefType2
    {
        /// <summary>The LEDs' brightness and chroma coefficients, 9 a LED.</summary>
        TwoLight,
    }
}
