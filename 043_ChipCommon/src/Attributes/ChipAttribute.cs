/*
 * Marks a chip class with its category, manufacturer, model name, version, description and
 * completion time. The constructor only copies each argument into a settable property. The time
 * stays a plain string and is never parsed or checked.
 */
using ChipCommon.Enums;
using System;

namespace ChipCommon.Attributes
{
    public class ChipAttribute : Attribute
    {
        /// <summary>
        /// The argument order differs from the property order: chipName comes before chipVersion
        /// and chipDesc, and chipTime comes last, so positional arguments must follow this
        /// signature.
        /// </summary>
        public ChipAttribute(ChipTypeEnum chipType, ChipFactoryEnum chipFactory, string chipName, string chipVersion, string chipDesc, string chipTime)
        {
            this.ChipType = chipType;
            this.ChipCreateDateTime = chipTime;
            this.ChipFactory = chipFactory;
            this.ChipVersion = chipVersion;
            this.ChipDesc = chipDesc;
            this.ChipName = chipName;
        }

        /// <summary>
        /// 芯片类别
        /// </summary>
        public ChipTypeEnum ChipType { get; set; }

        /// <summary>
        /// 芯片完成时间
        /// </summary>
        public string ChipCreateDateTime { get; set; }

        /// <summary>
        /// 厂家名称
        /// </summary>
        public ChipFactoryEnum ChipFactory { get; set; }

        /// <summary>
        /// 芯片版本号
        /// </summary>
        public string ChipVersion { get; set; }

        /// <summary>
        /// 芯片型号
        /// </summary>
        public string ChipName { get; set; }

        /// <summary>
        /// 芯片描述
        /// </summary>
        public string ChipDesc { get; set; }
    }
}
