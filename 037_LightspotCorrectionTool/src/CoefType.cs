namespace SyveTra.GigabitSystem.Common
{
    /// <summary>Kinds and formats of correction coefficients.</summary>
    public enum CoefType
    {
        /// <summary>Brightness and chroma coefficients of the green-light circuit (9 a LED).</summary>
        GreenLightCircuit,
        /// <summary>12-bit coefficients, fourth-generation format.</summary>
        _12bitsv4,
        /// <summary>The coefficients the scan boards show with.</summary>
        DisplayCoef,
    }
}
