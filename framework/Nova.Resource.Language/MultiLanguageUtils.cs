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
        /// Sets the texts of the control's children from the section named after the control: an
        /// item's key is a child control's name. A missing file or section changes nothing.
        /// </summary>
        public static void UpdateLanguage(string langFileName, System.Windows.Forms.Control control)
        {
            Hashtable table;
            if (ReadLanguageResource(langFileName, control.Name, out table))
            {
                SetTexts(table, control);
            }
        }

        private static void SetTexts(Hashtable table, System.Windows.Forms.Control control)
        {
            foreach (System.Windows.Forms.Control child in control.Controls)
            {
                string text = table[child.Name.ToLower()] as string;
                if (text != null)
                {
                    child.Text = text;
                }
                SetTexts(table, child);
            }
        }
    }
}
