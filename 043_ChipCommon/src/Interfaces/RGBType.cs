namespace ChipCommon.Interfaces
{
    /// <summary>
    /// 参数标志类型
    /// </summary>
    public enum RGBType
    {
        /// <summary>
        /// R
        /// </summary>
        R = 0x0,

        /// <summary>
        /// G
        /// </summary>
        G = 0x1,

        /// <summary>
        /// B
        /// </summary>
        B = 0x2,

        /// <summary>
        /// V
        /// </summary>
        V = 0x3,

        /// <summary>
        /// 所有
        /// </summary>
        All = 0x4,

        /// <summary>
        /// 无
        /// </summary>
        None = 0x5,

        /// <summary>
        /// Takes the next value after None, so it equals 6 and is distinct from All.
        /// </summary>
        RGB,

        // The names the chip plug-ins write for the same channels: COM, GLOBAL (a register common
        // to the channels) and ALL write every channel; K is the virtual-red (V) channel.
        RED = R,
        Red = R,
        GREEN = G,
        Green = G,
        BLUE = B,
        Blue = B,
        VRED = V,
        VRed = V,
        K = V,
        ALL = All,
        COM = All,
        GLOBAL = All,

        // Registers common to the channels (scan and supply settings) and the four channels named
        // in full write every channel; ALL_Red and GammaBaseValue write the colour channels R, G
        // and B.
        Scanning = All,
        Vdd = All,
        ALL_RGBVRed = All,
        ALL_Red = RGB,
        GammaBaseValue = RGB,

        // The names the chip plug-ins write for the same channels: ColorAllSync and RB write every
        // channel; Single_B is the single flag bit kept in the V channel (read back from V).
        ColorAllSync = All,
        RB = All,
        Single_B = V,

        // The names the chip plug-ins write for the same channels: one channel only (ROnly ...),
        // the colour channels (RAndGAndB; RGBrightDot, the bad-point registers' colour channels)
        // and every channel (RAndGAndBAndV).
        ROnly = R,
        GOnly = G,
        BOnly = B,
        VOnly = V,
        RAndGAndB = RGB,
        RGBrightDot = RGB,
        RAndGAndBAndV = All,

        // A is the fourth channel after R, G and B (RGBA): the V channel.
        A = V,

        // Device writes a register common to the chip (scan, refresh count) on every channel; S is
        // the second (V) channel, the cascade gain and coupling settings.
        Device = All,
        S = V,

        // The names FM6565E_ND writes: Str (a field common to the colours: R, G and B change
        // together) and GB the colour channels; RG the V channel, where it keeps the preset's
        // own choices (refresh split, custom rate, custom PLL), read back from V.
        Str = RGB,
        GB = RGB,
        RG = V,

        // AllGroup (DP3368_CBB's bad-point registers) writes the colour channels R, G and B.
        AllGroup = RGB,

        // The names CFD455C_ND writes: RGBW and D (a register common to the channels: scan, refresh
        // split, gray depth) write every channel; VR and GreenEven (the fourth word: duties, low-gray
        // optimisation) are the V channel.
        RGBW = All,
        D = All,
        VR = V,
        GreenEven = V,
    }
}
