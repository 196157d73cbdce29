using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyveTra.GigabitSystem.UI
{
    /// <summary>
    /// The small "working…" window shown while a long job runs: its text, and a cancel button
    /// (shown on request) that raises ExitEvent and closes it.
    /// </summary>
    public class Form_ProcessingEx : Form
    {
        private readonly Label _label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
        private readonly Button _cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom, Visible = false };

        public Form_ProcessingEx()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(320, 120);
            _cancel.Click += (s, e) =>
            {
                ExitEvent?.Invoke(this, EventArgs.Empty);
                Close();
            };
            Controls.Add(_label);
            Controls.Add(_cancel);
        }

        /// <summary>The user cancelled the job.</summary>
        public event EventHandler ExitEvent;

        public bool IsShowCancelButton
        {
            get { return _cancel.Visible; }
            set { _cancel.Visible = value; }
        }

        public string ProcessText
        {
            get { return _label.Text; }
            set { _label.Text = value; }
        }
    }
}
