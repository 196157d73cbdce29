/*
 * Checks a screen configuration against controller limits before it is sent: default DVI
 * resolution, whether to save to flash, 3D and low-delay support, per-port load limits, low-delay
 * port layout and backup-port conflicts. It also collects the distinct sender addresses. The class
 * has no fields; each method works on its arguments, the card type, app settings and static
 * helpers from HardwareInfo, CustomTransform and CommonCaculator. GetLoadingOver reads bandwidth
 * and efficiency from app settings and hands them to MaxLoadHandle, which scans the loaded area of
 * each port and stops at the first one over its limit.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using SyveTra.GigabitSystem.Common;
using SyveTra.Message.Client;
using ScreenLineManager.Mode;
using LCT.Global;

namespace ScreenLineManager.ReadWrite
{
    /// <summary>
    /// 检查屏幕有效性
    /// </summary>
    public class ScreenVerifiy
    {
        /// <summary>
        /// 设置默认DVI格式
        /// </summary>
        public void SetGraphicsDviInf(GraphicsDVIPortInfo graphicsDviInf, NSCardType hwDeviceType)
        {
            // Only a missing size (width or height zero or below) is filled in, and the object
            // passed is changed in place. Listed card types get 3840x2160, other asynchronous
            // devices get 1920x1080, and any other card keeps its values.
            if (graphicsDviInf.GraphicsWidth <= 0 || graphicsDviInf.GraphicsHeight <= 0)
            {
                //如果是简易屏DVI信息为空时检验为SYSTEM_NONE_DVICARD导致发送显示屏出错
                if (hwDeviceType == NSCardType.CARD_VT4U4_4 || hwDeviceType == (NSCardType)4356 ||
                    hwDeviceType == NSCardType.CARD_VT4G_4 || hwDeviceType == NSCardType.CARD_T_COMB8 ||
                    hwDeviceType == NSCardType.CARD_NT_COMB8 || hwDeviceType == NSCardType.CARD_VT_COMB8 || hwDeviceType == NSCardType.CARD_MT_COMB8 || hwDeviceType == (NSCardType)4866)
                {
                    graphicsDviInf.GraphicsWidth = 3840;
                    graphicsDviInf.GraphicsHeight = 2160;
                }
                else if (HardwareInfo.HardwareInfoList.IsAsynchronous((int)hwDeviceType))
                {
                    graphicsDviInf.GraphicsWidth = 1920;
                    graphicsDviInf.GraphicsHeight = 1080;
                }
            }
        }



        /// <summary>
        /// 是否需要保存
        /// </summary>
        public ScreenSendType GetSendType(NSCardType hwDeviceType)
        {
            // Returns SendAndSolidify when CustomTransform says this card saves screen settings,
            // or when the card is asynchronous and is neither a TU nor a MeeASync device;
            // everything else only sends.
            bool isSaveScreenCfgToHW = CustomTransform.IsSaveScreenCfgToHW(hwDeviceType);
            if (isSaveScreenCfgToHW ||
                (HardwareInfo.HardwareInfoList.IsAsynchronous((int)(hwDeviceType)) &&
                 !CustomTransform.IsTUDevice(hwDeviceType) &&
                 !CustomTransform.IsMeeASync(hwDeviceType)))
            {
                return ScreenSendType.SendAndSolidify;
            }
            else
            {
                return ScreenSendType.OnlySend;
            }
        }

        public bool IsNeedRead3D(NSCardType hwDeviceType)
        {
            // Returns true only for the card types listed; any unlisted value gives false.
            switch (hwDeviceType)
            {
                case NSCardType.CARD_T_COMB8:
                case NSCardType.CARD_NT_COMB8:
                case NSCardType.CARD_VT_COMB8:
                case NSCardType.CARD_MT_COMB8:
                case NSCardType.CARD_VT4G_4:
                case (NSCardType)4866:
                case NSCardType.CARD_VT4U4_4:
                case (NSCardType)4362:
                case (NSCardType)8451:
                case (NSCardType)8452:
                case (NSCardType)8466:
                case NSCardType.CARD_VT840_8:
                case (NSCardType)4368:
                case NSCardType.CARD_VT4G_8:
                case NSCardType.CARD_VT_4G_8_Ver2:
                case (NSCardType)4371:
                    return true;
                default:
                    return false;
            }
        }


        /// <summary>
        /// 负载过载检查
        /// </summary>
        public OverLoadState GetLoadingOver(List<ILEDDisplayInfo> oldDisplayList,
                                                 List<SenderPortLoadedAreaInfo> rectResult,
                                                 SenderProperty senderProp,
                                                 LoadInfo loadInfo,
                                                 out int overSenderNum, out int overPortNumber)
        {
            // The outs start at zero, so an early Normal return reports no sender or port.
            overSenderNum = 0;
            overPortNumber = 0;
            if (senderProp.ModalID == 0x5201 || senderProp.ModalID == 4354)
            {
                //多媒体视频处理控制器在2Q HDR 单倍率时不进行负载检测
                return OverLoadState.Nomal;
            }

            int loadBandwidth;
            int loadEfficiency;
            LoadBandwidthAndEfficiency(out loadBandwidth, out loadEfficiency);

            // overSenderNum and overPortNumber come back 1-based from MaxLoadHandle, with 0
            // meaning no port is over its limit.
            return MaxLoadHandle(oldDisplayList, rectResult, senderProp, loadBandwidth, loadEfficiency, loadInfo, out overSenderNum, out overPortNumber);
        }

        /// <summary>
        /// 负载带宽和负载能力
        /// </summary>
        private void LoadBandwidthAndEfficiency(out int iLoadBandwidth, out int iLoadEfficiency)
        {
            // A missing, non-numeric or non-positive LoadBandwidth falls back to 1,000,000,000.
            // LoadEfficiency is a percentage: values above 100 are capped at 100, negative or
            // unparsable values become 95, and 0 is kept, which makes the computed base limit 0 so
            // any non-empty area overloads unless a fixed limit replaces it.
            string loadBandwidth = ConfigurationManager.AppSettings["LoadBandwidth"];
            string loadEfficiency = ConfigurationManager.AppSettings["LoadEfficiency"];
            if (int.TryParse(loadBandwidth, out iLoadBandwidth))
            {
                if (iLoadBandwidth <= 0)
                    iLoadBandwidth = 1000000000;
            }
            else
            {
                iLoadBandwidth = 1000000000;
            }
            if (int.TryParse(loadEfficiency, out iLoadEfficiency))
            {
                if (iLoadEfficiency > 100)
                    iLoadEfficiency = 100;
                else if (iLoadEfficiency < 0)
                    iLoadEfficiency = 95;
            }
            else
            {
                iLoadEfficiency = 95;
            }
        }

        /// <summary>
        /// 负载处理
        /// </summary>
        private OverLoadState MaxLoadHandle(List<ILEDDisplayInfo> oldDisplayList,
                                                   List<SenderPortLoadedAreaInfo> rectResult,
                                                   SenderProperty senderProp,
                                                   int iLoadBandwidth,
                                                   int iLoadEfficiency,
                                                   LoadInfo loadInfo,
                                                   out int overSenderNum,
                                                   out int overPortNumber)
        {
            OverLoadState overload = OverLoadState.Nomal;
            overSenderNum = 0;
            overPortNumber = 0;
            // An empty rectResult returns Normal with both outs 0. The limit does not depend on
            // the port, so each pass recomputes the same value.
            foreach (SenderPortLoadedAreaInfo rect in rectResult)
            {
                // This is the number of pixels a port may drive: bandwidth x efficiency% /
                // FieldRate / 24, rounded to 4 places. With the defaults and FieldRate 60: 1e9/100
                // x 95 = 9.5e8, then /60 = 15,833,333.33, then /24 = 659,722.2222.
                double maxLoaded = Math.Round(iLoadBandwidth / 100d * (iLoadEfficiency) / (senderProp.FieldRate) / 24d, 4);
                // These multipliers scale the computed value, for example 659,722.2222 x 3.2 is
                // about 2,111,111.11 for ModalID 29442; the fixed limits that follow replace the
                // value outright.
                if (senderProp.ModalID == 29442) // N6
                {
                    maxLoaded *= 3.2;
                }
                else if (senderProp.ModalID == 4866) // E6
                {
                    maxLoaded *= 5;
                }
                // Fixed limits set here replace the computed value and are then still scaled by
                // the HDR and 3D steps below; the fixed values in the else-if chain after the HDR
                // step are not.
                if (senderProp.ModalID == 4361 || senderProp.ModalID == 28938)
                {
                    maxLoaded = 300000;
                }
                if (senderProp.ModalID == 4370 || senderProp.ModalID == 8477 || //VT4G_8 VT4G_8_VER2
                    senderProp.ModalID == 8453 || senderProp.ModalID == 8466)
                {
                    maxLoaded = 2073600; //VT840_8  VT42G1_16
                }
                //显示格式为HDR 10bit和PQ 10bit时，HDR 10bit、PQ 10bit的分辨率为8bit显示分辨率的0.75倍
                if ((senderProp.HDEnable == HDEnableMode.HDR_10BIT_PQ_8BIT 
                    || senderProp.HDEnable == HDEnableMode.HDR_10BIT_PQ_10BIT 
                    || senderProp.HDEnable == HDEnableMode.HDR_10BIT_PQ_12BIT)
                    && loadInfo.SupportHDR10ScanGamma && loadInfo.SupportScanHDR10BitGamma)
                {
                    //扫描板版本支持HDR10Scan位宽校正
                    //HDR 10bit、PQ 10bit的分辨率为8bit显示分辨率的0.75倍
                    maxLoaded = maxLoaded * 0.75;
                }
                else if (senderProp.HDEnable!= HDEnableMode.NORMAL_8BIT)
                {
                    // Any HDR mode other than NORMAL_8BIT that misses the 0.75 case halves the
                    // limit, so 659,722.2222 becomes 329,861.1111.
                    maxLoaded /=2;
                }

                //3D 区分卡型(8个网口(VT指令集),N5,T,M7区分扫描卡版本)
                if ((senderProp.ModalID == (int)NSCardType.CARD_T_COMB8 ||
                     senderProp.ModalID == (int)NSCardType.CARD_NT_COMB8 ||
                     senderProp.ModalID == (int)NSCardType.CARD_VT_COMB8 ||
                     senderProp.ModalID == (int)NSCardType.CARD_MT_COMB8 ||
                     senderProp.ModalID == (int)NSCardType.CARD_VT4G_4 ||
                     senderProp.ModalID == (int)NSCardType.CARD_VT4U4_4 ||
                     senderProp.ModalID == 4866))
                {
                    // 3D halving applies only to the card list above; other cards in 3D state keep
                    // their limit.
                    if (loadInfo.Is3DState)
                    {
                        maxLoaded = maxLoaded * 0.5;
                    }
                }
                else if (senderProp.ModalID == 4870 &&
                         senderProp.HDEnable == HDEnableMode.HD_YUV420_8BIT)
                {
                    // These card-specific limits are assigned after the HDR step, so HDR scaling
                    // does not reduce them.
                    maxLoaded = 480000;
                }
                else if (senderProp.ModalID == 8457)
                {
                    maxLoaded = 3900000;
                }
                else if (senderProp.ModalID == 8464)
                {
                    maxLoaded = 650000;
                }
                else if (senderProp.ModalID == 25115)
                {
                    maxLoaded = 655000;
                }

                // Thin-LED work mode overrides every earlier result with 2,200,000, whatever the
                // card or HDR mode.
                if (loadInfo.LoadWork == LCT.Global.Global.CurWorkMode.thinLEDWork)
                {
                    maxLoaded = 2200000;
                }

                // A port is over its limit only when width x height is strictly larger. With the
                // default 659,722.2222, 1024x640 = 655,360 passes and 1280x720 = 921,600
                // overloads.
                if (rect.LoadedArea.Width * rect.LoadedArea.Height > maxLoaded)
                {
                    //3D 区分卡型(8个网口(VT指令集),N5,T,M7区分扫描卡版本)
                    if ((senderProp.ModalID == (int)NSCardType.CARD_T_COMB8 ||
                         senderProp.ModalID == (int)NSCardType.CARD_NT_COMB8 ||
                         senderProp.ModalID == (int)NSCardType.CARD_VT_COMB8 ||
                         senderProp.ModalID == (int)NSCardType.CARD_MT_COMB8 ||
                         senderProp.ModalID == (int)NSCardType.CARD_VT4G_4 ||
                         senderProp.ModalID == (int)NSCardType.CARD_VT4U4_4 ||
                         senderProp.ModalID == 4866))
                    {
                        // A listed 3D card that is not in 3D state falls through to the ordinary
                        // checks below.
                        if (loadInfo.Is3DState)
                        {
                            overload = OverLoadState.OverLoadBy3D;
                            // The first overloaded port ends the scan. The numbers are 1-based, so
                            // sender index 0 and port index 2 are reported as 1 and 3.
                            overSenderNum = rect.SenderIndex + 1;
                            overPortNumber = rect.PortIndex + 1;
                            break;
                        }
                    }
                    // For ModalID 4361, an area over its limit is reported as OverLoadBy3D whether
                    // or not 3D is on.
                    if (senderProp.ModalID == 4361)
                    {
                        overload = OverLoadState.OverLoadBy3D;
                        overSenderNum = rect.SenderIndex + 1;
                        overPortNumber = rect.PortIndex + 1;
                        break;
                    }
                    else
                    {
                        // With free routing, the load is recomputed from the displays for this
                        // sender and port. The port passes only if that load is strictly below the
                        // limit; otherwise it is the reported overload.
                        if (loadInfo.IsFreeRouting)
                        {
                            int freeRoutLoad;
                            CustomTransform.SenderPortFreeRoutLoadArea(oldDisplayList, rect.SenderIndex, rect.PortIndex, out freeRoutLoad);
                            if (freeRoutLoad < maxLoaded)
                            {
                                overload = OverLoadState.Nomal;
                            }
                            else
                            {
                                overload = OverLoadState.OverLoad;
                                overSenderNum = rect.SenderIndex + 1;
                                overPortNumber = rect.PortIndex + 1;
                                break;
                            }
                        }
                        else
                        {
                            overload = OverLoadState.OverLoad;
                            overSenderNum = rect.SenderIndex + 1;
                            overPortNumber = rect.PortIndex + 1;
                            break;
                        }
                    }
                }
            }
            return overload;
        }

        /// <summary>
        /// 检查是否需要低延时
        /// </summary>
        public bool IsNeedLowDelay(NSCardType hwDeviceType)
        {
            // Low delay is offered only for the card types listed; every other type gets false.
            switch (hwDeviceType)
            {
                case NSCardType.CARD_VTR5_4G_32:
                case NSCardType.CARD_VTR5_Sync_4G_32_12:
                case NSCardType.CARD_VT835_VT835A_4:
                case NSCardType.CARD_VT4G_VT6S_32:
                case NSCardType.CARD_VT4U4_4:
                case (NSCardType)4359:
                case (NSCardType)4872:
                case (NSCardType)4374:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 低延时模式下链路芯片检测
        /// </summary>
        /// <param name="ledInfoList">为LED屏的详细信息list</param>
        /// <param name="deviceType">检测方式类型</param>
        public bool CheckLowDelayPort(List<ILEDDisplayInfo> ledInfoList, NSCardType deviceType)
        {
            // Each display is checked on its own, and port areas of different displays are never
            // compared. An empty list, or a display with no port areas, passes.
            for (int i = 0; i < ledInfoList.Count; i++)
            {
                List<ScreenPortAreaInfo> screenPortAreaInfoList;
                ledInfoList[i].GetScreenPortAreaInfo(out screenPortAreaInfoList);
                for (int j = 0; j < screenPortAreaInfoList.Count; j++)
                {
                    // Every ordered pair (j, k) is visited, including j equal to k, so each rule
                    // is tested both ways round.
                    for (int k = 0; k < screenPortAreaInfoList.Count; k++)
                    {
                        switch (deviceType)
                        {
                            case NSCardType.CARD_VTR5_4G_32:
                            case NSCardType.CARD_VTR5_Sync_4G_32_12:
                            case NSCardType.CARD_VT4G_VT6S_32:
                            case NSCardType.CARD_VT835_VT835A_4:
                                //检测端口的行坐标 行坐标相等时判断下一个区域
                                if (screenPortAreaInfoList[j].LoadMinY != screenPortAreaInfoList[k].LoadMinY)
                                    return false; //返回是否能开启低延时模式
                                break;
                            default:
                                if (j != k)
                                {
                                    // Other cards need port areas that do not overlap
                                    // horizontally: equal starts or equal ends fail, as does one
                                    // area starting inside another. For example, j = 0..255 and k
                                    // = 256..511 pass, but k = 128..383 fails because 128 lies
                                    // between 0 and 255.
                                    if (screenPortAreaInfoList[k].LoadMinX == screenPortAreaInfoList[j].LoadMinX || //起始点坐标不能相等
                                        screenPortAreaInfoList[k].LoadMaxX == screenPortAreaInfoList[j].LoadMaxX) //结束点坐标不能相等
                                        return false;
                                    if (screenPortAreaInfoList[k].LoadMinX < screenPortAreaInfoList[j].LoadMinX &&
                                        screenPortAreaInfoList[k].LoadMaxX > screenPortAreaInfoList[j].LoadMinX) //起始点不能插坐标
                                        return false;
                                    if (screenPortAreaInfoList[k].LoadMinX > screenPortAreaInfoList[j].LoadMinX &&
                                        screenPortAreaInfoList[k].LoadMinX < screenPortAreaInfoList[j].LoadMaxX) // 起始点不能插坐标
                                        return false;
                                    // These breaks leave only the switch, not the k loop, so
                                    // checking continues with the next k.
                                    break;
                                }
                                break;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 检查是否该控制器是否支持备发
        /// </summary>
        /// <returns>true时支持</returns>
        public bool CheckReduSenderExist(ILCTServerBaseProxy serverProxy,
                                        string selectedPortName,
                                        List<ILEDDisplayInfo> ledDisplayInfoList,
                                        List<SenderRedundancyInfo> senderReduInfoList,
                                        out int slaveSenderIndex, out int slavePortIndex)
        {
            slaveSenderIndex = 0;
            slavePortIndex = 0;
            // Stops at the first display with a port conflict and returns false, leaving that
            // port's 0-based sender and port indexes in the outs; when all ports pass, both outs
            // are 0.
            for (int i = 0; i < ledDisplayInfoList.Count; i++)
            {
                ILEDDisplayInfo displayInfo = ledDisplayInfoList[i];
                if (CheckScrReduInfoConflict(displayInfo, senderReduInfoList, out slaveSenderIndex, out slavePortIndex))
                    return false;
            }
            return true;
        }


        private bool CheckScrReduInfoConflict(ILEDDisplayInfo displayInfo, List<SenderRedundancyInfo> senderReduInfoList, out int slaveSenderIndex, out int slavePortIndex)
        {
            slaveSenderIndex = 0;
            slavePortIndex = 0;
            List<ScreenPortAddrInfo> portAddrList;
            displayInfo.GetScreenPortAddrInfo(out portAddrList);
            for (int i = 0; i < portAddrList.Count; i++)
            {
                byte senderIndex = portAddrList[i].SenderIndex;
                byte portIndex = portAddrList[i].PortIndex;
                SenderRedundancyInfo senderReduInfo;
                // A port counts as a conflict when CheckNetPortForScrCfg reports anything other
                // than Right for it against the backup list; the matched backup entry is not used
                // here.
                CommonCaculator.ScrNetPortValidType netPortExistTemp = CommonCaculator.CheckNetPortForScrCfg(senderIndex, portIndex, senderReduInfoList, out senderReduInfo);
                if (netPortExistTemp != CommonCaculator.ScrNetPortValidType.Right)
                {
                    slaveSenderIndex = senderIndex;
                    slavePortIndex = portIndex;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取所有控制器组成的列表
        /// </summary>
        public List<ScreenSenderAddrInfo> GetAllSenderInfo(List<ILEDDisplayInfo> oldDisplayList)
        {
            // Addresses are collected in first-seen order across all displays, skipping any that
            // List.Contains finds already present under the element type's equality.
            List<ScreenSenderAddrInfo> senderAddrs = new List<ScreenSenderAddrInfo>();
            for (int i = 0; i < oldDisplayList.Count; i++)
            {
                List<ScreenSenderAddrInfo> senderAddrInfos;
                oldDisplayList[i].GetScreenSenderAddrInfo(out senderAddrInfos);
                for (int j = 0; j < senderAddrInfos.Count; j++)
                {
                    if (!senderAddrs.Contains(senderAddrInfos[j]))
                        senderAddrs.Add(senderAddrInfos[j]);
                }
            }
            return senderAddrs;
        }
    }
}
