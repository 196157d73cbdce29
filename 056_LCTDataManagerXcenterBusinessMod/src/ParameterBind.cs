/*
 * Carries credentials, a node, a MAC string and a list of screens for a binding request. GetJson
 * serializes the object with Newtonsoft under the camel-case keys from the JsonProperty
 * attributes. After the parameterless constructor every member is null, and those nulls are
 * written out.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace LCT.DataManager.XcenterBusiness.Model
{
    public class ParameterBind
    {
        [JsonProperty("username")]
        public string UserName { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("node")]
        public string Node { get; set; }

        [JsonProperty("mac")]
        public string Mac { get; set; }

        [JsonProperty("screenList")]
        public List<ScreenBind> ScreenList { get; set; }

        public ParameterBind() { }

        public ParameterBind(string userName, string password, string node, string mac, List<ScreenBind> screenList)
        {
            UserName = userName;
            Password = password;
            Node = node;
            Mac = mac;
            ScreenList = screenList;
        }

        public string GetJson()
        {
            // Default settings are used, so each ScreenBind in the list is nested with its own id,
            // name and originSn keys.
            return JsonConvert.SerializeObject(this);
        }
    }
}
