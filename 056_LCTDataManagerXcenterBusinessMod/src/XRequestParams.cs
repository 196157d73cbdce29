using Newtonsoft.Json;

namespace LCT.DataManager.XcenterBusiness.Model
{
    /// <summary>
    /// Xcenter传参
    /// </summary>
    public class XRequestParams
    {
        /// <summary>
        /// 子设备 Node 信息 （当设备型号为 mcpb 时，子设备得 Node 为 Local；设备型号为 m6t 或 envs0 时，子设备得 Node 为0）
        /// </summary>
        [JsonProperty("node")]
        public string Node { get; set; }
        /// <summary>
        /// 转json
        /// </summary>
        public string GetJson()
        {
            // Serializes with the JsonProperty names, so the body is {"node":...}.
            return JsonConvert.SerializeObject(this);
        }
    }
}
