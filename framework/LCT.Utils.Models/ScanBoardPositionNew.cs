namespace LCT.Utils.Models
{
    /// <summary>Where a card is reached: link, sending card, output port and place on the port.</summary>
    public class ScanBoardPositionNew
    {
        public string SelectedPortName { get; set; }

        public int SenderIndex { get; set; }

        public int PortIndex { get; set; }

        public int ScanBdIndex { get; set; }
    }
}
