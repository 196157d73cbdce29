using System.Drawing;
using System.Windows.Forms;

namespace DistributeLoadProgram
{
    /// <summary>The list of what a page has done, one coloured line an operation, the newest last.</summary>
    public class UC_OperInfoDisplay : UserControl
    {
        private readonly ListView _list = new ListView
        {
            Dock = DockStyle.Fill,
            View = View.Details,
            HeaderStyle = ColumnHeaderStyle.None,
            FullRowSelect = true
        };

        public UC_OperInfoDisplay()
        {
            _list.Columns.Add("", 2000);
            Controls.Add(_list);
        }

        public void WriteNetInfoToList(string info, Color color)
        {
            ListViewItem item = _list.Items.Add(info);
            item.ForeColor = color;
            item.EnsureVisible();
        }
    }
}
