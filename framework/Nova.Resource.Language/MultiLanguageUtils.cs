using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Nova.Resource.Language
{
    /// <summary>
    /// Puts a language file's texts on the program's windows. In the file (XML) the element named
    /// after a window or control holds one element per child control, named after it, whose text
    /// is that control's text.
    /// </summary>
    public static class MultiLanguageUtils
    {
        /// <summary>Sets the texts of the control's children from the file; a missing file or section changes nothing.</summary>
        public static void UpdateLanguage(string langFileName, System.Windows.Forms.Control control)
        {
            if (!File.Exists(langFileName) || string.IsNullOrEmpty(control.Name))
            {
                return;
            }
            XElement section = XDocument.Load(langFileName).Root.Element(control.Name);
            if (section != null)
            {
                SetTexts(section, control);
            }
        }

        private static void SetTexts(XElement section, System.Windows.Forms.Control control)
        {
            foreach (System.Windows.Forms.Control child in control.Controls)
            {
                XElement text = string.IsNullOrEmpty(child.Name) ? null : section.Element(child.Name);
                if (text != null)
                {
                    child.Text = text.Value;
                }
                SetTexts(section, child);
            }
        }
    }
}
