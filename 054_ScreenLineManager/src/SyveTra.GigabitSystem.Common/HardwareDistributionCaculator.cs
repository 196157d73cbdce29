using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// Spreads a screen configuration over the sending cards: the scan boards of each screen placed
    /// in the input picture, and the region each output port and each sending card shows.
    /// </summary>
    public class HardwareDistributionCaculator
    {
        private readonly GraphicsDVIPortInfo _graphicsDviInf;

        public HardwareDistributionCaculator(GraphicsDVIPortInfo graphicsDviInf)
        {
            _graphicsDviInf = graphicsDviInf;
        }

        /// <summary>Key: screen index; value: its scan boards in the input picture. Set by GetSenderAllRegionInfo.</summary>
        public Dictionary<int, List<ScanBoardRegionInfo>> LastScreenScanBdRegion { get; private set; }

        /// <summary>
        /// dviRegionList: the region each sending card shows; realDviRegionList: the same within the
        /// input picture (a card whose region lies outside it has none); portRegionList: the region
        /// each output port shows; scanBdRegionList: every scan board in the input picture.
        /// </summary>
        public void GetSenderAllRegionInfo(List<ILEDDisplayInfo> displayList,
            out List<SenderDVIRegionInfo> dviRegionList, out List<SenderDVIRegionInfo> realDviRegionList,
            out List<SenderPortRegionInfo> portRegionList, out List<ScanBoardRegionInfo> scanBdRegionList)
        {
            LastScreenScanBdRegion = new Dictionary<int, List<ScanBoardRegionInfo>>();
            for (int i = 0; i < displayList.Count; i++)
            {
                LastScreenScanBdRegion[i] = CustomTransform.GetDviScanBdList(displayList[i]);
            }
            scanBdRegionList = LastScreenScanBdRegion.Values.SelectMany(boards => boards).ToList();

            List<SenderPortLoadedAreaInfo> portAreas;
            CustomTransform.SenderPortLoadArea(displayList, out portAreas);
            portRegionList = portAreas.ConvertAll(a => new SenderPortRegionInfo
            {
                SenderIndex = a.SenderIndex,
                PortIndex = a.PortIndex,
                Region = a.LoadedArea
            });
            dviRegionList = portRegionList.GroupBy(p => p.SenderIndex).Select(g => new SenderDVIRegionInfo
            {
                SenderIndex = g.Key,
                Region = g.Select(p => p.Region).Aggregate(Rectangle.Union)
            }).ToList();

            Rectangle picture = new Rectangle(0, 0, _graphicsDviInf.GraphicsWidth, _graphicsDviInf.GraphicsHeight);
            realDviRegionList = dviRegionList
                .Select(d => new SenderDVIRegionInfo { SenderIndex = d.SenderIndex, Region = Rectangle.Intersect(d.Region, picture) })
                .Where(d => !d.Region.IsEmpty).ToList();
        }
    }
}
