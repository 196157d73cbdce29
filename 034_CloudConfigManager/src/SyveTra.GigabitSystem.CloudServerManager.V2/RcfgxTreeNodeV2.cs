using System.Collections.Generic;
using Newtonsoft.Json;

namespace SyveTra.GigabitSystem.CloudServerManager.V2
{
    /// <summary>
    /// A node of the cloud tree: a manufacturer (Level 0), a folder, a configuration file or a
    /// firmware package. The server sends the tree; RcfgxManagerService sets Parent, Level and
    /// where the file is on this computer.
    /// </summary>
    public class RcfgxTreeNodeV2
    {
        public int TreeID { get; set; }

        /// <summary>The file's ID in the cloud's file store (0 for a folder).</summary>
        public int UID { get; set; }

        public string Name { get; set; }

        public TreeNodeType NodeType { get; set; }

        /// <summary>Size as shown, e.g. "12 KB".</summary>
        public string FileSize { get; set; }

        /// <summary>Last change in the cloud, in DateTime ticks.</summary>
        public long UpDateTime { get; set; }

        /// <summary>The file's description; null for a folder.</summary>
        public RcfgxFileContent FileContent { get; set; }

        public List<RcfgxTreeNodeV2> Childs { get; set; } = new List<RcfgxTreeNodeV2>();

        [JsonIgnore]
        public int Level { get; set; }

        [JsonIgnore]
        public RcfgxTreeNodeV2 Parent { get; set; }

        [JsonIgnore]
        public LocationType LocationType { get; set; }

        /// <summary>The downloaded copy is older than the cloud's (for a folder: one below it is).</summary>
        [JsonIgnore]
        public bool IsNeedModify { get; set; }

        /// <summary>The same node with other children.</summary>
        internal RcfgxTreeNodeV2 CopyWith(List<RcfgxTreeNodeV2> childs)
        {
            RcfgxTreeNodeV2 copy = (RcfgxTreeNodeV2)MemberwiseClone();
            copy.Childs = childs;
            return copy;
        }
    }
}
