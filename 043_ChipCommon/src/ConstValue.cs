/*
 * Holds process-wide shared values: the currently selected chip implementation, and resource and
 * data folder paths that are built once as absolute paths under the application base directory.
 */
using ChipCommon.Interfaces;
using System;
using System.IO;

namespace ChipCommon
{
    public class ConstValue
    {
        /// <summary>
        /// Mutable and shared by all callers; it starts null until some code assigns the selected
        /// chip.
        /// </summary>
        public static IChipCommon NowSelectChipCommon;

        public static string BasePath = AppDomain.CurrentDomain.BaseDirectory;

        public static readonly string ChipDllPath = Path.Combine(BasePath, @"Resource\ChipLib");
        public static readonly string CodeChipDllPath = Path.Combine(BasePath, @"Resource\CodeChipLib");

        public static readonly string ChipCommonData = Path.Combine(BasePath, @"CommonData\");

        public static readonly string BPDataGroupExtendDllPath = Path.Combine(BasePath, @"Resource\BPDataGroupExtend");
        public const string MHzUnit = "MHz";

    }
}
