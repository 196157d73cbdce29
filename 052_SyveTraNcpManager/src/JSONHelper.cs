/*
 * Turns any object into a JSON string using Newtonsoft.Json's default serializer settings.
 */
using Newtonsoft.Json;

namespace Nova.Lct.Framework.Common
{
    public static class JSONHelper
    {
        public static string ToJson(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
