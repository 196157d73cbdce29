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

        /// <summary>
        /// The most characters a number field takes: the default range (-99999 to 999999) with
        /// its eight decimals, e.g. "999999.12345678".
        /// </summary>
        public const int MaxLengthControls = 15;

        /// <summary>
        /// Raised when the interface language has been switched, so that lists built in code
        /// take the new texts.
        /// </summary>
        public static Action SwitchLanguage;
    }
}
