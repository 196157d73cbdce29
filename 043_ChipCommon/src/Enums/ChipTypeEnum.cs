namespace ChipCommon.Enums
{
    using System.ComponentModel;
    using ChipCommon.Attributes;

    /// <summary>
    /// 芯片类型
    /// </summary>
    public enum ChipTypeEnum : byte
    {
        /// <summary>
        /// 未知
        /// </summary>
        [Description("Module_unknown_Str")]
        Unknown = 0x0,

        /// <summary>
        /// 驱动芯片
        /// </summary>
        [Description("Lib_driverChip")]
        DriverChip = 0x1,

        /// <summary>
        /// 译码芯片
        /// </summary>
        [Description("Lib_decodingChip")]
        DecodingChip = 0x2
    }
}
