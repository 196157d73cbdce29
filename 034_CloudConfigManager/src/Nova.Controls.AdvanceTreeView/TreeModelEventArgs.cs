namespace Nova.Controls.AdvanceTreeView.Tree
{
    /// <summary>
    /// Children that changed under the parent path.
    /// </summary>
    public class TreeModelEventArgs : TreePathEventArgs
    {
        public TreeModelEventArgs(TreePath parent, object[] children) : base(parent)
        {
            Children = children;
        }

        public object[] Children { get; }
    }
}
