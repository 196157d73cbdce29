/*
 * Wraps another tree model. GetChildren and IsLeaf ask the inner model, and each of its four
 * events is raised again with this wrapper as sender and the same arguments. The constructor
 * subscribes and nothing here unsubscribes, so the inner model holds a reference to the wrapper
 * for as long as the inner model lives.
 */
using System;
using System.Collections;

namespace Nova.Controls.AdvanceTreeView.Tree
{
    /// <summary>
    /// The model a tree view shows, over the program's model; the children come in that model's
    /// order and its events pass through.
    /// </summary>
    public class SortedTreeModel : ITreeModel
    {
        private readonly ITreeModel _innerModel;

        public SortedTreeModel(ITreeModel innerModel)
        {
            _innerModel = innerModel;
            // The null-conditional invoke drops an inner event that has no listener on the
            // wrapper.
            innerModel.NodesChanged += (sender, e) => NodesChanged?.Invoke(this, e);
            innerModel.NodesInserted += (sender, e) => NodesInserted?.Invoke(this, e);
            innerModel.NodesRemoved += (sender, e) => NodesRemoved?.Invoke(this, e);
            innerModel.StructureChanged += (sender, e) => StructureChanged?.Invoke(this, e);
        }

        public IEnumerable GetChildren(TreePath treePath)
        {
            return _innerModel.GetChildren(treePath);
        }

        public bool IsLeaf(TreePath treePath)
        {
            return _innerModel.IsLeaf(treePath);
        }

        public event EventHandler<TreeModelEventArgs> NodesChanged;

        public event EventHandler<TreeModelEventArgs> NodesInserted;

        public event EventHandler<TreeModelEventArgs> NodesRemoved;

        public event EventHandler<TreePathEventArgs> StructureChanged;
    }
}
