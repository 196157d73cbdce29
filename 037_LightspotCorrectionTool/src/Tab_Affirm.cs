/*
 * Builds a fixed 122 by 26 bar with two 60-pixel buttons and a 2-pixel gap; a click calls
 * onAffirmEvent with true for OK or false for Cancel.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LightspotCorrectionTool
{
    /// <summary>The small confirm / cancel bar shown under a drawn selection.</summary>
    public class Tab_Affirm : UserControl
    {
        /// <summary>Told of the user's choice.</summary>
        public AffirmEvent onAffirmEvent;

        public Tab_Affirm()
        {
            Size = new Size(122, 26);
            var ok = new Button { Name = "button_OK", Text = "OK", Bounds = new Rectangle(0, 0, 60, 26) };
            var cancel = new Button { Name = "button_Cancel", Text = "Cancel", Bounds = new Rectangle(62, 0, 60, 26) };
            // The delegate is read at click time, so a handler can be set after construction; with
            // none set, a click does nothing.
            ok.Click += (s, e) => onAffirmEvent?.Invoke(true);
            cancel.Click += (s, e) => onAffirmEvent?.Invoke(false);
            Controls.Add(ok);
            Controls.Add(cancel);
        }
    }
}
