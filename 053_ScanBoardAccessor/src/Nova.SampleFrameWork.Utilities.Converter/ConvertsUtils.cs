namespace Nova.SampleFrameWork.Utilities.Converter
{
    /// <summary>
    /// Conversions of module settings into the bytes the receiving card keeps.
    /// </summary>
    public static class ConvertsUtils
    {
        /// <summary>
        /// The colour order of a virtual-pixel module as one byte: two bits per colour, in the
        /// order given (R 0, G 1, B 2, V 3; the first colour in the low bits). Without an order the
        /// byte holds the virtual colour's index.
        /// </summary>
        public static byte ConvertRGBV(int virtualMode, int indexVirtualColor, string rgbv)
        {
            if (string.IsNullOrEmpty(rgbv))
            {
                return (byte)indexVirtualColor;
            }
            int value = 0;
            for (int i = 0; i < rgbv.Length && i < 4; i++)
            {
                value |= "RGBV".IndexOf(char.ToUpperInvariant(rgbv[i])) << (2 * i);
            }
            return (byte)value;
        }
    }
}
