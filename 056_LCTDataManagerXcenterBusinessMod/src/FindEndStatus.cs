using Newtonsoft.Json;
namespace LCT.DataManager.XcenterBusiness.Model
{
    /// <summary>
    /// 屏体搜索是否结束状态
    /// </summary>
    public class FindEndStatus
    {
        /// <summary>
        ///  搜索是否结束
        /// </summary>
        [JsonProperty("isFindEnd")]
        public bool IsEnd { get; set; }
    }
}
