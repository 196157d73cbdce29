using Newtonsoft.Json;

namespace LCT.DataManager.XcenterBusiness.Model
{
    /// <summary>
    /// Xcenter设备搜索返回的屏体信息
    /// </summary>
    public class XcenterScreen
    {
        /// <summary>
        /// 屏体ID
        /// </summary>
        [JsonProperty("screenID")]
        public string ScreenID { get; set; }
        /// <summary>
        /// 设备SN
        /// </summary>
        [JsonProperty("sn")]
        public string SN { get; set; }
        /// <summary>
        /// 起始SN
        /// </summary>
        [JsonProperty("firstSn")]
        public string FirstSn { get; set; }
    }
}
