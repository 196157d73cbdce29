namespace LangStrResource
{
    /// <summary>
    /// Language strings of the interface, by key.
    /// </summary>
    public class ModeBase
    {
        /// <summary>
        /// The text for a key in the current language; the program ships its texts in the source
        /// language only, so this is the text given with the key.
        /// </summary>
        public static string GetLangStrEx(string defaultText, string key)
        {
            return defaultText;
        }
    }
}
