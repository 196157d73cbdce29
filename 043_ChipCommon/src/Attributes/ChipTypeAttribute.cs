/*
 * Tags a type with a chip category given as free text; the constructor only stores it.
 */
using System;

namespace ChipCommon.Attributes
{
    public class ChipTypeAttribute : Attribute
    {
        public ChipTypeAttribute(string chipType)
        {
            this.ChipType = chipType;
        }

        /// <summary>
        /// 芯片类别
        /// </summary>
        public string ChipType { get; set; }
    }
}
