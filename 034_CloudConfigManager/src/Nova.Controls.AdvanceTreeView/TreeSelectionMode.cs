/*
 * The selection choices held by a tree view's SelectionMode property.
 */
namespace Nova.Controls.AdvanceTreeView.Tree
{
    public enum TreeSelectionMode
    {
        Single,
        Multi
    }
}
