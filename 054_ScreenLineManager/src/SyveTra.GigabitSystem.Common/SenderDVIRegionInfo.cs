using System.Drawing;

namespace SyveTra.GigabitSystem.Common
{
    /// <summary>The part of the input picture a sending card shows.</summary>
    public class SenderDVIRegionInfo
    {
        public byte SenderIndex { get; set; }

        public Rectangle Region { get; set; }
    }
}
