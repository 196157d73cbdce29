namespace ChipCommon.Enums
{
    using System.ComponentModel;

    /// <summary>
    /// 帧频预设Enum
    /// </summary>
    public enum FrequencyEnum
    {
        #region 新增帧频预设

        /// <summary>
        ///  新增帧频预设
        /// </summary>
        [Description("新增帧频预设")]
        Add,
        #endregion

        #region 编辑帧频预设

        /// <summary>
        ///  编辑帧频预设
        /// </summary>
        [Description("编辑帧频预设")]
        Edit,
        #endregion

        #region 复制帧频预设

        /// <summary>
        ///  复制帧频预设
        /// </summary>
        [Description("复制帧频预设")]
        Copy
        #endregion
    }
}
