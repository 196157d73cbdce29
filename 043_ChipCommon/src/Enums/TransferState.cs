namespace ChipCommon.Enums
{
    using System.ComponentModel;

    /// <summary>
    /// 打开状态
    /// </summary>
    public enum TransferState
    {
        /// <summary>
        /// 新增
        /// </summary>
        [Description("新增")]
        Add,

        /// <summary>
        /// 编辑
        /// </summary>
        [Description("编辑")]
        Edit,

        /// <summary>
        /// 刷新
        /// </summary>
        [Description("刷新")]
        Refresh,

        /// <summary>
        /// 数据同步
        /// </summary>
        [Description("数据同步")]
        DataSync,

        /// <summary>
        /// 数据更新
        /// </summary>
        [Description("数据更新")]
        Update,

        /// <summary>
        /// LCT数据更新
        /// </summary>
        [Description("LCT数据更新")]
        LCTDataUpdate,

        /// <summary>The chip is made from parameters read back from a receiving card.</summary>
        Receive,

        /// <summary>The chip's presets return to its default frame rate.</summary>
        ConvertToDefaultFrequence,

        /// <summary>The chip is set up for the brightness and chroma configuration.</summary>
        Brightchroma_configure,

        /// <summary>
        /// 切换PD名称: the decode (PD) chip's texts changed; its lists are rebuilt and keep their choices
        /// </summary>
        [Description("切换PD名称")]
        SwitchPDName,

        /// <summary>
        /// 初始化: a chip's first set-up, which the loader hands a chip it has just created
        /// </summary>
        Init = Add,

        /// <summary>
        /// The smart-setting steps after which a chip re-reads the card: the parameters were sent
        /// (TransferSetting), the scan was set (ScanSetting), gray scales were distributed
        /// (Distribution), the gamma changed (Gamma); MaxBright takes the highest preset rate as the
        /// cabinet's maximum.
        /// </summary>
        TransferSetting = SwitchPDName + 1,
        ScanSetting,
        Distribution,
        Gamma,
        MaxBright,

        /// <summary>Set up to send its parameters to the connected cards.</summary>
        Connected,

        /// <summary>The selected preset's frame rate changed (FrequencyChanged) or its decode chip
        /// did (FrequencyDecodeChanged): the chip saves the preset's page and recomputes it.</summary>
        FrequencyChanged,
        FrequencyDecodeChanged,

        /// <summary>The cards' parameters are upgraded (Upgrade) or upgraded again (ReUpgrade): the
        /// chip saves the selected preset's page to the card and recomputes it.</summary>
        Upgrade,
        ReUpgrade,

        // The names a chip plug-in gives the same states: its first set-up (Initialize), sending
        // to the connected cards (Send) or by the smart setting (SmartSend), and saving with the
        // highest preset rate as the cabinet's maximum (Save).
        Initialize = Init,
        Send = Connected,
        SmartSend = TransferSetting,
        Save = MaxBright,

        // The names DP3367S gives the same steps (the arms of its InitParam that DP3370S has): the
        // 2.x chip's and the 3.0 chip's.
        DirectTransfer = TransferSetting,
        ResolutionChangeFinshed = ScanSetting,
        SwitchAddFrequency = Distribution,
        AddSave = Gamma,
        SmartFinished = MaxBright,
        FullVsFre = TransferSetting,
        AdjustFrp = ScanSetting,
        SwitchVsFre = Distribution,
        SwitchWorkMode = Gamma,
        SetVsFreMax = MaxBright,

        // The names DP3368_CBB gives the same steps (the arms of its InitParam that DP3370S has).
        OpenDev = TransferSetting,
        ShowTestPattern = ScanSetting,
        AfterLocation = Distribution,
        PowerOn = Gamma,
        ParamSetting = MaxBright,

        // The names C8485 gives the same states: its first set-up (InitParam), a changed gamma
        // table (LUTChangeing), and a preset added, with the highest preset rate as the
        // cabinet's maximum (AddItem).
        InitParam = Init,
        LUTChangeing = Gamma,
        AddItem = MaxBright,

        // The names SM16519S gives the same steps (the arms of its InitParam that DP3370S has).
        OnLineDetect = TransferSetting,
        Monitor = ScanSetting,
        ReadFile = Distribution,
        ConnectMoniotrUpdate = Gamma,
        SaveFile = MaxBright,

        // The names SM16380SH_ND gives the same steps (the arms of its InitParam that DP3370S has).
        LayoutStateChanageToScanSetting = TransferSetting,
        ScanSettingStateChanageToLayOut = ScanSetting,
        LayoutStateChanageToAutoSet = Distribution,
        AutoSerSateChanageToLayout = Gamma,
        ScanSettingToDisPlayStateChanaged = MaxBright,

        // The names ICND1069L gives the same steps (the arms of its InitParam that DP3370S has).
        RefreshFields = TransferSetting,
        ExecResetCode = ScanSetting,
        ModifyParam = Distribution,
        FingerResetCode = Gamma,
        ShuttleUpdateRegister = MaxBright,
    }
}
