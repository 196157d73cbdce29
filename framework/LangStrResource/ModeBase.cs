using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;

namespace LangStrResource
{
    /// <summary>
    /// Interface text in the current language, from the string dictionaries that
    /// Language.LanguageHelper merges into the application's resources.
    /// </summary>
    public class ModeBase
    {
        /// <summary>
        /// The text under key, or defaultStr where no language is loaded or it lacks the key.
        /// </summary>
        public static string GetLangStrEx(string defaultStr, string key)
        {
            try
            {
                return FindLangStr(key) ?? defaultStr;
            }
            catch (FileNotFoundException)
            {
                // No WPF on this runtime (Mono), so no language dictionaries either.
                return defaultStr;
            }
        }

        /// <summary>
        /// The text under key, or defaultStr (GetLangStrEx with its arguments the other way round).
        /// </summary>
        public static string GetResource(string key, string defaultStr)
        {
            return GetLangStrEx(defaultStr, key);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FindLangStr(string key)
        {
            return Application.Current?.TryFindResource(key) as string;
        }
    }
}
