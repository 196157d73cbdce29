using System.ComponentModel;
using System.Windows.Forms;

namespace Nova.Controls.AdvanceTreeView.Tree
{
    /// <summary>
    /// A column of a TreeViewAdv; its node controls draw inside it.
    /// </summary>
    public class TreeColumn : Component
    {
        public string Header { get; set; } = "";

        public int Width { get; set; } = 50;

        public bool IsVisible { get; set; } = true;

        public SortOrder SortOrder { get; set; }

        public HorizontalAlignment TextAlign { get; set; }

        public string TooltipText { get; set; }
    }
}
