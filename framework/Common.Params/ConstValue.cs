using System;
using System.IO;

namespace Common.Params
{
    /// <summary>
    /// Values the whole program shares: its folders and the settings loaded at start.
    /// </summary>
    public class ConstValue
    {
        /// <summary>
        /// The program's configuration folder, with a trailing separator: callers append a file name.
        /// </summary>
        public static readonly string CONFIG_FOLDER = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Config\");

        /// <summary>
        /// The settings read from ConstPathValue.APPLICATION_CONFIG_FILE; null until they are loaded.
        /// </summary>
        public static ToolConfig ProgramConfig;
    }
}
