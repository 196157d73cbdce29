using System.IO;
using Newtonsoft.Json.Linq;

namespace Nova.SampleFrameWork.Utilities
{
    /// <summary>
    /// JSON files read as JSON objects.
    /// </summary>
    public static class JsonFileOperation
    {
        /// <summary>The file's JSON object.</summary>
        public static JObject GetJsonFromFile(string path)
        {
            return JObject.Parse(File.ReadAllText(path));
        }
    }
}
