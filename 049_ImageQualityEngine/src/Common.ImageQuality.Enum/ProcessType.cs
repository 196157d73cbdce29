namespace Common.ImageQuality.Enum
{
    /// <summary>
    /// How a collector is run. The dispatcher runs the Collect ones itself, in Index order (each
    /// collector names its kind its own way); the colour temperature collector runs as the gray
    /// collector's follow-on and the white overwrite as the colour temperature's.
    /// </summary>
    public enum ProcessType
    {
        Collect = 0,
        Post = Collect,
        MacroDisplay_Manufacturing = Collect,
        ColorGamut = Collect,
        BrightnessCompensate = Collect,

        /// <summary>Run by the gray collector it is handed to (colour temperature).</summary>
        AUTOMATIC = 1,

        /// <summary>Run by the colour temperature collector it is handed to (white overwrite).</summary>
        Commonality = 2,
    }
}
