/*
 * Converts between hex text and byte arrays for the loaders and PackageInfo.
 */
using System;
using System.Linq;
using System.Text;

namespace AnalysisThirdGeneration
{
    class PubMethod
    {
        public static byte[] StringHexToByte(string src) 
        {
            // An odd-length string gets a trailing 0, so "abc" decodes as 0xAB, 0xC0. Empty input
            // returns null, and any non-hex pair makes Convert.ToByte throw FormatException.
            if (src.Length % 2 != 0)
            {
                src += "0";
            }

            if (src.Length > 0)
            {
                src = src.Replace(" ", "");
                byte[] tempdata = new byte[src.Length / 2];
                for (int i = 0; i < src.Length; i += 2)
                    tempdata[i / 2] = Convert.ToByte(src.Substring(i, 2), 16);
                return tempdata;
            }

            return null;
        }

        /// <summary>
        /// Output is uppercase with two digits per byte and no separators; null or empty input
        /// gives an empty string.
        /// </summary>
        public static string ByteToStringHex(byte[] src) 
        {
            if (src != null && src.Length > 0)
            {
                StringBuilder stringHexBuild = new StringBuilder();
                foreach (byte one in src)
                {
                    stringHexBuild.Append(one.ToString("X2"));
                }

                return stringHexBuild.ToString();
            }

            return string.Empty;
        }
    }
}
