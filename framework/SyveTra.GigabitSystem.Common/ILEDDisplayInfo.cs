using System.Collections.Generic;
using System.Drawing;

namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// One LED screen of a configuration: where it stands in the input picture and the scan boards
    /// that make it up, with the sending cards and output ports they hang on.
    /// </summary>
    public interface ILEDDisplayInfo
    {
        /// <summary>The first receiving card of the screen; false when it has none.</summary>
        bool GetFirstScanBoardInList(out ScanBoardRegionInfo firstScanBoard);

        /// <summary>The screen's identity, kept across configurations.</summary>
        string UUID { get; set; }

        /// <summary>The screen's top-left corner in the input picture.</summary>
        Point GetScreenPosition();

        /// <summary>Columns and rows of the screen.</summary>
        Size GetScreenSize();

        /// <summary>The scan boards that overlap area (screen coordinates).</summary>
        List<ScanBoardRegionInfo> GetAreaScanBdList(Rectangle area);

        /// <summary>Each output port the screen uses, with its scan-board count.</summary>
        void GetScreenPortAddrInfo(out List<ScreenPortAddrInfo> portAddrList);

        /// <summary>Each output port the screen uses, with the columns and first row it loads.</summary>
        void GetScreenPortAreaInfo(out List<ScreenPortAreaInfo> portAreaList);

        /// <summary>Each sending card the screen uses.</summary>
        void GetScreenSenderAddrInfo(out List<ScreenSenderAddrInfo> senderAddrList);
    }
}
