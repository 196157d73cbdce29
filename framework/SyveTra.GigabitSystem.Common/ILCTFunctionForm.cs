using System.Drawing;

namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// A tool window the host program opens: it takes the host's language files and font.
    /// </summary>
    public interface ILCTFunctionForm
    {
        bool UpdateLanguage(string langFileName, string proxyLangName);

        bool UpdateFont(Font windowFont);
    }
}
