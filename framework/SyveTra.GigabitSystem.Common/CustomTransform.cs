using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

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

        /// <summary>
        /// Waits milliseconds, handling the window messages every interval milliseconds so the
        /// windows stay alive meanwhile.
        /// </summary>
        public static void Delay(int milliseconds, int interval)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(interval);
            }
        }

        /// <summary>The text of key in a language table (as GetLanguageString finds it), or defaultText when there is none.</summary>
        public static string GetLanguageStringDefault(string key, Hashtable langTable, string defaultText)
        {
            string text;
            return GetLanguageString(key, langTable, out text) && text.Length > 0 ? text : defaultText;
        }
    }
}
