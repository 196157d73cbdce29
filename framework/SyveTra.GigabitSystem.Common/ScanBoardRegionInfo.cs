namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// One scan board (receiving card) of a screen: where it is connected (sending card, output
    /// port, place in the port's chain) and the pixels it shows, relative to its screen.
    /// </summary>
    public class ScanBoardRegionInfo
    {
        public byte SenderIndex { get; set; }

        public byte PortIndex { get; set; }

        public ushort ConnectIndex { get; set; }

        public int X { get; set; }

        public int Y { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }
    }
}
