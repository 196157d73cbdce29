using System.Collections.Generic;
using System.Drawing;

namespace Nova.Drawing
{
    /// <summary>
    /// Gives the controls it is attached to (and the controls inside them) the font the user picks.
    /// </summary>
    public class FontAdjuster
    {
        private readonly List<System.Windows.Forms.Control> _controls = new List<System.Windows.Forms.Control>();

        public void Attach(System.Windows.Forms.Control control)
        {
            _controls.Add(control);
        }

        public void UpdateFont(Font font)
        {
            foreach (System.Windows.Forms.Control control in _controls)
            {
                control.Font = font;
            }
        }
    }
}
