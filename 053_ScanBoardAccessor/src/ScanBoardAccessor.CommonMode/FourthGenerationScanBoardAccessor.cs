using System;

namespace ScanBoardAccessor.CommonMode
{
    /// <summary>
    /// The cbb chip RAM tables of the fourth-generation cards, from the chip script's hex text.
    /// </summary>
    public static class FourthGenerationScanBoardAccessor
    {
        /// <summary>The RAM table in length bytes: the hex text's bytes, zeros after (all zeros without text).</summary>
        public static byte[] GetBytesFromStringLenCbb(object hexText, int length)
        {
            byte[] table = new byte[length];
            string text = hexText?.ToString() ?? string.Empty;
            for (int i = 0; i < text.Length / 2 && i < length; i++)
            {
                table[i] = Convert.ToByte(text.Substring(2 * i, 2), 16);
            }
            return table;
        }

        /// <summary>The decode RAM table in length bytes (the decode chip fills it in later).</summary>
        public static byte[] GetBytesFromStringDecodeCbb(object hexText, int length)
        {
            return GetBytesFromStringLenCbb(hexText, length);
        }
    }
}
