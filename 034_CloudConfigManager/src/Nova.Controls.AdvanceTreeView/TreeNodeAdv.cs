/*
 * Keeps one node's place in a tree view: its model object, its parent, its expanded and selected
 * flags, and a child list built once from the model's children under the node's path. Setting
 * either flag repaints the whole tree. Expand and Collapse with all set walk down through the
 * child lists, which loads the children of every branch they reach.
 */
using System.Collections.Generic;
using System.Linq;

namespace Nova.Controls.AdvanceTreeView.Tree
{
    /// <summary>
    /// A node of a TreeViewAdv over one model object (Tag). Its children are read from the model
    /// the first time they are needed.
    /// </summary>
    public class TreeNodeAdv
    {
        private readonly TreeViewAdv _tree;
        private List<TreeNodeAdv> _nodes;
        private bool _isExpanded;
        private bool _isSelected;

        internal TreeNodeAdv(TreeViewAdv tree, TreeNodeAdv parent, object tag)
        {
            _tree = tree;
            Parent = parent;
            Tag = tag;
        }

        public object Tag { get; }

        public TreeNodeAdv Parent { get; }

        /// <summary>0 for the tree's root, 1 for the top nodes.</summary>
        public int Level
        {
            get { return Parent == null ? 0 : Parent.Level + 1; }
        }

        public bool IsLeaf
        {
            // The root has no parent and is never a leaf. With no model set, every node counts as
            // a branch.
            get { return Parent != null && _tree.Model != null && _tree.Model.IsLeaf(Path); }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                _tree.Invalidate();
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                _tree.Invalidate();
            }
        }

        /// <summary>
        /// The path is rebuilt on each read by walking up to the root and inserting each tag at the
        /// front. The root's own tag is left out, so a top node's path holds one object and the
        /// root's path is empty.
        /// </summary>
        internal TreePath Path
        {
            get
            {
                var tags = new List<object>();
                for (TreeNodeAdv node = this; node.Parent != null; node = node.Parent)
                {
                    tags.Insert(0, node.Tag);
                }
                return new TreePath(tags.ToArray());
            }
        }

        internal List<TreeNodeAdv> Nodes
        {
            get
            {
                // The list is cached, so later model changes never reach it. A structure change is
                // handled instead by the tree discarding its root and building new nodes.
                if (_nodes == null)
                {
                    var children = _tree.Model?.GetChildren(Path);
                    // A missing model or null children gives an empty list rather than null, so
                    // callers can iterate without a check.
                    _nodes = children == null ? new List<TreeNodeAdv>()
                        : children.Cast<object>().Select(tag => new TreeNodeAdv(_tree, this, tag)).ToList();
                }
                return _nodes;
            }
        }

        /// <summary>
        /// Expands this node, and with all set every node below it too.
        /// </summary>
        public void Expand(bool all)
        {
            SetExpanded(true, all);
        }

        public void Collapse(bool all)
        {
            SetExpanded(false, all);
        }

        internal void SetExpanded(bool value, bool all)
        {
            IsExpanded = value;
            // Leaves are skipped so no child list is read for them. Each child is passed true for
            // all, so the whole subtree changes.
            if (all && !IsLeaf)
            {
                foreach (TreeNodeAdv node in Nodes)
                {
                    node.SetExpanded(value, true);
                }
            }
        }
    }
}
