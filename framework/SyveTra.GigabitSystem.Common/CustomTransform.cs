using System;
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
        /// The text of key (looked up in lower case) in a language table that
        /// MultiLanguageUtils.ReadLanguageResource filled; false when there is no table or no such key.
        /// </summary>
        public static bool GetLanguageString(string key, Hashtable langTable, out string text)
        {
            object value = langTable == null ? null : langTable[key.ToLower()];
            text = value as string ?? "";
            return value != null;
        }

        /// <summary>
        /// Output ports of a sending-card model. The tree holds no model table, so every model
        /// counts as having 16 ports (as the link-service stand-in's sending card has).
        /// </summary>
        public static int GetPortNumber(int moduleId)
        {
            return 16;
        }

        /// <summary>True for the TU models (their names begin with TU).</summary>
        public static bool IsTUDevice(NSCardType cardType)
        {
            return cardType.ToString().StartsWith("TU", StringComparison.Ordinal);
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
