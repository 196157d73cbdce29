/*
 * Looks up a string's lowercased form in a Hashtable and returns that entry as a string, or a
 * default when the table is null or lacks the key.
 */
using Nova.Windows.Forms;
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using SyveTra.GigabitSystem.DataClass;

namespace CloudConfigManager
{
    public static class Frm_ScanboardConfigNewExt
    {

        /// <summary>
        /// Table keys must already be lowercase, so key "Title" matches an entry "title" but never
        /// "Title"; a null keyStr throws when ToLower is called.
        /// </summary>
        public static string GetLanguageString(this string keyStr, Hashtable hsTable, string defaultStr)
        {
            string str = defaultStr;
            // 如果HashTable中存在这个值，就返回这个值，否则返回默认值
            if (hsTable != null && hsTable.Contains(keyStr.ToLower()))
            {
                str = (string)hsTable[keyStr.ToLower()];
                return str;
            }
            else
            {
                return defaultStr;
            }
        }


    }
}
