using System.Collections.Generic;
using System.IO;

namespace Nova.SampleFrameWork.Utilities.Helper
{
    /// <summary>
    /// File listing helpers.
    /// </summary>
    public static class FileHelper
    {
        /// <summary>
        /// The full paths of all files under a folder and its subfolders, in name order; none when
        /// the folder does not exist.
        /// </summary>
        public static List<string> GetAllFilePath(string folder)
        {
            var files = new List<string>();
            if (Directory.Exists(folder))
            {
                files.AddRange(Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
                files.Sort(System.StringComparer.Ordinal);
            }
            return files;
        }
    }
}
