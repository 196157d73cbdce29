using System.ComponentModel;
using System.Drawing;
using System.Reflection;

namespace Nova.Controls.AdvanceTreeView.Tree.NodeControls
{
    /// <summary>
    /// A part of a row, drawn inside its column from the property DataPropertyName of the node's
    /// model object.
    /// </summary>
    public abstract class NodeControl : Component
    {
        public TreeColumn ParentColumn { get; set; }

        public int LeftMargin { get; set; }

        public string DataPropertyName { get; set; }

        /// <summary>Width it takes in a row.</summary>
        internal abstract int MeasureWidth(TreeNodeAdv node, Graphics graphics, Font font);

        internal abstract void Draw(TreeNodeAdv node, Graphics graphics, Rectangle bounds, Font font);

        internal object GetValue(TreeNodeAdv node)
        {
            return Property(node)?.GetValue(node.Tag, null);
        }

        internal void SetValue(TreeNodeAdv node, object value)
        {
            Property(node)?.SetValue(node.Tag, value, null);
        }

        private PropertyInfo Property(TreeNodeAdv node)
        {
            return node.Tag == null || string.IsNullOrEmpty(DataPropertyName) ? null : node.Tag.GetType().GetProperty(DataPropertyName);
        }
    }
}
