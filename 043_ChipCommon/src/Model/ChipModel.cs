/*
 * Plain data carriers for chips. ChipConfig is one configuration entry, found in queries by
 * ChipCode together with ChipVersion.Version, or by ChipDisplayName. Its IsEnable flag decides
 * whether it appears in the available lists, and ToString returns the display name so lists show
 * it directly. ChipModel is a separate descriptive record; its ChipVersion is a protocol version
 * string, not the ChipVersion type used by ChipConfig.
 */
using System;

namespace ChipCommon.Model
{
    public class ChipConfig
    {
        public int ChipCode { get; set; }

        public int GroupCode { get; set; }

        public byte DriverTypePro { get; set; }

        public string ChipName { get; set; }

        public string ChipDisplayName { get; set; }

        public string ChipConvertName { get; set; }

        public Boolean IsEnable { get; set; }

        public Boolean IsPWMChip { get; set; }

        public string NumberOfCoincidenceAddr { get; set; }

        public byte DecodeTypePro { get; set; }

        public bool IsDecodeTypeCbb { get; set; }

        /// <summary>
        /// Starts as an empty string, so an entry that never sets it reads as "" rather than null.
        /// </summary>
        public string DecodeChipType { get; set; } = "";

        public bool IsSupportSmartSetting { get; set; } = false;

        /// <summary>
        ///   是否支持低灰校正
        /// </summary>
        public bool SupportLowGrayCorrection { get; set; } = false;

        /// <summary>
        /// 芯片版本
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public ChipVersion ChipVersion { get; set; }
        /// <summary>
        /// Returns null if ChipDisplayName was never set.
        /// </summary>
        public override string ToString()
        {
            return ChipDisplayName;
        }
    }
    public class ChipModel
    {
        /// <summary>
        /// 芯片名称
        /// </summary>
        public string ChipName { get; set; }

        /// <summary>
        /// 芯片类型
        /// </summary>
        public string ChipType { get; set; }

        /// <summary>
        /// 芯片厂家
        /// </summary>
        public string ChipCompany { get; set; }

        /// <summary>
        /// 芯片协议版本号
        /// </summary>
        public string ChipVersion { get; set; }

        /// <summary>
        /// 芯片其它描述信息
        /// </summary>
        public string ChipDesc { get; set; }

        /// <summary>
        /// 芯片信息本地化更新时间
        /// </summary>
        public string ChipUpdateTime { get; set; }

        /// <summary>
        /// 芯片名称_厂家_协议版本号
        /// </summary>
        public string FullName { get; set; }
    }
}
