using Newtonsoft.Json;

namespace SI.ControllerMode.XxController.XCenter
{
    /// <summary>
    /// All three values arrive as strings; the binary content is carried inside the string rather
    /// than as a byte array.
    /// </summary>
    public class IrregularCabinetReadInfo
    {
        /// <summary>
        /// 異形設置名稱
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
        /// <summary>
        /// 二進制數據
        /// </summary>
        [JsonProperty("bin")]
        public string BinData { get; set; }
        /// <summary>
        /// Rcfgx2 數據
        /// </summary>
        [JsonProperty("rcfgx2")]
        public string Rcfgx2Data { get; set; }
    }
}
