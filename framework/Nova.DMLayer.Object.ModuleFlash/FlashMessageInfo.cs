using System.Collections.Generic;

namespace Nova.DMLayer.Object.ModuleFlash
{
    /// <summary>
    /// One module flash (light plank memory): whether it is there, its bus and number on the bus,
    /// its place and size in the cabinet, and the data groups it serves.
    /// </summary>
    public class FlashMessageInfo
    {
        public bool FlashExist { get; set; }

        public byte BusIndex { get; set; }

        public byte TotalFlashInBus { get; set; }

        public byte NumOnThisBus { get; set; }

        public byte GroupNum { get; set; }

        public int FlashX { get; set; }

        public int FlashY { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public List<int> AllDataGroups { get; set; } = new List<int>();
    }
}
