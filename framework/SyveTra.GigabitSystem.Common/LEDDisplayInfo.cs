using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;

namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// A screen as a screen configuration holds it: its position, its UUID and its scan boards
    /// (positions relative to the screen).
    /// </summary>
    public class LEDDisplayInfo : ILEDDisplayInfo
    {
        public string UUID { get; set; }

        public int X { get; set; }

        public int Y { get; set; }

        [XmlElement("ScanBoard")]
        public List<ScanBoardRegionInfo> ScanBoards { get; set; } = new List<ScanBoardRegionInfo>();

        public bool GetFirstScanBoardInList(out ScanBoardRegionInfo firstScanBoard)
        {
            firstScanBoard = ScanBoards.FirstOrDefault();
            return firstScanBoard != null;
        }

        public Point GetScreenPosition()
        {
            return new Point(X, Y);
        }

        public Size GetScreenSize()
        {
            return new Size(ScanBoards.Select(b => b.X + b.Width).DefaultIfEmpty().Max(),
                ScanBoards.Select(b => b.Y + b.Height).DefaultIfEmpty().Max());
        }

        public List<ScanBoardRegionInfo> GetAreaScanBdList(Rectangle area)
        {
            return ScanBoards.FindAll(b => area.IntersectsWith(new Rectangle(b.X, b.Y, b.Width, b.Height)));
        }

        public void GetScreenPortAddrInfo(out List<ScreenPortAddrInfo> portAddrList)
        {
            portAddrList = ByPort().Select(g => new ScreenPortAddrInfo
            {
                SenderIndex = g.Key.SenderIndex,
                PortIndex = g.Key.PortIndex,
                LoadScannerCount = g.Count()
            }).ToList();
        }

        public void GetScreenPortAreaInfo(out List<ScreenPortAreaInfo> portAreaList)
        {
            portAreaList = ByPort().Select(g => new ScreenPortAreaInfo
            {
                SenderIndex = g.Key.SenderIndex,
                PortIndex = g.Key.PortIndex,
                LoadMinX = g.Min(b => b.X),
                LoadMaxX = g.Max(b => b.X + b.Width),
                LoadMinY = g.Min(b => b.Y)
            }).ToList();
        }

        public void GetScreenSenderAddrInfo(out List<ScreenSenderAddrInfo> senderAddrList)
        {
            senderAddrList = ScanBoards.Select(b => new ScreenSenderAddrInfo { SenderIndex = b.SenderIndex }).Distinct().ToList();
        }

        private IEnumerable<IGrouping<(byte SenderIndex, byte PortIndex), ScanBoardRegionInfo>> ByPort()
        {
            return ScanBoards.GroupBy(b => (b.SenderIndex, b.PortIndex));
        }
    }
}
