namespace ChipCommon.Enums
{
    using System.ComponentModel;

    /// <summary>
    /// 数据类型
    /// </summary>
    public enum DataTypeEnum
    {
        #region 接收卡参数

        /// <summary>
        /// 接收卡参数
        /// </summary>
        [Description("接收卡参数")]
        ReceiveCardParam,
        #endregion

        #region 驱动寄存器

        /// <summary>
        /// 驱动寄存器
        /// </summary>
        [Description("驱动寄存器")]
        DriveRegister,
        #endregion

        #region 译码寄存器

        /// <summary>
        /// 译码寄存器
        /// </summary>
        [Description("译码寄存器")]
        CodingRegister,
        #endregion

        #region 并行数据组扩展

        /// <summary>
        /// 并行数据组扩展
        /// </summary>
        [Description("并行数据组扩展")]
        BPDataGroupExtendParam
        #endregion
    }
}
