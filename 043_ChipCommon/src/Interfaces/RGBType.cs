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

        // C (common) writes a bit the colour channels share, such as CFD325E's open-circuit
        // protection or ICND1069's test-gain switch: R, G and B (V keeps its own values).
        C = RGB,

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

        // Dea (ICND1069_ND) is the V channel: the cascade gains, the gain sync switches and the
        // line settings the chip keeps beside its colour channels, read back from V.
        Dea = V,

        // Allchannel (ICND2069S's bad-point registers) writes the colour channels R, G and B.
        Allchannel = RGB,

        // WholeRegister (ICND2055_ND: a register common to the chip, such as the scan count and the
        // failed-LED switch) writes every channel.
        WholeRegister = All,

        // Chip (ICND2153S_ND: a field common to the chip's colours, such as the scan count, the test
        // gain and the failed-LED switch) writes the colour channels R, G and B; V keeps the
        // correction gains and sync flags.
        Chip = RGB,

        // Other (ICND2165_ND: a field common to the chip, such as the scan count, the test gain,
        // the display mode and the failed-LED switch) writes the colour channels R, G and B; V
        // keeps the correction gains and sync flags.
        Other = RGB,

        // The names C8485 writes: END (past the last channel) for a register common to the
        // channels, which every channel takes, and TableRegisters for the colour channels of its
        // register table.
        END = All,
        TableRegisters = RGB,

        // The names ICND2153U writes: outs the chip's fields in the colour channels R, G and B (P,
        // M, GCLKs a part, refresh count); OUT000 and W the V channel, where it keeps the preset's
        // own choices (refresh split, custom PLL, DCLK edge), correction gains and sync flags.
        outs = RGB,
        OUT000 = V,
        W = V,

        // Index (ICND3065_ND) is the V channel: the gain sync flags, the correction gains and the
        // chip settings its panel keeps beside the colour channels, read back from V.
        Index = V,

        // GCLK_CLK_INPUT (MBI5251_ND: a field common to the chip's colours, such as the scan count,
        // the refresh split, the gray mode and the failed-LED switch) writes the colour channels R, G
        // and B, where it is read back from R; V keeps the current gains.
        GCLK_CLK_INPUT = RGB,

        // The names ICND3069_ND writes: Whole a register common to the chip (test gain switch,
        // refresh mode) on every channel; Others a setting common to the colours (Iref, bad-point
        // and hot-swap switches, stripe improvement) on R, G and B; SynEnable the gain sync
        // switch its panel keeps in the V channel, read back from V.
        Whole = All,
        Others = RGB,
        SynEnable = V,

        // X (ICND3150S: a field common to the chip, such as the failed-LED switch, the reference
        // current and the low-power mode) writes the colour channels R, G and B, read back from R;
        // Err is the V channel, where it keeps the low-power gains and their reference current.
        X = RGB,
        Err = V,

        // The names SM16330 writes: CommonStartSwipPoint a field common to the colours (in RGB
        // mode a colour's own register) in R, G and B; Site the V channel, where it keeps the
        // colour-order row, the RGB-mode flag and the bad-point level, read back from V.
        CommonStartSwipPoint = RGB,
        Site = V,

        // The names SM16519S writes: RedChannel, GreenChannel, BlueChannel and VChannel one
        // channel, RGBChannel the colour channels R, G and B; CurrentGain the V channel, where it
        // keeps the gain sync flags and the bad-point gains, read back from V.
        RedChannel = R,
        GreenChannel = G,
        BlueChannel = B,
        VChannel = V,
        RGBChannel = RGB,
        CurrentGain = V,

        // The names MBI5264_ND writes: RedReg, GreenReg and BlueReg one colour channel each, Red_Vreg
        // the V channel, where its pages keep their own choices (DCLK unit and duty, gain sync,
        // custom PLL); AllReg, Mbi5041 and Green_Vreg a field common to the chip's colours (scan
        // count, gray depth, PLL, cabinet reset, failed-LED switch), read back from R: R, G and B.
        RedReg = R,
        GreenReg = G,
        BlueReg = B,
        Red_Vreg = V,
        AllReg = RGB,
        Mbi5041 = RGB,
        Green_Vreg = RGB,

        // AllSame (MBI5253NewB_ND's timing page) writes a register common to the chip (gray depth,
        // refresh and GCLK multipliers, coupling level) on every channel, as its register panel
        // writes the same bits with All.
        AllSame = All,

        // The names SM16380SH_ND writes: ShortEffect a switch common to the chip's colours
        // (open-circuit protection, standby, dynamic save), read back from R: R, G and B;
        // VBit the V channel; VRedGreenBlue (its bad-point and power-on rows) the colour channels.
        ShortEffect = RGB,
        VBit = V,
        VRedGreenBlue = RGB,

        // The names ICND1069L writes: StarStart and Config a field common to the chip's colours
        // (scan count, low-gray balance, open-circuit protection, the coupling presets), read back
        // from R: R, G and B; Advance the V channel (as VR above), where it keeps the bad-point
        // current gains and the timing page's refresh count, read back from V.
        StarStart = RGB,
        Config = RGB,
        Advance = V,
    }
}
