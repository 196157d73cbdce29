/*
 * Draws a model property's image as a fixed 16-pixel square, placed after the left margin and
 * centred vertically in the row. It asks for the margin plus 16 pixels of width.
 */
using System.Drawing;

namespace Nova.Controls.AdvanceTreeView.Tree.NodeControls
{
    /// <summary>
    /// The image of a property (none when it is null).
    /// </summary>
    public class NodeIcon : NodeControl
    {
        private const int IconSize = 16;

        public ImageScaleMode ScaleMode { get; set; }

        internal override int MeasureWidth(TreeNodeAdv node, Graphics graphics, Font font)
        {
            return LeftMargin + IconSize;
        }

        internal override void Draw(TreeNodeAdv node, Graphics graphics, Rectangle bounds, Font font)
        {
            var image = GetValue(node) as Image;
            if (image != null)
            {
                // For a 20-pixel row the icon starts 2 pixels down. DrawImageUnscaledAndClipped
                // keeps the image's pixel size and cuts whatever falls outside the square.
                var place = new Rectangle(bounds.X + LeftMargin, bounds.Y + (bounds.Height - IconSize) / 2, IconSize, IconSize);
                graphics.DrawImageUnscaledAndClipped(image, place);
            }
        }
    }
}
