/*
 * Holds the screen list parsed from the Xcenter discovery reply, with a helper that counts the
 * screens carrying a given ID.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LCT.DataManager.XcenterBusiness.Model
{
    /// <summary>
    /// Xcenter设备搜索列表返回的屏体信息
    /// </summary>
    public class XcenterScreenList
    {
        /// <summary>
        /// Xcenter屏体搜索信息数组
        /// </summary>
        [JsonProperty("screens")]
        public List<XcenterScreen> Screens { get; set; }

        /// <summary>
        /// 根据UUID统计匹配的屏体数量
        /// </summary>
        /// <param name="uuid"></param>
        public int GetXcenterScreenNum(List<XcenterScreen> Screens, string uuid)
        {
            // The count runs over the list passed in, not this object's Screens. A null list gives
            // 0, and matching is exact, e.g. IDs A, B, A with uuid A give 2.
            if (Screens == null)
            {
                return 0;
            }

            int index = 0;
            foreach (XcenterScreen item in Screens)
            {
                if (item.ScreenID == uuid)
                    index++;
            }
            return index;
        }
    }
}
