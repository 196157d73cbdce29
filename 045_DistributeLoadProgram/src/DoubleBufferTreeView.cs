using System.Windows.Forms;

namespace Nova.Control.DoubleBufferControl
{
    /// <summary>A TreeView painted through a back buffer, so rebuilding it does not flicker.</summary>
    public class DoubleBufferTreeView : TreeView
    {
        public DoubleBufferTreeView()
        {
            DoubleBuffered = true;
        }
    }
}
