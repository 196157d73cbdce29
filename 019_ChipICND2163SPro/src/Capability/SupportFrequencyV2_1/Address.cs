namespace Chip_ICND2163S_Pro.Capability.SupportFrequencyV2_1
{
    /// <summary>
    /// 频率设置参数地址集合
    /// </summary>
    public class Address
    {
        /// <summary>
        /// 寄存器地址
        /// </summary>
        public int RegiterAdd { get; set; }

        /// <summary>
        /// 寄存器索引
        /// </summary>
        public byte RegiterIndex { get; set; }

        /// <summary>
        /// 参数位索引-开始
        /// </summary>
        public byte BitSIndex { get; set; }

        /// <summary>
        /// 参数位索引-结束
        /// </summary>
        public byte BitEIndex { get; set; }
    }
}
