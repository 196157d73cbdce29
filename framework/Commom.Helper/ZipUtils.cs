using System.Collections.Generic;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;

namespace Commom.Helper
{
    /// <summary>
    /// Zip archives made in memory from entry names and contents.
    /// </summary>
    public static class ZipUtils
    {
        /// <summary>
        /// A zip of the entries (names may hold folders, "a\b.txt"), encrypted when a password is
        /// given, at the compression level (0 to 9, 0 = stored).
        /// </summary>
        public static byte[] CompressionData(Dictionary<string, byte[]> files, string password = null, int level = 6, Encoding encoding = null)
        {
            using (var memory = new MemoryStream())
            {
                using (var zip = new ZipOutputStream(memory) { IsStreamOwner = false })
                {
                    zip.SetLevel(level);
                    if (!string.IsNullOrEmpty(password))
                        zip.Password = password;
                    foreach (var file in files)
                    {
                        var entry = new ZipEntry(ZipEntry.CleanName(file.Key.Replace('\\', '/')));
                        entry.IsUnicodeText = encoding == null || encoding.CodePage == Encoding.UTF8.CodePage;
                        zip.PutNextEntry(entry);
                        zip.Write(file.Value, 0, file.Value.Length);
                        zip.CloseEntry();
                    }
                }
                return memory.ToArray();
            }
        }
    }
}
