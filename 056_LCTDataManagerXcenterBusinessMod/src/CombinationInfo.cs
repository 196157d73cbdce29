using Newtonsoft.Json;

namespace LCT.DataManager.XcenterBusiness.Model
{
    /// <summary>
    /// 显示器组合信息
    /// </summary>
    public class CombinationInfo
    {
        /// <summary>
        /// 设备组合ID 子设备列表中所有设备得 Node 信息拼接成得字符串
        /// </summary>
        [JsonProperty("combinationId")]
        public string CombinationId { get; set; }
        /// <summary>
        /// 组合横坐标
        /// </summary>
        [JsonProperty("x")]
        public string X{ get; set; }
        /// <summary>
        /// 组合纵坐标
        /// </summary>
        [JsonProperty("y")]
        public string Y { get; set; }
        /// <summary>
        /// 设备索引
        /// </summary>
        [JsonProperty("deviceIndex")]
        public string DeviceIndex { get; set; }
    }
}
