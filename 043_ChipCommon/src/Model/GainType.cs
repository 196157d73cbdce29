namespace ChipCommon.Model
{
    /// <summary>
    /// 亮度类型
    /// </summary>
    public enum GainType
    {
        /// <summary>
        /// 常规
        /// </summary>
        Common,

        /// <summary>
        /// 滑块
        /// </summary>
        Slider
    }
}
