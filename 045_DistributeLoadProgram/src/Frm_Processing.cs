using System.Drawing;
using System.Windows.Forms;

namespace Nova.Windows.Forms
{
    /// <summary>A small window that tells what is being waited for; the caller closes it when done.</summary>
    public class Frm_Processing : Form
    {
        private readonly Label _label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        public Frm_Processing()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = false;
            ShowInTaskbar = false;
            Size = new Size(360, 120);
            Controls.Add(_label);
        }

        /// <summary>Shows the text over the owner, without waiting.</summary>
        public void ShowProcessText(IWin32Window owner, string text)
        {
            _label.Text = text;
            Show(owner);
        }
    }
}
