using System.Drawing;

namespace SyveTra.GigabitSystem.Common
{
    /// <summary>The area of the input picture an output port loads, over all screens.</summary>
    public class SenderPortLoadedAreaInfo
    {
        public byte SenderIndex { get; set; }

        public byte PortIndex { get; set; }

        public Rectangle LoadedArea { get; set; }
    }
}
