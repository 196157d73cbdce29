/*
 * Applies a screen configuration file to the sender on one port. Send checks that the file exists,
 * resolves the card type from the proxy's equipment table, and loads the display list. It then
 * reads redundancy info and builds a ScreenSendInfo through GetReadyData, which also queries the
 * device for link state and feature flags. Next it reads the screens currently stored in hardware
 * and copies their UUIDs onto the loaded screens by position; it refuses to go on when the read
 * fails or the two counts differ. Only then is the work handed to ScreenManager, whose state is
 * returned.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LCT.Utils.Models;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.HWConfigAccessor.Accessors.CommonInfoAccessor;
using SyveTra.GigabitSystem.Log;
using BaseDataManager;
using BaseDataManager.DataManager;
using HardwareFunctionManager.Mode;
using LCT.Global.Global;
using SyveTra.Message.Client;
using Nova.Lct.Framework.Common;
using ScreenLineManager.FileOperation;
using ScreenLineManager.Mode;
using SendCardManager._220w;
using SendCardManager.Redu;

namespace ScreenLineManager
{
    /// <summary>
    /// 进行配屏的入口
    /// </summary>
    public class ScrScreen
    {
        /// <summary>
        /// 配置文件的读驱动
        /// </summary>
        readonly private ScreenFileLoad _screenFileLoad = new ScreenFileLoad();


        /// <summary>
        /// 进行配屏
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="serverProxy">配屏代理</param>
        /// <param name="selectedPortName">端口名称</param>
        /// <param name="callBack">配屏类型</param>
        /// <returns>返回读取配屏文件的结果</returns>
        public ScreenState Send(string filePath,
            ILCTServerBaseProxy serverProxy, string selectedPortName, SaveCallBack callBack)
        {
            //0. 检查文件是否可以打开
            if (File.Exists(filePath) == false)
            {
                // Returns before any hardware access when the path does not exist.
                return ScreenState.FileNoExsit;
            }

            //1. 读发送卡的型号信息
            NSCardType tp = NSCardType.NV3;
            // A port missing from the equipment table falls back to the NV3 default card type.
            if (serverProxy.EquipmentTable.ContainsKey(selectedPortName))
            {
                tp = CustomTransform.ModelIdToNSCarType((int)serverProxy.EquipmentTable[selectedPortName].ModuleID);
            }

            //2. 读配置文件, 
            List<ILEDDisplayInfo> displayList = new List<ILEDDisplayInfo>();
            //2.1 读配置文件
            if (!_screenFileLoad.Load(filePath, tp, serverProxy,
                selectedPortName, ref displayList))
            {
                // The loader fills displayList by ref; a false result ends the send with LoadFail.
                return ScreenState.LoadFail;
            }

            //3. 改造配置文件
            //3.1 读冗余发送口的信息

            List<SenderRedundancyInfo> senderReduInfoList =
                  new ReduManager().GetSenderReduInfoList(serverProxy, selectedPortName);
            //3.2 计算配屏需要的所有数据
            ScreenSendInfo mode = GetReadyData(serverProxy, selectedPortName,
                                              tp, displayList, senderReduInfoList);
            //4. 跳转到具体的格式
            var screenCfg = new ScreenInfoAccessorNew(serverProxy, tp.GetHashCode(), selectedPortName);
            // GetReadyData has already queried the device before this read, so those queries
            // happen even when the stored screens are rejected below.
            var obj = screenCfg.LoadDviScreenInfoFromHW();
            // A failed reply and a payload that is not a ScreenDviInfoObj both give
            // ReadScreenFail; an empty stored list gives CloudScreenFileErr.
            if( obj.ReplyPackageResult == ReplyPackageResult.Success)
            {
                var screenInfo = ( obj.GetDataObject as ScreenDviInfoObj);
                if (screenInfo != null)
                {
                    if (screenInfo?.DisplayInfoList?.Count > 0)
                    {
                        //improving 这里对云平台那里计算的 UUID 会不一样. 如果数量一样,把当前UUID赋值给配屏结构体, 后续下发不影响云平台
                        if (screenInfo?.DisplayInfoList?.Count == displayList?.Count)
                        {
                            // UUIDs are copied only when both lists have the same length; for
                            // example, 3 stored and 3 loaded proceeds, while 3 stored and 2 loaded
                            // returns CloudScreenFileErr.
                            SetUUID(screenInfo.DisplayInfoList, displayList);
                        }
                        else
                        {
                            SystemLogCtrl.Error("云端下发的配屏文件数量与实际不一样，不允许下发，此时UUID是会变化的");
                            return ScreenState.CloudScreenFileErr;
                        }
                    }
                    else
                    {
                        SystemLogCtrl.Error("云端下发的配屏文件未解析到屏体");
                        return ScreenState.CloudScreenFileErr;
                    }
                }
                else
                {
                    SystemLogCtrl.Error("下发配屏，此时UUID是会变化的");
                    return ScreenState.ReadScreenFail;
                }
            }
            else
            {
                SystemLogCtrl.Error("下发配屏，此时UUID是会变化的");
                return ScreenState.ReadScreenFail;
            }
            // The mode was built before the hardware read, but it holds the same displayList
            // object, so the UUIDs set above reach the manager.
            ScreenManager sm = new ScreenManager(mode);

            var resutl = sm.SendScreen(callBack);
            return resutl;
        }

        private void SetUUID(List<ILEDDisplayInfo> read, List<ILEDDisplayInfo> load)
        {

            // Copies by position, and only into screens whose UUID is null or empty. For example,
            // if load[1] has no UUID and read has at least 2 entries, load[1] takes read[1].UUID,
            // while loaded screens that already have one keep it. A null load list skips the loop.
            for (int index = 0; index < load?.Count; index++)
            {
                if (string.IsNullOrEmpty(load[index].UUID) && read != null && read.Count > index)
                {
                    load[index].UUID = read[index].UUID;
                }
            }
        }

        /// <summary>
        /// 配置屏特性
        /// </summary>
        /// <param name="serverProxy"></param>
        ///<param name="selectedPortName"></param>
        /// <param name="hwDeviceType"></param>
        /// <param name="displayList"></param>
        /// <param name="SenderReduInfoList"></param>
        /// <returns></returns>
        private ScreenSendInfo GetReadyData(ILCTServerBaseProxy serverProxy,string selectedPortName,
            NSCardType hwDeviceType, List<ILEDDisplayInfo> displayList, List<SenderRedundancyInfo> SenderReduInfoList)
        {
            ScreenSendInfo writeInfoObj = new ScreenSendInfo();
            writeInfoObj.ServerProxy = serverProxy;
            writeInfoObj.SelectedPortName = selectedPortName;
            writeInfoObj.GraphicsDviInf = new GraphicsDVIPortInfo();
            //BugID:0001124,TCON配制屏后视效发送盒底色为白色，配制屏前底色未黑色
            writeInfoObj.GraphicsDviInf.GraphicsWidth = (ushort)3840;
            writeInfoObj.GraphicsDviInf.GraphicsHeight = (ushort)2160;
            writeInfoObj.HwDeviceType = hwDeviceType;
            writeInfoObj.DisplayList = displayList;
            writeInfoObj.SenderProp = new SenderProperty();
            // ModalID carries the card type's numeric value.
            writeInfoObj.SenderProp.ModalID = (int)hwDeviceType;
            writeInfoObj.SenderReduInfoList = SenderReduInfoList;
            DeviceConfigManager deviceConfig = new DeviceConfigManager(selectedPortName, serverProxy);
            // The scan board position is fetched only when the sender reports a link; if that
            // fetch fails, the flag turns false and the unlinked path is taken.
            bool isLink = deviceConfig.ReadSenderLink();
            var sbPosition = new ScanBoardPositionNew();
            if (isLink)
            {
                isLink = deviceConfig.GetSBPosition(out sbPosition);
            }
            // Device state is reset after the link checks and before the function reads below.
            deviceConfig.RestDeviceState();
            if (isLink)
            {
                // The boolean passed is true exactly when no linked position was obtained.
                deviceConfig.ReadScandBoardFunction(sbPosition, false );
            }
            else
            {
                deviceConfig.ReadScandBoardFunction(sbPosition, true);
            }
            GetSendersFun(deviceConfig, sbPosition);


            // These flags are read from the shared ComPortData instance after the function reads
            // above; each key must be present in its dictionary or the indexer throws.
            writeInfoObj.IsFreeRouting = ComPortData.Instance.ScanBoardInfo.SenderInfo.SenderFunctionDic[SendFunction.FreeRouting];
            writeInfoObj.SupportHDR10ScanGamma = ComPortData.Instance.ScanBoardInfo.SenderInfo.SenderFunctionDic[SendFunction.SendScanHDR10BitGamma];
            writeInfoObj.SupportScanHDR10BitGamma = ComPortData.Instance.ScanBoardInfo.ScanFunctionDic[ScanFunction.ScanHDR10BitGamma];
            CurWorkMode curWorkMode = new CurWorkMode();
            // When the sender supports two-million-pixel mode, the current work mode is read from
            // the device and stored both in CommonGlobal.TwoMillionMode and in the mode. Otherwise
            // the mode gets Unknown and the global is left as it was.
            if (ComPortData.Instance.ScanBoardInfo.SenderInfo.SenderFunctionDic[SendFunction.TwoMillionPixelSend])
            {
                new MargeLoadContext(serverProxy, selectedPortName).GetSendWorkMode(ref curWorkMode);
                CommonGlobal.TwoMillionMode = curWorkMode;
                writeInfoObj.LoadWork = curWorkMode;
            }
            else
            {
                writeInfoObj.LoadWork = CurWorkMode.Unknown;
            }

            return writeInfoObj;
        }

        /// <summary>
        /// 读取端口下的发送卡模式
        /// </summary>
        /// <param name="deviceConfig"></param>
        /// <param name="scanBoardPosition"></param>
        void GetSendersFun(DeviceConfigManager deviceConfig, ScanBoardPositionNew scanBoardPosition)
        {
            // Reads the sender functions for the given position through the device config manager.
            deviceConfig.ReadSenderFunction(scanBoardPosition );
        }
    }


}
