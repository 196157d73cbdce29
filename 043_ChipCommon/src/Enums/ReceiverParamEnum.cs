namespace ChipCommon.Enums
{
    /// <summary>
    /// 接收卡参数Enum
    /// </summary>
    public enum ReceiverParamEnum
    {
        #region 默认值

        /// <summary>
        /// 默认值
        /// </summary>
        All,
        #endregion

        #region Dclk时钟

        /// <summary>
        /// Dclk时钟
        /// </summary>
        DclkClock,
        #endregion

        #region Dclk相位

        /// <summary>
        /// Dclk相位
        /// </summary>
        DclkPhase,
        #endregion

        #region Dclk占空比

        /// <summary>
        /// Dclk占空比
        /// </summary>
        DclkDcuty,
        #endregion

        #region Dclk驱动模式

        /// <summary>
        /// Dclk驱动模式
        /// </summary>
        DrivedDclkMode,

        #endregion

        #region 插黑时间

        /// <summary>
        /// 插黑时间
        /// </summary>
        BlankTime,
        #endregion

        #region 换行末尾用时
        /// <summary>
        /// 换行末尾用时
        /// </summary>
        RowCtrlEnd,

        #endregion

        #region 换行开始用时

        /// <summary>
        /// 换行开始用时
        /// </summary>
        RowChangeTime,
        #endregion

        #region 插黑开始时间

        /// <summary>
        /// 插黑开始时间
        /// </summary>
        BalnkStartTime,
        #endregion

        #region 亮度利用率

        /// <summary>
        /// 亮度利用率
        /// </summary>
        BrightEfficiency,
        #endregion

        /// <summary>
        /// The row-change point end (the capability's RowChangPointEndLabCbb).
        /// </summary>
        RowChangPointEndLabCbb,

        /// <summary>
        /// The DCLK clock and the brightness efficiency together.
        /// </summary>
        FreAndBrightParam,

        /// <summary>
        /// The modules' scan count (the presets' clock limits and efficiency follow it).
        /// </summary>
        Scan,

        /// <summary>
        /// SM16380SH_ND's shift time (it copies the presets' BlankTime under it, and their blank
        /// start under BlankTime).
        /// </summary>
        ShiftTime,

        // The names the chip plug-ins give the members above.
        DclkDuty = DclkDcuty,
        RowCtrlEndCbb = RowCtrlEnd,
        BalnkStartTimecbb = BalnkStartTime,
        DclkUnitCycle = DclkClock,
        DclkHighRatio = DclkDcuty,
        频率 = DclkClock,
        效率 = BrightEfficiency,
        全部 = FreAndBrightParam,
        消隐 = BlankTime,
        消隐起始时间 = BalnkStartTime,
        行切换点结束点位 = RowChangPointEndLabCbb,
        行控制结束点位 = RowCtrlEnd,
        DCLK占空系数 = DclkDcuty,
        DCLK相位 = DclkPhase,
        BlanTime = BlankTime,
        BlankStartTimeCbb = BalnkStartTime,
        RowChangePointEndLat = RowChangPointEndLabCbb,
        DCLK = DclkClock,
        DblankStart = BalnkStartTime,
        RowChangPointEndLab = RowChangPointEndLabCbb,
        DataTrueSamplePoint = DclkPhase,
        RefreshRate = FreAndBrightParam,
        BlankingPoint = BlankTime,
        DecodeLightUpStart = BalnkStartTime,
        RowDataDecodeEnd = RowChangPointEndLabCbb,
        RowSelectStatus = RowCtrlEnd,

        // The names DP3367S gives the parameters it updates or copies to every preset (the 3.0
        // chip's comments number them 1, 9, 0 and 4, 5, 8, 6).
        DClockWidth = DrivedDclkMode,
        DotChangeTime = BlankTime,
        memberDclkSelect = DclkClock,
        membtrFrp = BrightEfficiency,
        VisualDclkSelect_Frp = All,
        globalDclkSelect = DrivedDclkMode,
        globalBlankTime = BlankTime,
        balnkStartTimecbb = BalnkStartTime,
        rowChangPointEndLabCbb = RowChangPointEndLabCbb,
        rowCtrlEndCbb = RowCtrlEnd,

        // The names DP3368_CBB gives the blanking and row parameters it copies to every preset.
        BlackTime = BlankTime,
        BlackTimeUint = BalnkStartTime,
        Reg3_7To0Name = RowChangPointEndLabCbb,
        Reg4_7To0Name = RowCtrlEnd,

        // The names ICND2153U gives the parameters it copies to every preset, and IsDCLK the
        // DCLK mode (single or double edge) it announces.
        DCLK_MODE = DrivedDclkMode,
        IsDCLK = DrivedDclkMode,
        BLANK_TIME = BlankTime,
        BLANK_STR_TIME = BalnkStartTime,
        ROW_CHANGE_POINT_END_LAB = RowChangPointEndLabCbb,
        ROW_CTRL_END = RowCtrlEnd,

        // The names ICND3065_ND gives the blanking it copies to every preset and the DCLK phase
        // (its list follows the DCLK clock) it announces.
        DecBlankTime = BlankTime,
        DCLKPHASE = DclkPhase,

        // The names SM16519S gives the row parameters it copies to every preset and the DCLK clock
        // and brightness efficiency it announces.
        RowChangPointEndLabTime = RowChangPointEndLabCbb,
        RowCtrlEndTime = RowCtrlEnd,
        Dclkfreq = DclkClock,
        BrightnessEfficiency = BrightEfficiency,

        // The names SM16380SH_ND gives the row parameters it copies to every preset.
        ShiftRef = RowChangPointEndLabCbb,
        ShiftStart = RowCtrlEnd,

        // The names MBI5251_ND gives the blanking and row parameters it copies to every preset.
        BlankStartTime = BalnkStartTime,
        RowChangePointEndLabWidth = RowChangPointEndLabCbb,
        RowCtrlEndLabWidth = RowCtrlEnd,

        // The names ICND3069_ND gives the parameters it copies to every preset (the blanking start
        // RowChangePointStartLab) and the global parameters it updates over them.
        RowChangePointStartLab = BalnkStartTime,
        ReceiverParamEnum_Dclk = DclkClock,
        ReceiverParamEnum_BrightEfficiency = BrightEfficiency,
        ReceiverParamEnum_Scan = Scan,
        ReceiverParamEnum_BLANK_TIME = BlankTime,
        ReceiverParamEnum_BalnkStartTimecbb = BalnkStartTime,
        ReceiverParamEnum_RowChangPointEndLabCbb = RowChangPointEndLabCbb,
        ReceiverParamEnum_RowCtrlEndCbb = RowCtrlEnd,
    }
}
