/*
 * Event data naming one tree path; without an argument it names the empty path, the root's.
 */
using System;

namespace Nova.Controls.AdvanceTreeView.Tree
{
    public class TreePathEventArgs : EventArgs
    {
        public TreePathEventArgs() : this(TreePath.Empty)
        {
        }

        public TreePathEventArgs(TreePath path)
        {
            Path = path;
        }

        public TreePath Path { get; }
    }
}
