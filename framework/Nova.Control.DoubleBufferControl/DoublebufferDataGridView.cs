using System.Windows.Forms;

namespace Nova.Control.DoubleBufferControl
{
    /// <summary>
    /// A DataGridView painted through a back buffer, so frequent updates do not flicker.
    /// </summary>
    public class DoublebufferDataGridView : DataGridView
    {
        public DoublebufferDataGridView()
        {
            DoubleBuffered = true;
        }
    }
}
