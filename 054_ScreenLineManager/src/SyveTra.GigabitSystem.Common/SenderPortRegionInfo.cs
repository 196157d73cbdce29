using System.Drawing;

namespace SyveTra.GigabitSystem.Common
{
    /// <summary>The part of the input picture an output port shows.</summary>
    public class SenderPortRegionInfo
    {
        public byte SenderIndex { get; set; }

        public byte PortIndex { get; set; }

        public Rectangle Region { get; set; }
    }
}
