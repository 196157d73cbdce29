/*
 * Reads code, message and data from same-named JSON keys. Data is typed object, so Newtonsoft
 * fills it with a JObject or JArray when the payload is structured.
 */
using Newtonsoft.Json;

namespace LCT.DataManager.XcenterBusiness.Model
{
    // 网关返回数据
    public class XcenterResult
    {
        [JsonProperty("code")]
        public int Code { get; set; }

        /// <summary>
        /// success
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("data")]
        public object Data { get; set; }
    }
}
