using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Nova.Control.Panel
{
    /// <summary>
    /// A section heading: its Text, followed by a gradient line SeperateLineHeight pixels high
    /// across the rest of the width.
    /// </summary>
    public class SeperatePanel : GradualColorPanel
    {
        public int SeperateLineHeight { get; set; } = 1;

        [Browsable(true)]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Size textSize = TextRenderer.MeasureText(e.Graphics, Text, Font);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Point(0, (Height - textSize.Height) / 2), ForeColor);
            int left = textSize.Width + 2;
            FillGradual(e.Graphics, new Rectangle(left, (Height - SeperateLineHeight) / 2, Width - left, SeperateLineHeight));
        }
    }
}
