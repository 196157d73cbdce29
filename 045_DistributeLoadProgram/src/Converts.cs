using System;

namespace Nova
{
    public static class Converts
    {
        /// <summary>The bytes as hex digits, two a byte in order: {0x01, 0xAB} gives "01AB".</summary>
        public static string ByteArrayToHexString(byte[] data)
        {
            return BitConverter.ToString(data).Replace("-", "");
        }
    }
}
