namespace SyveTra.GigabitSystem.Common
{
    /// <summary>The pixels an output port loads in a screen: its first and last column and first row.</summary>
    public class ScreenPortAreaInfo
    {
        public byte SenderIndex { get; set; }

        public byte PortIndex { get; set; }

        public int LoadMinX { get; set; }

        public int LoadMaxX { get; set; }

        public int LoadMinY { get; set; }
    }
}
