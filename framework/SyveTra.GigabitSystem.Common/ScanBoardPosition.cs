namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// Where a receiving card is: the sending card, its output port and the card's index on that
    /// port. A value: copies are independent, and two positions are equal when their indexes are.
    /// </summary>
    public struct ScanBoardPosition
    {
        public int SenderIndex { get; set; }

        public int PortIndex { get; set; }

        public int ScanBdIndex { get; set; }
    }
}
