using System;
using System.Collections.Generic;
using System.Linq;
using SyveTra.GigabitSystem.CloudServerManager.V2;

namespace SyveTra.GigabitSystem.CloudServerManager.Extensions
{
    /// <summary>
    /// Filters of the cloud tree.
    /// </summary>
    public static class RxfgxTreeNodeExtension
    {
        /// <summary>
        /// The manufacturers named in screenBand, each with what matches keyword below it: a node
        /// whose name holds it (a folder with all below it), or, byModuleID, a file with a module ID
        /// that holds it; and the folders on the way to a match. Case is ignored. An empty keyword
        /// keeps all of each manufacturer; a manufacturer with no match is left out. The given tree
        /// is not changed.
        /// </summary>
        public static List<RcfgxTreeNodeV2> FilterTreeNodes(this List<RcfgxTreeNodeV2> tree, List<string> screenBand, string keyword, bool byModuleID = false)
        {
            return tree.Where(root => screenBand.Contains(root.Name))
                       .Select(root => Filter(root, keyword, byModuleID))
                       .Where(root => root != null)
                       .ToList();
        }

        private static RcfgxTreeNodeV2 Filter(RcfgxTreeNodeV2 node, string keyword, bool byModuleID)
        {
            if (string.IsNullOrEmpty(keyword) || Matches(node, keyword, byModuleID))
            {
                return node;
            }
            List<RcfgxTreeNodeV2> childs = node.Childs.Select(child => Filter(child, keyword, byModuleID))
                                                      .Where(child => child != null)
                                                      .ToList();
            return childs.Count > 0 ? node.CopyWith(childs) : null;
        }

        private static bool Matches(RcfgxTreeNodeV2 node, string keyword, bool byModuleID)
        {
            if (!byModuleID)
            {
                return Contains(node.Name, keyword);
            }
            return node.FileContent?.Lamp_Number_List?.Any(id => Contains(id, keyword)) == true;
        }

        private static bool Contains(string text, string keyword)
        {
            return text != null && text.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
