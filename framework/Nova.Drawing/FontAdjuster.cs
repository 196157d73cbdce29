using System.Collections.Generic;
using System.Windows.Forms;

namespace Nova.Drawing
{
    /// <summary>
    /// Keeps the windows and controls whose font follows the program's font setting.
    /// </summary>
    public class FontAdjuster
    {
        private readonly List<System.Windows.Forms.Control> _controls = new List<System.Windows.Forms.Control>();

        /// <summary>Puts the control (and so its children) under the program's font setting.</summary>
        public void Attach(System.Windows.Forms.Control control)
        {
            if (control != null && !_controls.Contains(control))
            {
                _controls.Add(control);
            }
        }
    }
}
