using System.IO;
using System.Text;

namespace Commom.Helper
{
    /// <summary>
    /// Writing the program's files: folders are made as needed and a file is replaced whole.
    /// </summary>
    public static class FileHelper
    {
        public static void CreateDirectory(string folder)
        {
            Directory.CreateDirectory(folder);
        }

        public static void WriteFile(string path, string text)
        {
            CreateParent(path);
            // Null text writes an empty file rather than throwing.
            File.WriteAllText(path, text ?? string.Empty, Encoding.UTF8);
        }

        public static void WriteFileFromBytes(string path, byte[] data)
        {
            CreateParent(path);
            File.WriteAllBytes(path, data ?? new byte[0]);
        }

        private static void CreateParent(string path)
        {
            // The full path lets a bare file name yield the working folder. A root path yields
            // null, which the check below skips.
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
        }
    }
}
