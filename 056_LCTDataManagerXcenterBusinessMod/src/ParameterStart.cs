/*
 * Wraps one flag that GetJson writes as {"startCloud":true} or false. There is no parameterless
 * constructor, so every instance needs an explicit value.
 */
using Newtonsoft.Json;
using System;

namespace LCT.DataManager.XcenterBusiness.Model
{
    public class ParameterStart
    {
        [JsonProperty("startCloud")]
        public Boolean StartCloud { get; set; }

        public ParameterStart(Boolean startCloud)
        {
            this.StartCloud = startCloud;
        }

        public string GetJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
