using Newtonsoft.Json;

namespace Commom.Helper
{
    /// <summary>
    /// JSON reading and writing of the program's objects, under the name the image-quality parts
    /// use (the same reading as Nova.ProductPlatform.Common.Helper.JsonHelper).
    /// </summary>
    public static class JsonHelper
    {
        public static string ToJson(this object obj, bool indented = false)
        {
            return JsonConvert.SerializeObject(obj, indented ? Formatting.Indented : Formatting.None);
        }

        /// <summary>A copy made by writing the object to JSON and reading it back.</summary>
        public static T DeepCopy<T>(this T obj)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(obj));
        }

        public static T FromJson<T>(string json)
        {
            return Nova.ProductPlatform.Common.Helper.JsonHelper.FromJson<T>(json);
        }
    }
}
