namespace Common.Params
{
    /// <summary>
    /// The program's shared constants.
    /// </summary>
    public static class ConstValue
    {
        /// <summary>
        /// The most characters a number field takes: the default range (-99999 to 999999) with
        /// its eight decimals, e.g. "999999.12345678".
        /// </summary>
        public const int MaxLengthControls = 15;
    }
}
