using System;
using System.Windows.Forms;

namespace Nova.Control
{
    /// <summary>
    /// A combo box that shows its whole text as a tooltip, for texts wider than the box.
    /// </summary>
    public class ComboBoxWithTooltip : ComboBox
    {
        private readonly ToolTip _toolTip = new ToolTip();

        protected override void OnMouseHover(EventArgs e)
        {
            _toolTip.SetToolTip(this, Text);
            base.OnMouseHover(e);
        }
    }
}
