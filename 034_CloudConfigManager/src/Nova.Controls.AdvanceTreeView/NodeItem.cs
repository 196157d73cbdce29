namespace Nova.Controls.AdvanceTreeView.Tree
{
    /// <summary>
    /// Base of the objects a tree model hands the tree view.
    /// </summary>
    public abstract class NodeItem
    {
        public virtual string Name { get; set; }

        public int NodeID { get; set; }
    }
}
