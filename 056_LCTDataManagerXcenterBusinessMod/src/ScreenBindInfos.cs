using Newtonsoft.Json;
using System.Collections.Generic;

namespace LCT.DataManager.XcenterBusiness.Model
{
    /// <summary>
    /// 绑定信息
    /// </summary>
    public class BindInfos
    {
        /// <summary>
        /// 状态
        /// </summary>
        [JsonProperty("connectStatus")]
        public ScreenConnectStatus Status { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        [JsonProperty("username")]
        public string Username { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        [JsonProperty("password")]
        public string Password { get; set; }
        /// <summary>
        /// Xcenter的Node
        /// </summary>
        [JsonProperty("node")]
        public string Node { get; set; }
        /// <summary>
        /// 屏体ID
        /// </summary>
        [JsonProperty("screenId")]
        public string ScreenId { get; set; }
        /// <summary>
        /// 屏体名称
        /// </summary>
        [JsonProperty("screenName")]
        public string ScreenName { get; set; }
        /// <summary>
        /// 设备SN
        /// </summary>
        [JsonProperty("sn")]
        public string Sn { get; set; }
        /// <summary>
        /// 设备Mac
        /// </summary>
        [JsonProperty("mac")]
        public string Mac { get; set; }
        /// <summary>
        /// 是否是组合屏：true是
        /// </summary>
        [JsonProperty("isCombination")]
        public bool IsCombination { get; set; }
    }
    /// <summary>
    /// 绑定屏体信息
    /// </summary>
    public class ScreenBindInfos
    {
        /// <summary>
        /// 绑定信息列表
        /// </summary>
        [JsonProperty("bindInfoList")]
        public List<BindInfos> BindInfoList { get; set; }
    }
}
