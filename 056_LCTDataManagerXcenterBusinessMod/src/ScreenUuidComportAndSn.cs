/*
 * Pairs a first serial number, a port string and an integer module id with a group of ScreenBind
 * entries. It has no JSON attributes.
 */
using System.Collections.Generic;

namespace LCT.DataManager.XcenterBusiness.Model
{
    public class ScreenUuidComportAndSn
    {
        public string FirstSn { get; set; }
        /// <summary>
        /// 端口
        /// </summary>
        public string Comport { get; set; }
        public int ModuleID { get; set; }
        /// <summary>
        /// UUid分组
        /// </summary>
        public List<ScreenBind> Uuids { get; set; }
    }
}
