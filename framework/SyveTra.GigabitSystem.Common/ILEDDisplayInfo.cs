namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// A screen: the receiving cards that make it up, in their cascade order.
    /// </summary>
    public interface ILEDDisplayInfo
    {
        /// <summary>The first receiving card of the screen; false when it has none.</summary>
        bool GetFirstScanBoardInList(out ScanBoardRegionInfo firstScanBoard);
    }
}
