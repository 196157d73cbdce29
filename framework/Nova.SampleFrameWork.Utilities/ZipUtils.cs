using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Nova.SampleFrameWork.Utilities
{
    /// <summary>
    /// Named byte blocks packed into one zip archive (one entry per name) and back.
    /// </summary>
    public static class ZipUtils
    {
        /// <summary>The blocks as a zip archive. The archive format has no password: password is not used.</summary>
        public static byte[] CompressionData(Dictionary<string, byte[]> files, string password = null)
        {
            using (var memory = new MemoryStream())
            {
                using (var zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
                {
                    foreach (var file in files)
                    {
                        using (Stream entry = zip.CreateEntry(file.Key).Open())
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
