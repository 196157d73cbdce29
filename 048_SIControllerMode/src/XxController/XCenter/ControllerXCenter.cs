/*
 * Describes one controller entry exchanged as JSON, with each Newtonsoft.Json attribute mapping a
 * lower-camel key such as "apiPort" onto a Pascal-case property. Both ports are kept as strings,
 * while authType, onlineStatus and workMode are plain integers.
 */
using Frame.Utilities.Helper;
using Newtonsoft.Json;

namespace SI.ControllerMode.XxController.XCenter
{
    public class ControllerXCenter
    {
        /// <summary>
        /// 控制器的IP地址
        /// </summary>
        [JsonProperty("ip")]
        public string Ip { get; set; }
        /// <summary>
        /// 控制器端口
        /// </summary>
        [JsonProperty("apiPort")]
        public string ApiPort { get; set; }

        /// <summary>
        /// Maps the "httpsPort" key and, like ApiPort, holds the port as text rather than a number.
        /// </summary>
        [JsonProperty("httpsPort")]
        public string HttpsPort { get; set; }
        /// <summary>
        /// 控制器MAC地址
        /// </summary>
        [JsonProperty("mac")]
        public string Mac { get; set; }

        /// <summary>
        /// 授权方式
        /// </summary>
        [JsonProperty("authType")]
        public int AuthType { get; set; }

        /// <summary>
        /// 在線狀態
        /// </summary>
        [JsonProperty("onlineStatus")]
        public int OnlineStatus { get; set; }
        /// <summary>
        /// 工作模式
        /// </summary>
        [JsonProperty("workMode")]
        public int WorkMode { get; set; }
    }
}
