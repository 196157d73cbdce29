namespace SyveTra.GigabitSystem.UI
{
    /// <summary>What a gamma set-up is sent for.</summary>
    public enum SetGammaType
    {
        /// <summary>Point (high-dot) correction: the gamma that keeps the coefficients' effect visible.</summary>
        HighDotCorrection,
    }
}
