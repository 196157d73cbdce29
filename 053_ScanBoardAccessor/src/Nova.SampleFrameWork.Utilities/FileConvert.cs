using Newtonsoft.Json;

namespace Nova.SampleFrameWork.Utilities
{
    /// <summary>
    /// Objects written as JSON text (for logs and files).
    /// </summary>
    public static class FileConvert
    {
        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
