using System;
using Newtonsoft.Json;

namespace Frame.Utilities.Helper
{
    public static class JsonUtils
    {
        /// <summary>
        /// The object read from JSON text; default(T) when the text is empty or is not T.
        /// </summary>
        public static T ToObject<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return default(T);
            }
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException)
            {
                return default(T);
            }
        }

        /// <summary>
        /// The object as JSON text; an object that cannot be written gives its ToString().
        /// </summary>
        public static string ToJson(this object obj)
        {
            try
            {
                return JsonConvert.SerializeObject(obj, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            }
            catch (Exception)
            {
                return obj?.ToString();
            }
        }
    }
}
