using System.Collections.Generic;

namespace SyveTra.GigabitSystem.Common
{
    /// <summary>A plain rectangular LED screen: the screen model whose scan boards are its ScannerRegionList.</summary>
    public class StandardLEDDisplayInfo : LEDDisplayInfo
    {
        public List<ScanBoardRegionInfo> ScannerRegionList
        {
            get { return ScanBoards; }
            set { ScanBoards = value; }
        }
    }
}
