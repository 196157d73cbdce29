using System.Collections;
using System.Threading;

namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// Conversions and checksums shared across the program.
    /// </summary>
    public static class CustomTransform
    {
        /// <summary>
        /// Checksum of count bytes from offset: their 16-bit sum plus extenal (the seed). Gives 0
        /// when the range runs past the array.
        /// </summary>
        public static ushort CaculateCRC(byte[] array, int offset, int count, ushort extenal)
        {
            if ((offset + count) > array.Length)
            {
                return 0;
            }
            ushort crc = extenal;
            for (int i = 0; i < count; i++)
            {
                crc += array[offset + i];
            }
            return crc;
        }

        /// <summary>
        /// The text of key in a language table. False (and an empty text) when the table is null
        /// or lacks the key; the caller then uses its own default.
        /// </summary>
        public static bool GetLanguageString(string key, Hashtable langTable, out string text)
        {
            text = string.Empty;
            if (langTable == null || key == null || !langTable.ContainsKey(key))
            {
                return false;
            }
            text = System.Convert.ToString(langTable[key]);
            return true;
        }

        /// <summary>Waits milliseconds, in slices of step milliseconds.</summary>
        public static void Delay(int milliseconds, int step)
        {
            int slice = System.Math.Max(1, step);
            for (int waited = 0; waited < milliseconds; waited += slice)
            {
                Thread.Sleep(System.Math.Min(slice, milliseconds - waited));
            }
        }
    }
}
