/*
 * Overlays the text box with a label that fills it and shows the hint text. Each text change shows
 * the label only while the box holds no characters. Font changes are copied to the label so the
 * hint and the text match, and clicking the label focuses the box underneath.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Nova.Control.WatermarkTextBox
{
    /// <summary>
    /// A text box that shows a grey hint (EmptyTextTip) while it is empty; Text stays empty.
    /// </summary>
    public class WatermarkTextBox : TextBox
    {
        private readonly Label _tip = new Label { ForeColor = SystemColors.GrayText, BackColor = Color.Transparent, AutoSize = false, Dock = DockStyle.Fill };

        public WatermarkTextBox()
        {
            _tip.Click += (sender, e) => Focus();
            Controls.Add(_tip);
        }

        public string EmptyTextTip
        {
            get { return _tip.Text; }
            set { _tip.Text = value; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            _tip.Visible = TextLength == 0;
            base.OnTextChanged(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            _tip.Font = Font;
            base.OnFontChanged(e);
        }
    }
}
