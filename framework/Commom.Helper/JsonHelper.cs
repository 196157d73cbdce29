using Newtonsoft.Json;

namespace Commom.Helper
{
    /// <summary>
    /// JSON reading and writing of the program's objects, under the name the image-quality parts
    /// use (the same reading as Nova.ProductPlatform.Common.Helper.JsonHelper).
    /// </summary>
    public static class JsonHelper
    {
        public static string ToJson(object obj, bool indented = false)
        {
            return JsonConvert.SerializeObject(obj, indented ? Formatting.Indented : Formatting.None);
        }

        public static T FromJson<T>(string json)
        {
            return Nova.ProductPlatform.Common.Helper.JsonHelper.FromJson<T>(json);
        }
    }
}
