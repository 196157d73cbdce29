using System.Drawing;
using System.Windows.Forms;

namespace CloudConfigManager
{
    /// <summary>
    /// Draws a menu with the theme colour behind the item under the mouse and around the menu.
    /// </summary>
    public class CustomProfessionalRenderer : ToolStripProfessionalRenderer
    {
        public CustomProfessionalRenderer(Color themeColor) : base(new ThemeColorTable(themeColor))
        {
        }

        private class ThemeColorTable : ProfessionalColorTable
        {
            private readonly Color _themeColor;

            public ThemeColorTable(Color themeColor)
            {
                _themeColor = themeColor;
            }

            public override Color MenuItemSelected => _themeColor;

            public override Color MenuItemBorder => _themeColor;

            public override Color MenuBorder => _themeColor;
        }
    }
}
