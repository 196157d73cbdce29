namespace ChipCommon.Enums
{
    using System.ComponentModel;

    /// <summary>
    /// 参数集Enum
    /// </summary>
    public enum FreqyencyGroupEnum
    {
        #region 全局参数

        /// <summary>
        /// 全局参数
        /// </summary>
        [Description("全局参数")]
        Global,
        #endregion

        #region 行译码

        /// <summary>
        /// 行译码
        /// </summary>
        [Description("行译码")]
        RowDecoding,
        #endregion

        #region 性能

        /// <summary>
        /// 性能
        /// </summary>
        [Description("性能参数")]
        PerformanceParam,
        #endregion

        #region 译码性能

        /// <summary>
        /// 译码性能
        /// </summary>
        [Description("译码参数")]
        DecodePerformanceParam,
        #endregion

        /// <summary>
        /// The third group of the frequency page (DCLK clock and PLL).
        /// </summary>
        Grop3,

        /// <summary>
        /// The bottom group of the frequency page (DCLK duty and the PLL dividers).
        /// </summary>
        Bottom,

        /// <summary>
        /// The name a chip plug-in gives the performance group (gray depth, DCLK, brightness).
        /// </summary>
        FrequencyGroup_RGB = PerformanceParam,

        /// <summary>
        /// The name a chip plug-in gives the performance group (gray depth, refresh split, PLL, brightness, blanking).
        /// </summary>
        Advance = PerformanceParam,

        /// <summary>
        /// The name a chip plug-in gives the third group.
        /// </summary>
        Group3 = Grop3,

        /// <summary>
        /// The name a chip plug-in gives the bottom group (DCLK duty and the PLL dividers).
        /// </summary>
        PllGroup = Bottom,

        /// <summary>
        /// The name a chip plug-in gives the driver-chip group (DCLK, refresh split, PLL, brightness).
        /// </summary>
        Driver = PerformanceParam,

        /// <summary>
        /// The name a chip plug-in gives the performance group (DCLK, brightness, multiplier and mixing).
        /// </summary>
        AdvancedParameters = PerformanceParam,

        /// <summary>
        /// The name a chip plug-in gives the frequency group (DCLK duty, GCLK, refresh, PMN, gray depth, brightness).
        /// </summary>
        Frequency = PerformanceParam,

        /// <summary>
        /// The name a chip plug-in gives the capability group (DCLK, refresh split, PLL, GCLK).
        /// </summary>
        Capability = PerformanceParam,

        /// <summary>
        /// The name a chip plug-in gives the display group (DCLK, refresh split, PLL, GCLK, brightness).
        /// </summary>
        显示采集参数 = PerformanceParam,

        /// <summary>
        /// The name a chip plug-in gives its extended group (DCLK, refresh split, PLL, GCLK, line start, frame modes).
        /// </summary>
        ExtendGroup0 = PerformanceParam,

        /// <summary>
        /// The name a chip plug-in gives the chip group (DCLK duty, GCLK, refresh, gray depth, brightness).
        /// </summary>
        CHIP = PerformanceParam,

        /// <summary>
        /// The name a chip plug-in gives the display group (DCLK, refresh split, PLL, GCLK, line start, brightness).
        /// </summary>
        DisplayPara = PerformanceParam,

        /// <summary>
        /// The name a chip plug-in gives the chip group (DCLK, refresh split, PLL, line start, brightness).
        /// </summary>
        Chip = PerformanceParam,

        /// <summary>
        /// The name a chip plug-in gives the default frequency group (DCLK and GCLK clocks, gray depth, refresh, brightness).
        /// </summary>
        DEFAULTFREQ = PerformanceParam,

        /// <summary>
        /// The name a chip plug-in gives the group (DCLK, refresh split, PLL, line start, brightness).
        /// </summary>
        Group2 = PerformanceParam,

        /// <summary>
        /// The name a chip plug-in gives its frequency group (DCLK and GCLK duty, refresh count, refresh split).
        /// </summary>
        FREQUENCY_2 = PerformanceParam,

        /// <summary>
        /// The name a chip plug-in gives its page's group (DCLK duty, PLL, GCLK, gray depth, brightness).
        /// </summary>
        Local = PerformanceParam,

        /// <summary>
        /// The name a chip plug-in gives its frequency group (DCLK, PLL P, GCLK, low-gray refresh, brightness).
        /// </summary>
        FreqGroup = PerformanceParam,

        /// <summary>
        /// The name a chip plug-in gives the driver group (DCLK, PLL M/N/Div, GCLK, gray depth, brightness).
        /// </summary>
        ThirdDriver = PerformanceParam,

        /// <summary>
        /// The name a chip plug-in gives its page's group (DCLK clock and duty, GCLK, brightness).
        /// </summary>
        LedSetAndRgb0 = PerformanceParam,

        /// <summary>
        /// The name a chip plug-in gives its settings group (DCLK duty, GCLKs a line, refresh count, gray depth, brightness).
        /// </summary>
        Setting = PerformanceParam,

        /// <summary>
        /// The name a chip plug-in gives the performance group (gray depth, DCLK, PLL, refresh, blanking, brightness).
        /// </summary>
        FullRefresh = PerformanceParam,

        /// <summary>
        /// The name a chip plug-in gives the clock group (DCLK and GCLK clocks, gray depth, refresh, brightness).
        /// </summary>
        Clock = PerformanceParam,
    }
}
