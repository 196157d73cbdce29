/*
 * Keeps the current language file name and a shared translation table in static properties, and
 * looks up translated text by key. Both GetCustomMessage overloads ask
 * CustomTransform.GetLanguageString and fall back to the supplied default when it reports failure.
 * The first overload reads the table stored by SetHashTable, and the second reads one the caller
 * passes in.
 */
using SyveTra.GigabitSystem.Common;
using System.Collections;

namespace CloudConfigManager
{
    public class CloudLanagueConfig
    {
        /// <summary>
        /// 当前使用的语言文件
        /// </summary>
        public static string CloudLangPath { get; set; }
        public static Hashtable HashTable { get; private set; }

        /// <summary>
        /// 设置当前使用的语言文件
        /// </summary>
        /// <param name="langFileName"></param>
        public static void SetLanguage(string langFileName)
        {
            // The value is only stored; no lookup in this class reads CloudLangPath.
            CloudLangPath = langFileName;
        }

        public static void SetHashTable(Hashtable hashTable)
        {
            HashTable = hashTable;
        }

        /// <summary>
        /// 使用语言文件取得翻译文本
        /// </summary>
        /// <param name="messageKey"></param>
        /// <param name="messageDefault"></param>
        /// <returns></returns>
        public static string GetCustomMessage(string messageKey, string messageDefault)
        {
            string retMessage = "";
            // Uses whatever table SetHashTable last stored. The out value is kept only when the
            // lookup succeeds; otherwise messageDefault is returned.
            if (!CustomTransform.GetLanguageString(messageKey, HashTable, out retMessage))
            {
                retMessage = messageDefault;
            }

            return retMessage;
        }

        /// <summary>
        /// 使用语言文件取得翻译文本
        /// </summary>
        /// <param name="langHashTable"></param>
        /// <param name="messageKey"></param>
        /// <param name="messageDefault"></param>
        /// <returns></returns>
        public static string GetCustomMessage(Hashtable langHashTable, string messageKey, string messageDefault)
        {
            string retMessage = "";
            // Leaves the shared HashTable untouched, so this works without SetHashTable ever being
            // called.
            if (!CustomTransform.GetLanguageString(messageKey, langHashTable, out retMessage))
            {
                retMessage = messageDefault;
            }

            return retMessage;
        }
    }
}
