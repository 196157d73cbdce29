namespace Nova.Controls.AdvanceTreeView.Tree
{
    /// <summary>
    /// The model objects from the top of the tree down to one node; empty for the root.
    /// </summary>
    public class TreePath
    {
        public static readonly TreePath Empty = new TreePath(new object[0]);

        public TreePath(object[] path)
        {
            FullPath = path;
        }

        public object[] FullPath { get; }

        public object LastNode
        {
            get { return FullPath.Length > 0 ? FullPath[FullPath.Length - 1] : null; }
        }

        public bool IsEmpty()
        {
            return FullPath.Length == 0;
        }
    }
}
