namespace Nova.SILayer.InternalObject
{
    /// <summary>
    /// What a receiving card's packets carry: its parameters, or only its point (run-line) table.
    /// </summary>
    public enum ScanBoardDataType
    {
        Params,
        PointTable
    }
}
