namespace ChipCommon.Enums
{
    /// <summary>
    /// 参数类型Enum
    /// </summary>
    public enum ParamTypeEnum
    {
        #region 整型

        /// <summary>
        /// 整型
        /// </summary>
        Int,
        #endregion

        #region 下拉框

        /// <summary>
        /// 下拉框类型
        /// </summary>
        Combox,
        #endregion

        #region 单选框

        /// <summary>
        /// 单选框类型
        /// </summary>
        Checkbox,
        #endregion

        #region TEXTBLOCK

        /// <summary>
        /// TEXTBLOCK类型
        /// </summary>
        TextBlock,
        #endregion

        #region 包含属性的子控件的整型

        /// <summary>
        /// 包含属性的子控件的整型
        /// </summary>
        IntEx,
        #endregion

        #region 文本框

        /// <summary>
        /// 文本框类型
        /// </summary>
        TextBox,
        #endregion

        #region 按钮

        /// <summary>
        /// 按钮
        /// </summary>
        Button
        #endregion
    }
}
