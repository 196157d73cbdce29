namespace ChipCommon.Model
{
    /// <summary>
    /// 芯片库版本
    /// </summary>
    public class ChipLibVersion
    {
        /// <summary>
        /// 主版本
        /// </summary>
        public int MainVer { get; set; }
        /// <summary>
        /// 次版本号
        /// </summary>
        public int SubVer { get; set; }
        /// <summary>
        /// Revision
        /// </summary>
        public int Revision { get; set; }
    }

    /// <summary>
    /// 芯片的版本号信息
    /// </summary>
    public class ChipsVersionInfo
    {
        /// <summary>
        /// 本MCU是否支持   true: 支持  false: 不支持
        /// </summary>
        public bool IsSupport { get; set; } 
        /// <summary>
        /// 芯片的版本号信息
        /// </summary>
        public System.Collections.Generic.List<ChipVersion> ChipsVersion { get; set; }
    }

}
