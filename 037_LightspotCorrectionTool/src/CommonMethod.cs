using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SyveTra.GigabitSystem.SupperDisplayConstruct;

namespace SyveTra.GigabitSystem.Common
{
    /// <summary>Finds a screen's ports and scan boards on a link and sends to them.</summary>
    public static class CommonMethod
    {
        /// <summary>
        /// The output ports of screen screenIndex (of every screen when isAllScreens), under the
        /// link's name; IndexOut (and no ports) when there is no such screen.
        /// </summary>
        public static ScreenGetPortEnum ScreenPortProcess(ScreenOperationMode mode, int screenIndex, string portName,
            List<ILEDDisplayInfo> displays, List<PhysicalDisplayInfo> physicalDisplays,
            out Dictionary<string, List<ScreenPortAddrInfo>> portDic, bool isAllScreens)
        {
            portDic = null;
            if (displays == null || screenIndex < 0 || screenIndex >= displays.Count)
            {
                return ScreenGetPortEnum.IndexOut;
            }
            var ports = new List<ScreenPortAddrInfo>();
            foreach (ILEDDisplayInfo display in isAllScreens ? displays : displays.GetRange(screenIndex, 1))
            {
                List<ScreenPortAddrInfo> screenPorts;
                display.GetScreenPortAddrInfo(out screenPorts);
                ports.AddRange(screenPorts.Where(p => !ports.Any(q => q.SenderIndex == p.SenderIndex && q.PortIndex == p.PortIndex)));
            }
            portDic = new Dictionary<string, List<ScreenPortAddrInfo>> { { portName, ports } };
            return ScreenGetPortEnum.OK;
        }

        /// <summary>The first scan board of screen screenIndex and its link; IndexOut when there is no such screen.</summary>
        public static ScreenGetPortEnum GetFirstScanBoardInList(ScreenOperationMode mode, int screenIndex, string portName,
            List<ILEDDisplayInfo> displays, List<PhysicalDisplayInfo> physicalDisplays, out string commPort,
            out ScanBoardRegionInfo firstScanBoard)
        {
            commPort = portName;
            firstScanBoard = null;
            if (displays == null || screenIndex < 0 || screenIndex >= displays.Count)
            {
                return ScreenGetPortEnum.IndexOut;
            }
            displays[screenIndex].GetFirstScanBoardInList(out firstScanBoard);
            return ScreenGetPortEnum.OK;
        }

        /// <summary>Calls send for every port of every link, in order; the last call has isLast set.</summary>
        public static void SendPortData(Dictionary<string, List<ScreenPortAddrInfo>> portDic, SendPortDataHandler send, object[] param)
        {
            var all = portDic.SelectMany(link => link.Value.Select(port => new { Link = link.Key, Port = port })).ToList();
            for (int i = 0; i < all.Count; i++)
            {
                send(i == all.Count - 1, all[i].Link, all[i].Port, param);
            }
        }

        /// <summary>
        /// The coefficients to write to screen screenIndex: those of area, cut from coefs (9 a LED,
        /// row by row over the whole screen).
        /// </summary>
        public static List<ScreenWriteCoefInfo> GetUpdateCoefLedInfos(ScreenOperationMode mode, int screenIndex, string portName,
            List<ILEDDisplayInfo> displays, List<PhysicalDisplayInfo> physicalDisplays, ushort[] coefs, Rectangle area)
        {
            var infos = new List<ScreenWriteCoefInfo>();
            if (displays == null || screenIndex < 0 || screenIndex >= displays.Count || coefs == null)
            {
                return infos;
            }
            int screenCols = displays[screenIndex].GetScreenSize().Width;
            ushort[] areaCoefs = new ushort[area.Width * area.Height * 9];
            for (int row = 0; row < area.Height; row++)
            {
                Array.Copy(coefs, ((area.Y + row) * screenCols + area.X) * 9, areaCoefs, row * area.Width * 9, area.Width * 9);
            }
            infos.Add(new ScreenWriteCoefInfo
            {
                CommPort = portName,
                ScreenIndex = screenIndex,
                WriteCoefInfo = new WriteCoefInfo { Area = area, Coefs = areaCoefs }
            });
            return infos;
        }
    }
}
