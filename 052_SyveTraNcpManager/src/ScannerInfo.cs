namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// The address of a receiving card as a request carries it: the link, the sending card
    /// (255 every one), its output port (255 every one) and the card on the port (65535 every one).
    /// </summary>
    public class ScannerInfo
    {
        public string PortName { get; set; }

        public byte SenderAddr { get; set; }

        public byte PortAddr { get; set; }

        public ushort ScanBoardAddr { get; set; }
    }
}
