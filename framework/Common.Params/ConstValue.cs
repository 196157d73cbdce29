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

        /// <summary>The interface language in use (a tag such as "en" or "zh-CN").</summary>
        public static string CurLang;

        /// <summary>
        /// The most characters a number field takes: the default range (-99999 to 999999) with
        /// its eight decimals, e.g. "999999.12345678".
        /// </summary>
        public const int MaxLengthControls = 15;


        /// <summary>The program's running state, shared by its parts.</summary>
        public static ConstValue Instance { get; } = new ConstValue();

        /// <summary>Whether the cabinet in use is irregular (its table goes in the new format).</summary>
        public bool IsIrRegularCabinet { get; set; }

        /// <summary>
        /// The frame-rate tables of the card's versions: bytes per frame rate and frame rates per
        /// table (the refresh-rate block holds 128 rates of 16 bytes).
        /// </summary>
        public int OneFrequencyDataLenghtOfV2 { get; set; } = 16;

        public int MaxFrequencyCountOfV2 { get; set; } = 128;

        public int OneFrequencyDataLenghtOfV2_1 { get; set; } = 16;

        public int MaxFrequencyCountOfV2_1 { get; set; } = 128;

        public int OneFrequencyDataLenghtOfV3 { get; set; } = 16;

        public int MaxFrequencyCountOfV3 { get; set; } = 128;

        public int OneFrequencyDataLenghtOfV3_1 { get; set; } = 16;

        public int MaxFrequencyCountOfV3_1 { get; set; } = 128;

        /// <summary>
        /// Raised when the interface language has been switched, so that lists built in code
        /// take the new texts.
        /// </summary>
        public static Action SwitchLanguage;

        /// <summary>
        /// The program's main window (owner of its wait windows); null until it is shown. Typed
        /// object so that this class loads where WPF does not (Mono).
        /// </summary>
        public static object MainView;

        /// <summary>
        /// Raised when a chip mode is renamed: the old name, the new name.
        /// </summary>
        public static Action<string, string> MutiModeRenameEvent;

        /// <summary>
        /// Whether the program runs as the cabinet tool (several modes and frame rates in the
        /// image-quality panel) rather than the stand-alone image-quality tool.
        /// </summary>
        public bool IsCabinetTool { get; set; }

        /// <summary>
        /// True while no image-quality collection runs (pause and resume act only during one).
        /// </summary>
        public bool ImageQualityIsStart { get; set; } = true;

        /// <summary>
        /// Whether a frame rate is ticked in the image-quality panel.
        /// </summary>
        public bool IsEnableQualityEnable { get; set; }

        /// <summary>
        /// Whether the correction is switched on whatever the card's correction type.
        /// </summary>
        public bool IsForceAdjust { get; set; }

        /// <summary>
        /// The addresses of the fine-gray coefficients and magnitudes on cards with a CBB
        /// (ConstFunctionList.IsSupportScanCbb).
        /// </summary>
        public uint GrayCoefficientCBBAddr { get; set; } = 0x37000800;

        public uint GrayMagnitudeCBBAddr { get; set; } = 0x37000201;

        /// <summary>
        /// The 32-bit word that holds GrayMagnitudeCBBAddr: a block sent there carries a byte before
        /// the magnitudes.
        /// </summary>
        public uint GrayMagnitudeCBBAddrAlign => GrayMagnitudeCBBAddr & ~3u;

        /// <summary>
        /// Whether a value is being typed on a chip page: the chips copy a preset's values to the
        /// other presets only when it is not.
        /// </summary>
        public bool IsEditing { get; set; }

        /// <summary>The name of the device worked on, shown in the window's title.</summary>
        public string ControlName { get; set; }

        /// <summary>The frame rate the screen runs at, in Hz.</summary>
        public double CurrentFrame { get; set; }
    }
}
