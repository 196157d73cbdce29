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

        // Keys the chip pages name with nameof: their text in the current language.
        public static string chip_EffectFirst => GetLangStrEx("效果优先", nameof(chip_EffectFirst));

        public static string chip_EffectFirst1 => GetLangStrEx("性能优先", nameof(chip_EffectFirst1));

        public static string chip_EffectFirst2 => GetLangStrEx("节能优先", nameof(chip_EffectFirst2));

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FindLangStr(string key)
        {
            return Application.Current?.TryFindResource(key) as string;
        }
    }
}
