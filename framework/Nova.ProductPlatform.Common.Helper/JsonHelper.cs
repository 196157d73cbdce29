using Newtonsoft.Json;

namespace Nova.ProductPlatform.Common.Helper
{
    /// <summary>
    /// JSON reading and writing of the program's objects. FromJson is found by reflection and
    /// closed over a plug-in type, so it stays the only public method of that name.
    /// </summary>
    public static class JsonHelper
    {
        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
