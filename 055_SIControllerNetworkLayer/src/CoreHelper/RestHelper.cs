using System.Configuration;
using Newtonsoft.Json.Linq;

namespace CoreHelper
{
    /// <summary>
    /// Addresses of the controllers and servers, and the servers' {code, data, message} replies.
    /// The XCenter and UServer addresses are settings (appSettings XcenterHost, XcenterPort and
    /// UServerAddress).
    /// </summary>
    public static class RestHelper
    {
        public static string XCenterAddress { get; set; } =
            (ConfigurationManager.AppSettings["XcenterHost"] ?? "localhost") + ":" + (ConfigurationManager.AppSettings["XcenterPort"] ?? "19180");

        public static string UServerAddress { get; set; } = ConfigurationManager.AppSettings["UServerAddress"] ?? "127.0.0.1:19999";

        /// <summary>
        /// https 1 asks for https.
        /// </summary>
        public static string GetBaseUrl(string ip, int port, int https = 0)
        {
            return (https == 1 ? "https" : "http") + "://" + ip + ":" + port;
        }

        public static string GetXCenterBaseUrl(string path)
        {
            return "http://" + XCenterAddress + path;
        }

        public static string GetUServerBaseUrl(string path)
        {
            return "http://" + UServerAddress + path;
        }

        /// <summary>
        /// True when the reply's code is 0; data is then its data as text (a JSON string's value,
        /// other JSON as written).
        /// </summary>
        public static bool ProcessResponse(string content, out string data)
        {
            data = null;
            JObject reply;
            try
            {
                reply = JToken.Parse(content) as JObject;
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return false;
            }
            if (reply == null || reply["code"] == null || (int)reply["code"] != 0)
            {
                return false;
            }
            JToken value = reply["data"];
            data = value == null ? null : value.Type == JTokenType.String ? (string)value : value.ToString();
            return true;
        }
    }
}
