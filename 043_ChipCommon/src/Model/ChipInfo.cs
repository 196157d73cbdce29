/*
 * XML shapes of the chip configuration tree: a Drive or Decode holds markers, a marker holds
 * series, and a series holds chip entries. Series.IsEnable is computed rather than serialized, and
 * a series counts only when its hide attribute is 0 and at least one of its chips is enabled.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ChipCommon.Model
{
    public class ChipMarker
    {
        [XmlAttribute("text")]
        public string Text { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("hide")]
        public int Hide { get; set; }

        [XmlElement("Serie")]
        public List<Serie> Series { get; set; }
    }
    public class Serie
    {
        [XmlAttribute("text")]
        public string Text { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("hide")]
        public int Hide { get; set; }
        [XmlAttribute("memo")]
        public string Memo { get; set; }

        [XmlElement("ChipConfig")]
        public List<ChipConfig> ChipConfigs { get; set; }

        /// <summary>
        /// A null ChipConfigs list makes this false instead of throwing.
        /// </summary>
        [XmlIgnore]
        public bool IsEnable { get { return Hide == 0 && ChipConfigs?.Exists(p => p.IsEnable) == true; } }
    }

    /// <summary>
    /// 驱动配置信息
    /// </summary>
    public class Drive
    {
        [XmlElement("Marker")]
        public List<ChipMarker> Markers { get; set; }
    }
    /// <summary>
    /// 解码配置信息
    /// </summary>
    public class Decode
    {
        [XmlElement("Marker")]
        public List<ChipMarker> Markers { get; set; }
    }
}
