/*
 * Groups ScreenBind entries under one serial number so a new name can be applied to all of them at
 * once.
 */
using System.Collections.Generic;

namespace LCT.DataManager.XcenterBusiness.Model
{
    public class ScreenUuidAndSn
    {
        public string Sn { get; set; }
        public List<ScreenBind> Uuids { get; set; }

        /// <summary>
        /// 更新名称
        /// </summary>
        /// <param name="name"></param>
        public void UpdateName(string name)
        {
            // Names are changed in place on the shared ScreenBind objects, and a null Uuids
            // throws.
            foreach (var item in Uuids)
            {
                item.Name = name;
            }
        }
    }
}
