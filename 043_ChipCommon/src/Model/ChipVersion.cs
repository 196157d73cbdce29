using System.Collections.Generic;
using System.Xml.Serialization;

namespace ChipCommon.Model
{
    /// <summary>
    /// 芯片版本
    /// </summary>
    public class ChipVersion
    {
        /// <summary>
        /// 芯片ID
        /// </summary>
        [XmlElement]
        public int ChipID { get; set; }
        /// <summary>
        /// 主版本号
        /// </summary>
        [XmlElement]
        public MainVersion Version { get; set; }
        /// <summary>
        /// 子版本号
        /// </summary>
        [XmlArray("SubVers"),XmlArrayItem("SubVer")]
        public List<SubVersionInfo> SubVers { get; set; }
        /// <summary>
        /// 是否是芯片的第一个版本
        /// </summary>
        [XmlElement]
        public bool IsFirstVer { get; set; } = true;
    }

    /// <summary>
    ///  子版本号
    /// </summary>
    public class SubVersionInfo
    {
        /// <summary>
        /// 子版本号
        /// </summary>
        [XmlAttribute("Version")]
        public int Version { get; set; }
        /// <summary>
        /// Revision
        /// </summary>
        [XmlAttribute("Revision")]
        public int Revision { get; set; }
        /// <summary>
        /// 提示
        /// </summary>
        [XmlAttribute("Notice")]
        public string Notice { get; set; }
    }
}
