using System;

namespace SyveTra.GigabitSystem.DataClass
{
    /// <summary>
    /// A double-click on a node of a cloud tree; sender is the tree.
    /// </summary>
    public delegate void TreeNodeDoubleClickEventHandler(object sender, EventArgs e);
}
