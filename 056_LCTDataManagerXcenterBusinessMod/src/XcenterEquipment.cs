/*
 * Holds an integer device id, written as an XML element, that can be parsed from hexadecimal text.
 */
using System;
using System.Xml.Serialization;

namespace LCT.DataManager.XcenterBusiness.Model
{
    public class XcenterEquipment
    {
        /// <summary>
        /// 内部设备ID     
        /// </summary>
        [XmlElement]
        public int Id { get; set; }


        public XcenterEquipment() { }

        public XcenterEquipment(string hexValue)
        {
            // The text is read in base 16, so "1A" gives 26, and non-hex text throws
            // FormatException.
            Id = Convert.ToInt32(hexValue, 16);
        }
    }
}
