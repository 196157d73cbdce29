using System;
using System.IO;

namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// Folders of the program that its pages share.
    /// </summary>
    public static class ConstValue
    {
        /// <summary>The folder for temporary files, with a trailing separator: callers append a file name.</summary>
        public static readonly string TEMP_FOLDER = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Temp\");
    }
}
