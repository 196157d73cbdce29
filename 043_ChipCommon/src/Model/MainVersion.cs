/*
 * XmlSerializer writes and reads each member as its number text, "1" to "3", matching its integer
 * value.
 */
namespace ChipCommon.Model
{
    using System.Xml.Serialization;

    /// <summary>
    /// 主版本
    /// </summary>
    public enum MainVersion
    {
        [XmlEnum("1")]
        Normal = 1,

        [XmlEnum("2")]
        ScanCBB = 2,

        [XmlEnum("3")]
        P615 = 3
    }
}
