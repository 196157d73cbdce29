/*
 * Grid line choices as bit flags; HorizontalAndVertical sets both bits, value 3.
 */
using System;

namespace Nova.Controls.AdvanceTreeView.Tree
{
    [Flags]
    public enum GridLineStyle
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        HorizontalAndVertical = Horizontal | Vertical
    }
}
