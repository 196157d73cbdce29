using System;
using System.Drawing;
using System.Windows.Forms;

namespace Nova.Controls.AdvanceTreeView.Tree.NodeControls
{
    /// <summary>
    /// A check box on a bool property, shown where the tree's ShowCheckBox is on. A click toggles
    /// the property; CheckState then holds the new state and CheckStateChanged names the node.
    /// </summary>
    public class NodeCheckBox : NodeControl
    {
        private const int BoxSize = 13;

        public bool EditEnabled { get; set; }

        public bool IsVisiable { get; set; } = true;

        public CheckState CheckState { get; private set; }

        public event EventHandler<TreePathEventArgs> CheckStateChanged;

        internal override int MeasureWidth(TreeNodeAdv node, Graphics graphics, Font font)
        {
            return LeftMargin + BoxSize + 2;
        }

        internal override void Draw(TreeNodeAdv node, Graphics graphics, Rectangle bounds, Font font)
        {
            var box = new Rectangle(bounds.X + LeftMargin, bounds.Y + (bounds.Height - BoxSize) / 2, BoxSize, BoxSize);
            ControlPaint.DrawCheckBox(graphics, box, Checked(node) ? ButtonState.Checked : ButtonState.Normal);
        }

        internal void Toggle(TreeNodeAdv node)
        {
            if (!EditEnabled)
            {
                return;
            }
            bool value = !Checked(node);
            CheckState = value ? CheckState.Checked : CheckState.Unchecked;
            SetValue(node, value);
            CheckStateChanged?.Invoke(this, new TreePathEventArgs(node.Path));
        }

        private bool Checked(TreeNodeAdv node)
        {
            return GetValue(node) as bool? == true;
        }
    }
}
