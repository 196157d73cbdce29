using System;
using System.Collections;
using System.IO;
using Nova.Resource.Language;
using SyveTra.GigabitSystem.Common;

namespace SyveTra.GigabitSystem.UI
{
    /// <summary>
    /// The texts of the correction pages: the section Frm_CorrectionConfig_String of the language
    /// file Lang/en.xml beside the program.
    /// </summary>
    public static class Frm_CorrectionConfig
    {
        private static Hashtable _texts;

        /// <summary>The text of key; empty when the language file has none.</summary>
        public static string GetLanguageInfo(string key)
        {
            if (_texts == null)
            {
                Hashtable texts;
                MultiLanguageUtils.ReadLanguageResource(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lang", "en.xml"),
                    "Frm_CorrectionConfig_String", out texts);
                _texts = texts;
            }
            string text;
            return CustomTransform.GetLanguageString(key, _texts, out text) ? text : string.Empty;
        }
    }
}
