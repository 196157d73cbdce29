using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Nova.SampleFrameWork.Utilities
{
    /// <summary>
    /// Named byte blocks packed into one zip archive (one entry per name) and back.
    /// </summary>
    public static class ZipUtils
    {
        /// <summary>
        /// The blocks as a zip archive, compressed at level (0 stored, 1 to 5 fastest, above
        /// optimal), entry names in encoding (UTF-8 when null). The archive format has no password:
        /// password is not used.
        /// </summary>
        public static byte[] CompressionData(Dictionary<string, byte[]> files, string password = null, int level = 6, Encoding encoding = null)
        {
            var compression = level <= 0 ? CompressionLevel.NoCompression : level <= 5 ? CompressionLevel.Fastest : CompressionLevel.Optimal;
            using (var memory = new MemoryStream())
            {
                using (var zip = new ZipArchive(memory, ZipArchiveMode.Create, true, encoding ?? Encoding.UTF8))
                {
                    foreach (var file in files)
                    {
                        using (Stream entry = zip.CreateEntry(file.Key, compression).Open())
                        {
                            entry.Write(file.Value, 0, file.Value.Length);
                        }
                    }
                }
                return memory.ToArray();
            }
        }

        /// <summary>The blocks of a zip archive by name, in archive order; empty for no data.</summary>
        public static Dictionary<string, byte[]> DecompressionData(byte[] data)
        {
            var files = new Dictionary<string, byte[]>();
            if (data == null || data.Length == 0)
            {
                return files;
            }
            using (var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    using (Stream stream = entry.Open())
                    using (var memory = new MemoryStream())
                    {
                        stream.CopyTo(memory);
                        files[entry.FullName] = memory.ToArray();
                    }
                }
            }
            return files;
        }
    }
}
