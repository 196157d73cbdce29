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
    }
}
