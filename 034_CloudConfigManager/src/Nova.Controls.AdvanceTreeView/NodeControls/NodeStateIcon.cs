namespace Nova.Controls.AdvanceTreeView.Tree.NodeControls
{
    /// <summary>
    /// The node's icon; the model's items carry the icon for their state (cloud, local, stale).
    /// </summary>
    public class NodeStateIcon : NodeIcon
    {
    }
}
