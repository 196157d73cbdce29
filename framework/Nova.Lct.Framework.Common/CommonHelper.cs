using System;
using System.IO;

namespace Nova.Lct.Framework.Common
{
    public static class CommonHelper
    {
        /// <summary>The bytes of a file; null when there is no such file.</summary>
        public static byte[] ReadBinFormFile(string filePath)
        {
            return File.Exists(filePath) ? File.ReadAllBytes(filePath) : null;
        }

        /// <summary>The values two bytes each, low byte first.</summary>
        public static byte[] UshortArrayToByteArray(ushort[] values)
        {
            byte[] bytes = new byte[values.Length * 2];
            Buffer.BlockCopy(values, 0, bytes, 0, bytes.Length);
            return bytes;
        }
    }
}
