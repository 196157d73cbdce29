namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// Where a receiving card is: the link, the sending card, its output port and the card's
    /// index on that port.
    /// </summary>
    public class ScannerAddr
    {
        public string PortName { get; set; }

        public byte SenderIndex { get; set; }

        public byte PortIndex { get; set; }

        public ushort ScanIndex { get; set; }
    }
}
