using Newtonsoft.Json;

namespace Commom.Helper
{
    /// <summary>
    /// JSON writing and reading of the program's objects (Newtonsoft).
    /// </summary>
    public static class JsonHelper
    {
        public static string ToJson(object obj, bool indented = false)
        {
            return JsonConvert.SerializeObject(obj, indented ? Formatting.Indented : Formatting.None);
        }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
