namespace LangStrResource
{
    /// <summary>
    /// ModeBase.GetLangStrEx on the default text itself: "文本".GetLangStrEx("key").
    /// </summary>
    public static class LangStrExtensions
    {
        public static string GetLangStrEx(this string defaultStr, string key)
        {
            return ModeBase.GetLangStrEx(defaultStr, key);
        }
    }
}
