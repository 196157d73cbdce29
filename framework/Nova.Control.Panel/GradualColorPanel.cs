using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Nova.Control.Panel
{
    /// <summary>
    /// A panel filled with a gradient from GradualStartColor to GradualStopColor.
    /// </summary>
    public class GradualColorPanel : System.Windows.Forms.Panel
    {
        /// <summary>The gradient's direction, in the order of LinearGradientMode.</summary>
        public enum GradualType
        {
            Horizontal,
            Vertical,
            ForwardDiagonal,
            BackwardDiagonal
        }

        public GradualColorPanel()
        {
            // ResizeRedraw repaints everything on resize, so the gradient follows the new size.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public GradualType ColorGradualType { get; set; } = GradualType.Horizontal;

        public Color GradualStartColor { get; set; } = Color.Blue;

        public Color GradualStopColor { get; set; } = Color.LightBlue;

        protected void FillGradual(Graphics g, Rectangle area)
        {
            // LinearGradientBrush throws on an empty rectangle, for example when the panel is
            // collapsed.
            if (area.Width <= 0 || area.Height <= 0)
            {
                return;
            }
            // The cast needs GradualType to list its members in LinearGradientMode's order,
            // Horizontal 0 to BackwardDiagonal 3. Reordering the enum changes the gradient's
            // direction.
            using (var brush = new LinearGradientBrush(area, GradualStartColor, GradualStopColor, (LinearGradientMode)ColorGradualType))
            {
                g.FillRectangle(brush, area);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            FillGradual(e.Graphics, ClientRectangle);
            // This comes after the fill, so Paint handlers draw over the gradient.
            base.OnPaint(e);
        }
    }
}
