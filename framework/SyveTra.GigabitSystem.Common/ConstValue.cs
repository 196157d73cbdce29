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

        /// <summary>The program's configuration folder (Common.Params.ConstValue.CONFIG_FOLDER).</summary>
        public static readonly string CONFIG_FOLDER = global::Common.Params.ConstValue.CONFIG_FOLDER;
    }
}
