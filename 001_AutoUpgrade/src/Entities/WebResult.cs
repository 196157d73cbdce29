/*
 * A service reply with a success flag, a message and an untyped result payload.
 */
using Newtonsoft.Json;

namespace AutoUpgrade.Entities
{
    public class WebResult
    {
        public bool Successed { get; set; }

        public string Message { get; set; }

        public object Result { get; set; }

        /// <summary>
        /// Json.NET skips Count and PageCount in both directions, so they stay zero unless they are
        /// set in code.
        /// </summary>
        [JsonIgnore]
        public int Count { get; set; }
        [JsonIgnore]
        public int PageCount { get; set; }
    }
}
