/*
 * Describes one register field change: which register, which RGB channel, the bit positions from
 * StartBitIndex to EndBitIndex, and the value to place there.
 */
namespace ChipCommon.Interfaces
{
    public class UCPropertyNotifyModel
    {
        public UCPropertyNotifyModel()        
        {
        }

        /// <summary>
        /// The arguments come in the order index, channel, start bit, end bit, value, which differs
        /// from the order of the properties; the parameterless constructor leaves every property at
        /// its default.
        /// </summary>
        public UCPropertyNotifyModel(int index, RGBType rGBType, int startBitIndex, int endBitIndex, int value)
        {
            this.Index = index;
            this.Value = value;
            this.StartBitIndex = startBitIndex;
            this.EndBitIndex = endBitIndex;
            this.RGBType = rGBType;
        }
        /// <summary>
        /// 寄存器的序号
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// Value
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// 起始位
        /// </summary>
        public int StartBitIndex { get; set; }

        /// <summary>
        /// 结束位
        /// </summary>
        public int EndBitIndex { get; set; }/// <summary>
                                            /// 通道Rgb
                                            /// </summary>
        public RGBType RGBType { get; set; }
    }
}
