/*
 * Draws a tree of rows under optional column headers and handles mouse clicks on it. The visible
 * rows are recomputed for every paint, hit test and count by walking from a hidden root through
 * the expanded nodes. A row's y is its index times RowHeight, below the header. Each row is laid
 * out by placing every visible column's node controls left to right, with the first column
 * indented by the node's level. Any structural change from the model replaces the root, which
 * drops every node, its expanded state and the selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Nova.Controls.AdvanceTreeView.Tree.NodeControls;

namespace Nova.Controls.AdvanceTreeView.Tree
{
    /// <summary>
    /// A tree with columns over an ITreeModel: a row a node, each column drawn by the node controls
    /// placed in it. A click on the +/- box in the indent opens or closes a node, a click on a check
    /// box toggles it; Click and DoubleClick carry the mouse position (MouseEventArgs).
    /// </summary>
    public class TreeViewAdv : ScrollableControl
    {
        /// <summary>
        /// Pixels of indent per level. A node's +/- box sits in the indent slot one level to its
        /// left.
        /// </summary>
        private const int Indent = 20;
        private const int HeaderHeight = 20;
        private ITreeModel _model;
        private TreeNodeAdv _root;
        private TreeNodeAdv _selectedNode;
        private bool _isNewCloudBaseUse;

        public TreeViewAdv()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                     | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            AutoScroll = true;
            // The root has no parent and no tag. Its children are the model's top items, and it
            // never shows as a row.
            _root = new TreeNodeAdv(this, null, null);
        }

        public Collection<TreeColumn> Columns { get; } = new Collection<TreeColumn>();

        public Collection<NodeControl> NodeControls { get; } = new Collection<NodeControl>();

        public ITreeModel Model
        {
            get { return _model; }
            set
            {
                // Handlers come off the old model before the new one is wired, so the old model's
                // events stop reaching this tree. Inserted and removed nodes go to the structure
                // handler, so they rebuild the whole tree rather than patching it.
                if (_model != null)
                {
                    _model.NodesChanged -= Model_NodesChanged;
                    _model.NodesInserted -= Model_StructureChanged;
                    _model.NodesRemoved -= Model_StructureChanged;
                    _model.StructureChanged -= Model_StructureChanged;
                }
                _model = value;
                if (_model != null)
                {
                    _model.NodesChanged += Model_NodesChanged;
                    _model.NodesInserted += Model_StructureChanged;
                    _model.NodesRemoved += Model_StructureChanged;
                    _model.StructureChanged += Model_StructureChanged;
                }
                // Called directly so that a new model, or null, replaces the root at once.
                Model_StructureChanged(this, EventArgs.Empty);
            }
        }

        public int RowHeight { get; set; } = 16;

        public bool UseColumns { get; set; }

        public bool ShowCheckBox { get; set; }

        public BorderStyle BorderStyle { get; set; }

        public bool AllowColumnReorder { get; set; }

        public float BottomEdgeSensivity { get; set; }

        public object DefaultToolTipProvider { get; set; }

        public bool DisplayDraggingNodes { get; set; }

        public Color DragDropMarkColor { get; set; }

        public GridLineStyle GridLineStyle { get; set; }

        public bool HideSelection { get; set; }

        public bool KeepColumWidth { get; set; }

        public Color LineColor { get; set; }

        public bool LoadOnDemand { get; set; }

        public TreeSelectionMode SelectionMode { get; set; }

        public bool ShowLines { get; set; }

        /// <summary>How many levels lie below a node, as GetTreeNodeDeep found it (it keeps the largest).</summary>
        public int Deep { get; set; }

        /// <summary>The first folder of files that SetIsExpandedNew found; null when none.</summary>
        public TreeNodeAdv SearchKey { get; set; }

        /// <summary>The node last clicked.</summary>
        public TreeNodeAdv CurrentNode { get; private set; }

        public TreeNodeAdv SelectedNode
        {
            get { return _selectedNode; }
            set
            {
                // The old node's flag is cleared first, so at most one node shows as selected.
                // Each flag change repaints.
                if (_selectedNode != null)
                {
                    _selectedNode.IsSelected = false;
                }
                _selectedNode = value;
                if (value != null)
                {
                    value.IsSelected = true;
                }
            }
        }

        /// <summary>The rows shown: the top nodes and those under open nodes.</summary>
        public int ItemCount
        {
            get { return Rows().Count; }
        }

        /// <summary>The tree of the cloud-based dialog; it draws and behaves as the others.</summary>
        public void SetIsNewCloudBaseUse(bool value)
        {
            _isNewCloudBaseUse = value;
        }

        public TreeNodeAdv GetNodeAt(Point point)
        {
            // When columns show, rows start below the header. They are shifted by the scroll
            // offset, which is zero or negative.
            int top = (UseColumns ? HeaderHeight : 0) + AutoScrollPosition.Y;
            if (point.Y < top)
            {
                return null;
            }
            List<TreeNodeAdv> rows = Rows();
            // Example: with columns, RowHeight 16 and no scroll, y 55 gives (55-20)/16 = 2, the
            // third visible row. A point past the last row gives null.
            int row = (point.Y - top) / RowHeight;
            return row < rows.Count ? rows[row] : null;
        }

        public void ExpandAll(bool value = true)
        {
            // Changes every top node and everything below it, loading each child list on the way.
            // The root's own flag is not touched.
            foreach (TreeNodeAdv node in _root.Nodes)
            {
                node.SetExpanded(value, true);
            }
        }

        public List<TreeNodeAdv> GetChilds(TreeNodeAdv node)
        {
            // Returns a copy of the child list, so changing the copy does not alter the tree.
            return node.Nodes.ToList();
        }

        /// <summary>
        /// Sets Deep to the number of levels below node where that is more (1: it holds only files
        /// or empty folders); false when there is no node.
        /// </summary>
        public bool GetTreeNodeDeep(TreeNodeAdv node)
        {
            if (node == null)
            {
                return false;
            }
            // Deep only ever grows here, so a larger value left from an earlier call wins over
            // this node's depth.
            Deep = Math.Max(Deep, DepthBelow(node));
            return true;
        }

        /// <summary>
        /// Opens (or closes) node, and unless ignoreChildren every node below it; SearchKey becomes
        /// the first node from there down whose children are all files.
        /// </summary>
        public void SetIsExpandedNew(TreeNodeAdv node, bool value, bool ignoreChildren)
        {
            // Cleared first, so a null node leaves SearchKey null.
            SearchKey = null;
            if (node == null)
            {
                return;
            }
            node.SetExpanded(value, !ignoreChildren);
            // The search runs after expanding, and FirstFileFolder itself opens nothing.
            SearchKey = FirstFileFolder(node);
        }

        private static int DepthBelow(TreeNodeAdv node)
        {
            // A leaf counts 0, an empty branch counts 0 through DefaultIfEmpty, and any other
            // branch counts one more than its deepest child. Example: a folder holding a folder
            // holding a file gives 2.
            return node.IsLeaf ? 0 : node.Nodes.Select(child => 1 + DepthBelow(child)).DefaultIfEmpty(0).Max();
        }

        private static TreeNodeAdv FirstFileFolder(TreeNodeAdv node)
        {
            if (node.IsLeaf)
            {
                return null;
            }
            // Depth 1 means every child is a leaf or an empty branch. Otherwise the search goes
            // depth-first in model order and the first match wins. An empty branch yields null
            // because it has no children to search.
            if (DepthBelow(node) == 1)
            {
                return node;
            }
            return node.Nodes.Select(FirstFileFolder).FirstOrDefault(found => found != null);
        }

        private void Model_NodesChanged(object sender, TreeModelEventArgs e)
        {
            Invalidate();
        }

        private void Model_StructureChanged(object sender, EventArgs e)
        {
            // A fresh root discards every cached child list, expanded flag and selection. The
            // fields are reset directly rather than through SelectedNode, since the old nodes are
            // thrown away.
            _root = new TreeNodeAdv(this, null, null);
            _selectedNode = null;
            CurrentNode = null;
            SearchKey = null;
            Invalidate();
        }

        private List<TreeNodeAdv> Rows()
        {
            var rows = new List<TreeNodeAdv>();
            AddRows(_root, rows);
            return rows;
        }

        /// <summary>
        /// Depth-first, each node before its children, and children only of expanded nodes; this is
        /// the order in which rows appear on screen.
        /// </summary>
        private static void AddRows(TreeNodeAdv parent, List<TreeNodeAdv> rows)
        {
            foreach (TreeNodeAdv node in parent.Nodes)
            {
                rows.Add(node);
                if (node.IsExpanded)
                {
                    AddRows(node, rows);
                }
            }
        }

        private List<TreeColumn> VisibleColumns()
        {
            // Without columns, a single null entry stands for one column as wide as the client
            // area, so the layout and paint loops still run once.
            return UseColumns ? Columns.Where(column => column.IsVisible && column.Width > 0).ToList() : new List<TreeColumn> { null };
        }

        private int ColumnWidth(TreeColumn column)
        {
            return column == null ? ClientSize.Width : column.Width;
        }

        /// <summary>
        /// Where each node control of a row lies; the last of a column takes the rest of it.
        /// </summary>
        private List<KeyValuePair<NodeControl, Rectangle>> Layout(TreeNodeAdv node, int y, Graphics graphics)
        {
            var layout = new List<KeyValuePair<NodeControl, Rectangle>>();
            int left = AutoScrollPosition.X;
            List<TreeColumn> columns = VisibleColumns();
            foreach (TreeColumn column in columns)
            {
                int right = left + ColumnWidth(column);
                // Only the first visible column is indented. With Indent 20, a top node at level 1
                // starts 20 pixels in, leaving room for its +/- box.
                int x = column == columns[0] ? left + node.Level * Indent : left;
                // With no columns, every shown control lands in the single column; otherwise only
                // the controls whose ParentColumn is this column are placed.
                List<NodeControl> controls = NodeControls.Where(control => (column == null || control.ParentColumn == column) && Shown(control)).ToList();
                foreach (NodeControl control in controls)
                {
                    // The last control takes all the width that is left, and earlier controls take
                    // their measured width. The rectangle is clamped so it neither passes the
                    // column's right edge nor gets a negative width, while x still advances by the
                    // unclamped width. Example: column 0 to 100, level 1 so x = 20, a check box
                    // measuring 15, then text: the box gets 20 to 35 and the text gets the
                    // remaining 65.
                    int width = control == controls.Last() ? right - x : control.MeasureWidth(node, graphics, Font);
                    layout.Add(new KeyValuePair<NodeControl, Rectangle>(control, new Rectangle(x, y, Math.Max(0, Math.Min(width, right - x)), RowHeight)));
                    x += width;
                }
                left = right;
            }
            return layout;
        }

        private bool Shown(NodeControl control)
        {
            var checkBox = control as NodeCheckBox;
            // A check box shows only when both the tree's ShowCheckBox and the box's own
            // IsVisiable are on. Every other control always shows.
            return checkBox == null || (ShowCheckBox && checkBox.IsVisiable);
        }

        private Rectangle ExpanderBounds(TreeNodeAdv node, int y)
        {
            // The slot is one Indent wide, just left of where the node's first column content
            // starts. A top node's slot is at the left edge.
            return new Rectangle(AutoScrollPosition.X + (node.Level - 1) * Indent, y, Indent, RowHeight);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            List<TreeNodeAdv> rows = Rows();
            int top = UseColumns ? HeaderHeight : 0;
            // The scroll area covers the widths of all visible columns and the height of all rows.
            // It is assigned only when it differs from the current size.
            var size = new Size(VisibleColumns().Sum(ColumnWidth), top + rows.Count * RowHeight);
            if (AutoScrollMinSize != size)
            {
                AutoScrollMinSize = size;
            }
            Graphics graphics = e.Graphics;
            graphics.Clear(BackColor);
            int y = top + AutoScrollPosition.Y;
            foreach (TreeNodeAdv node in rows)
            {
                if (node.IsSelected)
                {
                    // The highlight spans the full content width from x 0 and is not shifted by
                    // horizontal scrolling.
                    graphics.FillRectangle(SystemBrushes.Highlight, 0, y, size.Width, RowHeight);
                }
                if (!node.IsLeaf)
                {
                    Rectangle box = ExpanderBounds(node, y);
                    // A box centred in the slot. With Indent 20 and RowHeight 16 it sits 5 pixels
                    // in and 3 down, and DrawRectangle with size 8 covers 9 pixels.
                    box = new Rectangle(box.X + (Indent - 9) / 2, box.Y + (RowHeight - 9) / 2, 8, 8);
                    graphics.DrawRectangle(SystemPens.ControlDark, box);
                    // This horizontal stroke draws the minus. The vertical stroke below is added
                    // only while the node is closed, turning it into a plus.
                    graphics.DrawLine(SystemPens.ControlText, box.X + 2, box.Y + 4, box.X + 6, box.Y + 4);
                    if (!node.IsExpanded)
                    {
                        graphics.DrawLine(SystemPens.ControlText, box.X + 4, box.Y + 2, box.X + 4, box.Y + 6);
                    }
                }
                foreach (KeyValuePair<NodeControl, Rectangle> place in Layout(node, y, graphics))
                {
                    // Each control is clipped to its own rectangle so it cannot paint into its
                    // neighbour, and the clip is reset after each one.
                    graphics.SetClip(place.Value);
                    place.Key.Draw(node, graphics, place.Value, Font);
                    graphics.ResetClip();
                }
                y += RowHeight;
            }
            // Headers are drawn after the rows so they cover any rows scrolled up under them. They
            // stay at y 0 and move only with horizontal scrolling.
            if (UseColumns)
            {
                int left = AutoScrollPosition.X;
                foreach (TreeColumn column in VisibleColumns())
                {
                    var header = new Rectangle(left, 0, column.Width, HeaderHeight);
                    graphics.FillRectangle(SystemBrushes.Control, header);
                    ControlPaint.DrawBorder(graphics, header, SystemColors.ControlDark, ButtonBorderStyle.Solid);
                    TextRenderer.DrawText(graphics, column.Header, Font, header, SystemColors.ControlText,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis
                        | (column.TextAlign == HorizontalAlignment.Right ? TextFormatFlags.Right
                            : column.TextAlign == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left));
                    left += column.Width;
                }
            }
            if (BorderStyle != BorderStyle.None)
            {
                ControlPaint.DrawBorder(graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            }
            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            TreeNodeAdv node = GetNodeAt(e.Location);
            if (node != null)
            {
                // The row list is rebuilt to find the node's index and from it the row's y,
                // matching the y that OnPaint used.
                int y = (UseColumns ? HeaderHeight : 0) + AutoScrollPosition.Y + Rows().IndexOf(node) * RowHeight;
                // A click in a branch's +/- slot only toggles that branch. A click elsewhere lays
                // out the row again to find the control under the point, and only a check box
                // reacts; Toggle still does nothing unless EditEnabled is set.
                if (!node.IsLeaf && ExpanderBounds(node, y).Contains(e.Location))
                {
                    node.IsExpanded = !node.IsExpanded;
                }
                else
                {
                    using (Graphics graphics = CreateGraphics())
                    {
                        NodeCheckBox checkBox = Layout(node, y, graphics).Where(place => place.Value.Contains(e.Location))
                                                                         .Select(place => place.Key).OfType<NodeCheckBox>().FirstOrDefault();
                        checkBox?.Toggle(node);
                    }
                }
                // Either way, the clicked node becomes current and selected. A click below the
                // last row changes neither.
                CurrentNode = node;
                SelectedNode = node;
            }
            base.OnMouseDown(e);
        }
    }
}
