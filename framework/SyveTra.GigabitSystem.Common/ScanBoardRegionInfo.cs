namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// One receiving card of a screen: where it is connected (sending card, output port, its
    /// index on the port).
    /// </summary>
    public class ScanBoardRegionInfo
    {
        public byte SenderIndex { get; set; }

        public byte PortIndex { get; set; }

        public ushort ConnectIndex { get; set; }
    }
}
