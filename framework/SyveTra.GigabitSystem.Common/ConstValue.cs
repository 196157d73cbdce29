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

        /// <summary>Gamma tables read from or written to a scan board (red, green, blue and the extended ones).</summary>
        public static readonly string TEMP_GAMMA_FILE = TEMP_FOLDER + "TempGamma.tmp";

        public static readonly string TEMP_GREEN_GAMMA_FILE = TEMP_FOLDER + "TempGreenGamma.tmp";

        public static readonly string TEMP_BLUE_GAMMA_FILE = TEMP_FOLDER + "TempBlueGamma.tmp";

        public static readonly string TEMP_EXTEND_GAMMA_FILE = TEMP_FOLDER + "TempExtendGamma.tmp";

        public static readonly string TEMP_EXTEND_GREEN_GAMMA_FILE = TEMP_FOLDER + "TempExtendGreenGamma.tmp";

        public static readonly string TEMP_EXTEND_BLUE_GAMMA_FILE = TEMP_FOLDER + "TempExtendBlueGamma.tmp";

        /// <summary>The program's configuration folder (Common.Params.ConstValue.CONFIG_FOLDER).</summary>
        public static readonly string CONFIG_FOLDER = global::Common.Params.ConstValue.CONFIG_FOLDER;
    }
}
