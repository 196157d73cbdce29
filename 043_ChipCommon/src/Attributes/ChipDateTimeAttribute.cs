/*
 * Stores a chip's completion time as a raw, unparsed string passed to its only constructor.
 */
using System;

namespace ChipCommon.Attributes
{
    /// <summary>
    /// 每个芯片存储完成时间
    /// </summary>
    public class ChipDateTimeAttribute : Attribute
    {
        public ChipDateTimeAttribute(string time)
        {
            this.ChipDateTime = time;
        }

        public string ChipDateTime { get; set; }
    }
}
