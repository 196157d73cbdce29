namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// Where a receiving card sits: sending card, output port, index on the port; -1 at a level
    /// addresses every card from that level down.
    /// </summary>
    public struct ScanBoardPosition
    {
        public int SenderIndex { get; set; }

        public int PortIndex { get; set; }

        public int ScanBdIndex { get; set; }
    }
}
