using System.Collections;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Nova.Resource.Language
{
    /// <summary>
    /// Reads the interface text of one language from its language file, an XML file of sections:
    /// &lt;Language&gt;&lt;Section Name="…"&gt;&lt;Item Key="…" Value="…" /&gt;…&lt;/Section&gt;…&lt;/Language&gt;.
    /// </summary>
    public static class MultiLanguageUtils
    {
        /// <summary>
        /// Puts the items of the named section into table, keyed by the lower-case key (what
        /// CustomTransform.GetLanguageString looks up). False, with an empty table, when the file
        /// or the section is not there.
        /// </summary>
        public static bool ReadLanguageResource(string langFileName, string sectionName, out Hashtable table)
        {
            table = new Hashtable();
            if (string.IsNullOrEmpty(langFileName) || !File.Exists(langFileName))
            {
                return false;
            }
            XElement section = XDocument.Load(langFileName).Root.Elements("Section")
                .FirstOrDefault(e => (string)e.Attribute("Name") == sectionName);
            if (section == null)
            {
                return false;
            }
            foreach (XElement item in section.Elements("Item"))
            {
                table[((string)item.Attribute("Key")).ToLower()] = (string)item.Attribute("Value");
            }
            return true;
        }

        /// <summary>
        /// Gives the window and the controls in it the texts of the section named after the window
        /// (its Name): an item's key is a control's name; a control without an item keeps its text.
        /// False, changing nothing, when the file or the section is not there.
        /// </summary>
        public static bool UpdateLanguage(string langFileName, System.Windows.Forms.Control window)
        {
            Hashtable table;
            if (!ReadLanguageResource(langFileName, window.Name, out table))
            {
                return false;
            }
            SetText(window, table);
            return true;
        }

        private static void SetText(System.Windows.Forms.Control control, Hashtable table)
        {
            string text = table[control.Name.ToLower()] as string;
            if (text != null)
            {
                control.Text = text;
            }
            foreach (System.Windows.Forms.Control child in control.Controls)
            {
                SetText(child, table);
            }
        }
    }
}
