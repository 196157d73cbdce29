/*
 * Identifies one screen by id, name and originSn. It is the element type of
 * ParameterBind.ScreenList and of both Uuids groupings, and its empty constructor lets it be
 * deserialized.
 */
using Newtonsoft.Json;

namespace LCT.DataManager.XcenterBusiness.Model
{
    public class ScreenBind
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("originSn")]
        public string OriginSn { get; set; }

        public ScreenBind() { }

        public ScreenBind(string id, string name, string originSn)
        {
            Id = id;
            Name = name;
            OriginSn = originSn;
        }
    }
}
