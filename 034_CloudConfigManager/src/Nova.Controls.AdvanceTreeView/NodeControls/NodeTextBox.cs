/*
 * Draws a model property's text on one line, centred vertically, aligned as TextAlign says and
 * trimmed as Trimming says. A missing property or a null value draws an empty string. The width it
 * asks for is the left margin plus the measured text width plus one pixel.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Nova.Controls.AdvanceTreeView.Tree.NodeControls
{
    /// <summary>
    /// The text of a property. The tree has no in-place editor, so EditorShowing is not raised.
    /// </summary>
    public class NodeTextBox : NodeControl
    {
        public bool IncrementalSearchEnabled { get; set; }

        public StringTrimming Trimming { get; set; }

        public bool UseCompatibleTextRendering { get; set; }

        public HorizontalAlignment TextAlign { get; set; }

        public event CancelEventHandler EditorShowing;

        internal override int MeasureWidth(TreeNodeAdv node, Graphics graphics, Font font)
        {
            // The cast drops the fraction of the measured width, and the added pixel makes up for
            // that loss.
            return LeftMargin + (int)graphics.MeasureString(Text(node), font).Width + 1;
        }

        internal override void Draw(TreeNodeAdv node, Graphics graphics, Rectangle bounds, Font font)
        {
            using (var format = new StringFormat { Trimming = Trimming, FormatFlags = StringFormatFlags.NoWrap, LineAlignment = StringAlignment.Center })
            {
                format.Alignment = TextAlign == HorizontalAlignment.Right ? StringAlignment.Far
                    : TextAlign == HorizontalAlignment.Center ? StringAlignment.Center : StringAlignment.Near;
                // bounds is a copy of a struct, so shifting it past the margin changes only this
                // call's drawing rectangle.
                bounds.X += LeftMargin;
                bounds.Width -= LeftMargin;
                graphics.DrawString(Text(node), font, SystemBrushes.ControlText, bounds, format);
            }
        }

        private string Text(TreeNodeAdv node)
        {
            return GetValue(node)?.ToString() ?? "";
        }
    }
}
