/*
 * Validates a planned screen layout before it is written to hardware. A
 * HardwareDistributionCaculator built from the output port info turns the display list into DVI,
 * port and scan board region lists. SendScreenInfoToHWAux rejects an empty scan board or real DVI
 * result, then passes the calculator's per-screen scan board regions to CheckScreenInfoValidate.
 * That check runs three steps in order and stops at the first failure: per-port load against a
 * limit, duplicate connection addresses inside one screen, then duplicates across screens. The
 * second step fills the mapping list that the third step reads, so the two cannot be swapped.
 */
using System.Collections.Generic;
using SyveTra.GigabitSystem.HWConfigAccessor.Accessors.CommonInfoAccessor;
using ScreenLineManager.Mode;
using SyveTra.GigabitSystem.Common;

namespace ScreenLineManager.ReadWrite
{
    /// <summary>
    /// 屏信息校验
    /// </summary>
    public class ScreenCheck
    {
        /// <summary>
        /// 发送口区域信息分布计算
        /// </summary>
        private readonly HardwareDistributionCaculator _ledDisplayCaculator;
        

        /// <summary>
        /// 对旧的配屏体信息进行检查。
        /// </summary>
        private readonly List<ILEDDisplayInfo> _oldDisplayList; 

        public ScreenCheck(GraphicsDVIPortInfo graphicsDviInf,
            List<ILEDDisplayInfo> oldDisplayList)
        {
            // The calculator is kept for the instance's lifetime because SendScreenInfoToHWAux
            // reads its LastScreenScanBdRegion after computing regions with it.
            _ledDisplayCaculator = new HardwareDistributionCaculator(
                graphicsDviInf);
            _oldDisplayList = oldDisplayList;
        }
        /// <summary>
        /// 1. 更多具体解释参照： SyveTra.GigabitSystem.Common.HardwareDistributionCaculator 类的说明
        /// </summary>
        /// <returns></returns>
        public ScreenState SendScreenInfoToHWAux(
            out List<SenderDVIRegionInfo> dviRegionList, 
            out List<SenderDVIRegionInfo> realDviRegionList,
            out List<SenderPortRegionInfo> portRegionList,
            out List<ScanBoardRegionInfo> scanBdRegionList)
        {
            // The four out lists are filled here and handed back to the caller as they are;
            // LastScreenScanBdRegion is read below only after this call has run on the same
            // calculator.
            _ledDisplayCaculator.GetSenderAllRegionInfo(_oldDisplayList, out dviRegionList,
                out realDviRegionList, out portRegionList, out scanBdRegionList);
            // Scan boards are checked before real DVI regions, so when both lists are empty the
            // caller sees EmptyScanBoard.
            if (scanBdRegionList == null || scanBdRegionList.Count == 0)
            {
                return ScreenState.EmptyScanBoard;
            }

            if (realDviRegionList == null || realDviRegionList.Count == 0)
            {
                return ScreenState.RealDviError;
            }
            return CheckScreenInfoValidate(_oldDisplayList, _ledDisplayCaculator.LastScreenScanBdRegion);


        }
        /// <summary>
        /// 检查屏体信息是否有效
        /// 检查屏体信息是否有效：1、检查带载是否超带载；2、扫描板地址是否有重复
        /// </summary>
        /// <param name="screenList">一个端口下的配屏多张屏信息</param>
        /// <param name="screenScanBdRegionDict">一个端口下的多张屏信息以及每个屏的扫描板区域信息</param>
        /// <returns></returns>
        private ScreenState CheckScreenInfoValidate(List<ILEDDisplayInfo> screenList,
            Dictionary<int, List<ScanBoardRegionInfo>> screenScanBdRegionDict)
        {
            //1、检查带载是否在合理范围 tag7.8.3
            if (!CheckLoad(screenList))
            {
                // One screen port above the limit fails the whole layout before any address check
                // runs.
                return ScreenState.OverScanBoard;
            }

            // Filled by CheckSelfAddr with one entry per scan board region of every screen, tagged
            // with its screen index, and then read by CheckAddrBetweenScreens.
            List<ScreenSBdMapping> screenSBdMapping = new List<ScreenSBdMapping>();
            // Receives one entry per distinct sender and port pair, with loads summed across
            // screens.
            List<ScreenPortAddrInfo> allScreenPortInfoList = new List<ScreenPortAddrInfo>();
            //2、每个屏自身是否合法 与检查每个屏是否重复按道理要合并在一起。 
            //为啥写这个？避免 UI 出错导致的！
            if (!CheckSelfAddr(screenList, screenScanBdRegionDict, allScreenPortInfoList, screenSBdMapping))
            {
                return ScreenState.RepeatScanBoard;
            }

            //3. 是否每个屏之间不重复
            if (!CheckAddrBetweenScreens(screenSBdMapping))
            {
                // Both address checks report the same RepeatScanBoard state, so the caller cannot
                // tell a duplicate inside one screen from one across screens.
                return ScreenState.RepeatScanBoard;
            }


            return ScreenState.OK;
        }
        /// <summary>
        /// 检查带载是否超载
        /// </summary>
        /// <param name="screenList">屏体信息</param>
        /// <returns>是否合法</returns>
        private bool CheckLoad(List<ILEDDisplayInfo> screenList)
        {
            // The limit applies to each port entry of each screen separately, not to totals: two
            // screens each loading 600 on the same port both pass, while one entry of 1025 fails.
            for (int i = 0; i < screenList.Count; i++)
            {
                List<ScreenPortAddrInfo> ScreenPortInfoList;
                screenList[i].GetScreenPortAddrInfo(out ScreenPortInfoList);
                for (int j = 0; j < ScreenPortInfoList.Count; j++)
                {
                    // A value of exactly 1024 passes; only counts above it fail.
                    if (ScreenPortInfoList[j].LoadScannerCount > 1024)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 检查自己扫描板之间有没有重叠
        /// </summary>
        /// <param name="screenList"> </param>
        /// <param name="screenScanBdRegionDict">key:屏索引 和value: 扫描板区域</param>
        /// <param name="allScreenPortInfoList">每个屏的物理口读取的信息</param>
        /// <param name="ScreenSBdMapping">屏的扫描板映射</param>
        /// <returns></returns>
        private bool CheckSelfAddr(List<ILEDDisplayInfo> screenList,
            Dictionary<int, List<ScanBoardRegionInfo>> screenScanBdRegionDict,
            List<ScreenPortAddrInfo> allScreenPortInfoList,
            List<ScreenSBdMapping> screenSBdMapping)
        {
            //1. 开始遍历 屏的扫描板区域信息
            foreach (var screenIndex in screenScanBdRegionDict.Keys)
            {
                //1.1 取出具体的一个屏的信息
                List<ScreenPortAddrInfo> screenPortInfoList;
                // Each dictionary key is used directly as an index into screenList, so every key
                // must be a valid position in that list or this line throws.
                screenList[screenIndex].GetScreenPortAddrInfo(out screenPortInfoList);
                //1.2 汇总每个物理口的带载
                for (int j = 0; j < screenPortInfoList.Count; j++)
                {
                    // Ports are matched by sender and port index. The first screen to use a pair
                    // adds a clone of its entry, and later screens on the same pair add their
                    // LoadScannerCount to it; for example, screen 0 loading 300 and screen 1
                    // loading 200 on sender 0, port 1 give one entry of 500.
                    ScreenPortAddrInfo info = allScreenPortInfoList.Find(portInfo => portInfo.SenderIndex == screenPortInfoList[j].SenderIndex
                         && portInfo.PortIndex == screenPortInfoList[j].PortIndex);
                    if (info != null)
                    {
                        info.LoadScannerCount += screenPortInfoList[j].LoadScannerCount;
                    }
                    else
                    {
                        allScreenPortInfoList.Add(screenPortInfoList[j].Clone() as ScreenPortAddrInfo);
                    }
                }

                for (int j = 0; j < screenScanBdRegionDict[screenIndex].Count; j++)
                {
                    var temp = screenScanBdRegionDict[screenIndex][j];
                    // FindAll also counts the region itself, so a count above 1 means another
                    // region in the same screen shares sender, port and connect index. For
                    // example, two regions at sender 0, port 1, connect 3 give a count of 2 and
                    // the check fails. The scan is quadratic in the regions per screen.
                    if (screenScanBdRegionDict[screenIndex].FindAll(info => temp.SenderIndex == info.SenderIndex
                        && temp.PortIndex == info.PortIndex && temp.ConnectIndex == info.ConnectIndex).Count > 1)
                    {
                        return false;
                    }
                    // On failure the mapping list is left partly filled, which is harmless because
                    // the caller returns at once.
                    ScreenSBdMapping mappingInfo = new ScreenSBdMapping();
                    mappingInfo.ScanBdRegionInfo = temp;
                    mappingInfo.ScreenIndex = screenIndex;
                    screenSBdMapping.Add(mappingInfo);
                }
            }
            return true;
        }

        /// <summary>
        /// 检查每个屏之间不冲突
        /// </summary>
        /// <param name="ScreenSBdMapping"></param>
        /// <returns></returns>
        private bool CheckAddrBetweenScreens(List<ScreenSBdMapping> ScreenSBdMapping)
        {
            for (int i = 0; i < ScreenSBdMapping.Count; i++)
            {
                // Every mapping is compared against all mappings, itself included. Since
                // CheckSelfAddr already rejected duplicates inside one screen, a count above 1
                // here comes from a different screen. For example, screen 0 and screen 2 both at
                // sender 1, port 0, connect 5 give a count of 2 and the check fails.
                if (ScreenSBdMapping.FindAll(map => map.ScanBdRegionInfo.SenderIndex == ScreenSBdMapping[i].ScanBdRegionInfo.SenderIndex
                    && map.ScanBdRegionInfo.PortIndex == ScreenSBdMapping[i].ScanBdRegionInfo.PortIndex
                    && map.ScanBdRegionInfo.ConnectIndex == ScreenSBdMapping[i].ScanBdRegionInfo.ConnectIndex).Count > 1)
                {
                    return false;
                }
            }
            return true;
        }

    }
}
