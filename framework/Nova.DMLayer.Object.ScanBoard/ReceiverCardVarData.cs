using Nova.DMLayer.Object.DisplayParam;
using System.Collections.Generic;

namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// A receiving card's settings that change while it runs: display (brightness, gamma), size,
    /// data groups and hub mapping.
    /// </summary>
    public class ReceiverCardVarData
    {
        public DisplayParamInfo DisplayParam { get; set; } = new DisplayParamInfo();

        public int Width { get; set; }

        public int Height { get; set; }

        public ushort PhysicalDataGroupCount { get; set; }

        public ushort LogicalDataGroupCount { get; set; }

        public List<HubMappingInfo> HubMappingInfos { get; set; } = new List<HubMappingInfo>();
    }
}
