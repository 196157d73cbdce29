/*
 * Wraps the XCenterAPI singleton for XCenter controllers: it lists them, gathers detail, card,
 * version, IP, lock and cabinet data into an XxControllerInfo, and forwards per-IP commands such
 * as locking, bin upload, point-test reads and writes, restart and receiver card upgrade.
 * GetControllerList fills the ControllerXCenters cache, and every method that takes an IP string
 * finds its controller there by exact IP match. Those methods return a failure value (false, empty
 * string, null or a new LockState) until that cache holds entries. GetXxControllerHwInfo also
 * reaches two of those IP-based methods on M3 devices, so it depends on the cache too. Firmware
 * versions for M3 models listed in the hardware file come from an asynchronous callback bounded by
 * a timer.
 */
using AsyncDeviceSetting;

using Common.Log;
using Common.Model;

using Commom.Helper;

using FrameWork.GlobalCommon.CommonApplication;

using Newtonsoft.Json;

using Singleton;

using SI.ControllerMode;
using SI.ControllerMode.Enum;
using SI.ControllerMode.Equipment;
using SI.ControllerMode.XxController;
using SI.ControllerMode.XxController.XCenter;
using SI.MarsProxy;
using SI.MarsProxy.Mode;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;

namespace SI.ControllerNetworkLayer.XCenter
{
    /// <summary>
    /// XCenter服务
    /// </summary>
    public class XCenterService : AbstractService<XCenterService>
    {
        /// <summary>
        /// Read once from the asynchronous-device XML file when the type is first used, and shared
        /// by all instances; it may be null or empty, so each use checks it first.
        /// </summary>
        private static List<HardwareInfo> hardwareInfos = XmlHelper.ReadFromFile<List<HardwareInfo>>(ApplicationConstants.AsynDeviceFilePath);

        /// <summary>
        /// Cache of discovered controllers; only GetControllerList writes it, and the IP-based
        /// methods below look devices up in it.
        /// </summary>
        public List<ControllerXCenter> ControllerXCenters { get; set; }
        /// <summary>
        /// 获取XCenter服务列表
        /// </summary>
        /// <returns></returns>
        public List<ControllerXCenter> GetControllerList()
        {
            // Replaces the whole cache, so a controller missing from the new list can no longer be
            // reached by IP.
            ControllerXCenters = NormalSingleton<XCenterAPI>.Instance.GetControllerList();
            return ControllerXCenters;
        }
        /// <summary>
        /// 获取XCenter服务列表
        /// </summary>
        /// <returns></returns> 
        public List<ControllerXCenter> GetControllers() 
        {
            // Returns a fresh list without touching ControllerXCenters, so IP-based calls will not
            // see devices found this way.
            return NormalSingleton<XCenterAPI>.Instance.GetControllerList();
        }
        /// <summary>
        /// 获取XCenter硬件信息
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <param name="controllerInfo"></param>
        /// <param name="flag">是否全量获取，用来区分搜索时获取硬件信息</param>
        /// <param name="isRefresh">标志位，判断是否从控制器获取箱体信息</param>
        /// <returns></returns>
        public bool GetXxControllerHwInfo(ControllerXCenter deviceInfo, out XxControllerInfo controllerInfo, bool flag = true, bool isRefresh = true)
        {
            // Connection mode, IP and name are set before any device query, so even a false return
            // leaves the caller a usable identity.
            controllerInfo = new XxControllerInfo();
            bool isM3 = NormalSingleton<XCenterAPI>.Instance.IsM3(deviceInfo);
            controllerInfo.ConnectionMode = isM3 ? EquipmentConnectionMode.XCenterM3 : EquipmentConnectionMode.XCenter;
            controllerInfo.IsXCenter = true;
            controllerInfo.ControllerInfo = new ControllerDetailInfo();
            controllerInfo.ControllerInfo.IpAddress = deviceInfo.Ip;
            controllerInfo.ControllerInfo.CustomName = deviceInfo.Ip;

            // A null detail means nothing else is queried and the method falls to the final return
            // false.
            ControllerDetailInfo controllerDetailInfo = NormalSingleton<XCenterAPI>.Instance.GetDetail(deviceInfo);
            if (null != controllerDetailInfo)
            {
                controllerDetailInfo.IpAddress = deviceInfo.Ip;

                // An empty custom name falls back to the IP, matching the default set above.
                if (string.IsNullOrEmpty(controllerDetailInfo.CustomName))
                {
                    controllerDetailInfo.CustomName = controllerDetailInfo.IpAddress;
                }

                // From here the device's detail object replaces the placeholder, so later fields
                // are written into it.
                controllerInfo.ControllerInfo = controllerDetailInfo;

                controllerInfo.ModelId = controllerDetailInfo.ModelID;

                controllerInfo.ControllerInfo.Sn = controllerDetailInfo.Sn;

                // Card data is only read when the version query reports true; otherwise CardsInfo
                // is explicitly null.
                if (NormalSingleton<XCenterAPI>.Instance.GetHwVersion(deviceInfo))
                {
                    var cardInfos = NormalSingleton<XCenterAPI>.Instance.GetHwCards(deviceInfo);
                    controllerInfo.ControllerInfo.CardsInfo = cardInfos;
                }
                else
                {
                    controllerInfo.ControllerInfo.CardsInfo = null;
                }
                if (isM3)
                {
                    string firmware = string.Empty;
                    ushort modelId = controllerInfo.ModelId;
                    // The asynchronous version path is taken only when the model ID appears in the
                    // hardware file; any other M3 model is read through the send card instead.
                    if (null != hardwareInfos && hardwareInfos.Count > 0
                        && null != hardwareInfos.FirstOrDefault(r => r.ModuleID == modelId))
                    {
                        string sn = controllerInfo.ControllerInfo.Sn;
                        //获取版本
                        Task<string> versionResult = GetFirmwareVersionAsync(sn, 1000);
                        // Blocks the calling thread until the version arrives or the 1000 ms timer
                        // fires, whichever comes first; on timeout firmware is an empty string, so
                        // HwVersion ends with the module name and a trailing space.
                        versionResult.Wait();
                        firmware = versionResult.Result;
                        // Casting to NSCardType and calling ToString gives the enum member name,
                        // or the plain number if the ID is not a defined member.
                        string moduleName = ((NSCardType)controllerDetailInfo.ModelID).ToString();
                        controllerInfo.ControllerInfo.HwVersion = $"{moduleName} {firmware}";
                    }
                    else
                    {
                        SelfTestReadRequestCard requestV1 = new SelfTestReadRequestCard(0, 0, 68157444, 4, 0, 0);
                        // Depends on the ControllerXCenters cache; with an empty cache this
                        // returns an empty string and HwVersion is left as the detail supplied it.
                        string version32 = SendcardReadData(deviceInfo.Ip, requestV1);
                        byte[] verBytes = null;
                        if (!string.IsNullOrEmpty(version32))
                        {
                            verBytes = Convert.FromBase64String(version32);
                        }
                        // Any reply that is not exactly four bytes leaves HwVersion unchanged.
                        if (verBytes != null && verBytes.Length == 4)
                        {
                            string moduleName = ((NSCardType)controllerDetailInfo.ModelID).ToString();
                            controllerInfo.ControllerInfo.HwVersion = $"{moduleName} V{verBytes[0]}.{verBytes[1]}.{verBytes[2]}.{verBytes[3]}";
                        }
                    }
                }

                var ipAddressData = NormalSingleton<XCenterAPI>.Instance.GetHwIpAddress(deviceInfo);
                // Missing IP data is fatal only for non-M3 devices; M3 devices continue with a
                // fallback.
                if (null == ipAddressData && !isM3)
                {
                    return false;
                }

                // The fallback carries only the address, taken from the discovered device IP.
                controllerInfo.IpAddressData = ipAddressData ?? new IpAddressData() { Address = deviceInfo.Ip };

                // The lock is requested on every successful path, including the quick search path
                // below.
                var lockState = SetHwLock(deviceInfo, HwlockMode.Lock);
                controllerInfo.LockState = lockState;
                // When flag is false the result stops after identity, version, IP and lock data;
                // cabinet lists stay unset.
                if (false == flag)
                {
                    return true;
                }
                if (isM3)
                {
                    // Sends state op 1, which the MxPostCabinetStateOp summary describes as the
                    // configuration-exchange op, before cabinet data is read; the return value is
                    // ignored and the call needs the IP to be in the cache.
                    MxPostCabinetStateOp(deviceInfo.Ip, 1);
                }
                var cabinetBaseinfos = GetCabinetBaseinfo(deviceInfo);
                // Missing base info fails the whole call, whereas missing cabinet info below does
                // not.
                if (null == cabinetBaseinfos)
                {
                    return false;
                }
                List<string> users = new List<string>();
                foreach (JsonCabinetBasicProp basicProp in cabinetBaseinfos)
                {
                    users.Add(basicProp.UserVer);
                }
                // Sorts in place by Id, and the next two lines only alias the same list, so
                // CabinetBaseinfoList and CabinetBaseinfoListAll end up as one object.
                cabinetBaseinfos.Sort((basicProp1, basicProp2) => basicProp1.Id.CompareTo(basicProp2.Id));
                List<JsonCabinetBasicProp> cabinetBasicProps = null;
                cabinetBasicProps = cabinetBaseinfos;



                var cabinets = GetCabinet(deviceInfo);
                // A null cabinet list becomes empty so the result still succeeds with no cabinets.
                if (null == cabinets)
                {
                    cabinets = new List<JsonCabinetInfo>();
                }
                // Sorted in place by ID; as with base info, CabinetInfoList and CabinetInfoListAll
                // below refer to this same list, so changing one changes both.
                cabinets.Sort((cabinetInfo1, cabinetInfo2) => cabinetInfo1.ID.CompareTo(cabinetInfo2.ID));
                var jsonCabinetInfos = new List<JsonCabinetInfo>();
                jsonCabinetInfos = cabinets;

                controllerInfo.CabinetBaseinfoList = cabinetBasicProps;
                controllerInfo.CabinetBaseinfoListAll = cabinetBaseinfos;
                controllerInfo.CabinetInfoList = jsonCabinetInfos;
                controllerInfo.CabinetInfoListAll = cabinets;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 异步获取版本信息
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        private Task<string> GetFirmwareVersionAsync(string sn)
        {
            // Completed only from the callback's success branch; a failed lookup is logged and the
            // task stays pending, so callers should use the timed overload.
            var tcs = new TaskCompletionSource<string>();
            AsyncDeviceVersionmanager.getFirmwareVersion(sn, delegate (GetFirmwareVersionResult res)
            {
                if (res.IsSucess)
                {
                    // SetResult throws if the callback runs twice with success on the same source.
                    tcs.SetResult(res.FpgaVersion);
                }
                else
                {
                    LogHelper.WriteLog(new MsgInfo { Content = "异步设备获取版本号失败" });
                }
            }
            );
            return tcs.Task;
        }

        /// <summary>
        /// 异步获取版本信息，超时时间1000毫秒
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="timeout">超时时间毫秒</param>
        /// <returns></returns>
        private Task<string> GetFirmwareVersionAsync(string sn, int timeout)
        {
            // Whichever of the timer and the inner task finishes first sets the result;
            // TrySetResult makes the later one a no-op.
            var tcs = new TaskCompletionSource<string>();
            var getFirmware = GetFirmwareVersionAsync(sn);
            // A System.Timers.Timer raises Elapsed on a thread-pool thread, and it is stopped and
            // disposed by whichever side finishes first.
            Timer timer = new System.Timers.Timer(timeout);
            timer.Elapsed += delegate (object sender, ElapsedEventArgs args)
            {
                // Timeout gives an empty string rather than an exception, so callers cannot tell
                // it from an empty version.
                tcs.TrySetResult(string.Empty);
                timer.Stop();
                timer.Dispose();
            };
            timer.Start();
            // With OnlyOnRanToCompletion this continuation runs only when the inner task succeeds;
            // otherwise only the timer completes the result.
            getFirmware.ContinueWith(t =>
           {
               timer.Stop();
               timer.Dispose();
               if (t.IsFaulted) tcs.TrySetException(t.Exception);
               else if (t.IsCanceled) tcs.TrySetCanceled();
               else tcs.TrySetResult(t.Result);
           }, TaskContinuationOptions.OnlyOnRanToCompletion);

            return tcs.Task;
        }

        /// <summary>
        /// 获取箱体信息cabinet
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public List<JsonCabinetInfo> GetCabinet(ControllerXCenter info)
        {
            return NormalSingleton<XCenterAPI>.Instance.GetCabinet(info);
        }
        /// <summary>
        /// 获取服务器参数
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public List<XServerDisplayParams> GetXServerDisplayParams(string ip)
        {
            // Returns null rather than an empty list when the cache is empty.
            if (ControllerXCenters == null || ControllerXCenters.Count == 0)
            {
                return null;
            }
            // An IP not in the cache passes null on to XCenterAPI.
            return NormalSingleton<XCenterAPI>.Instance.GetXServerDisplayParams(ControllerXCenters.FirstOrDefault(r => r.Ip.Equals(ip)));
        }

        /// <summary>
        /// 获取二代协议的异形箱体的配置文件信息
        /// </summary>
        /// <param name="info"></param>
        /// <param name="idList"></param>
        /// <returns></returns>
        public List<IrregularCabinetReadInfo> GetCabinetBinRcfgx2(ControllerXCenter info, List<ulong> idList)
        {
            return NormalSingleton<XCenterAPI>.Instance.GetCabinetBinRcfgx2(info, idList);
        }

        /// <summary>
        /// 获取逐行参数表
        /// </summary>
        /// <returns></returns>
        public byte[] GetRunlineTable(string json)
        {
            return NormalSingleton<XCenterAPI>.Instance.GetRunlineTable(json);
        }

        /// <summary>
        /// 解析逐行参数
        /// </summary>
        /// <returns></returns>
        public string ParseRunlineTable(byte[] bin, byte[] runlinBin)
        {
            return NormalSingleton<XCenterAPI>.Instance.ParseRunlineTable(bin, runlinBin);
        }

        /// <summary>
        /// 获取箱体基础属性baseinfo
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public List<JsonCabinetBasicProp> GetCabinetBaseinfo(ControllerXCenter info)
        {
            return NormalSingleton<XCenterAPI>.Instance.GetCabinetBaseinfo(info);
        }


        #region 改变箱体状态
        /// <summary>
        ///  修改箱体状态，0激活狗，1进行配置信息交互，2开机后计算配置信息交互刷新上下行信息<br/>
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="op"></param>
        /// <returns></returns>
        public bool MxPostCabinetStateOp(string ip, int op)
        {
            if (ControllerXCenters == null || ControllerXCenters.Count == 0)
            {
                LogHelper.WriteLog(new MsgInfo { Content = $"刷新接收卡状态异常{ControllerXCenters?.Count}" });
                return false;
            }
            // Logs the cache count when empty; the null-conditional prints nothing for the count
            // when the cache is null.
            return NormalSingleton<XCenterAPI>.Instance.MxPostCabinetStateOp(ControllerXCenters.FirstOrDefault(r => r.Ip.Equals(ip)), op);
        }

        #endregion


        /// <summary>
        /// 定位箱体
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="cabinetId"></param>
        /// <param name="isInitial"></param>
        /// <returns></returns>
        public bool MxPostCabinetLocation(string ip, ulong cabinetId, bool isInitial)
        {
            if (ControllerXCenters == null || ControllerXCenters.Count == 0)
            {
                return false;
            }
            // An unmatched IP passes null as the controller to XCenterAPI.
            return NormalSingleton<XCenterAPI>.Instance.MxPostCabinetLocation(ControllerXCenters.FirstOrDefault(r => r.Ip.Equals(ip)), cabinetId, isInitial);
        }

        /// <summary>
        /// 查询、加锁、解锁
        /// </summary>
        /// <param name="hwlockMode"></param>
        /// <returns></returns>
        public LockState SetHwLock(ControllerXCenter info, HwlockMode hwlockMode, string json = "")
        {
            // The json argument defaults to an empty string and is passed through unchanged.
            return NormalSingleton<XCenterAPI>.Instance.SetHwLock(info, hwlockMode, json);
        }

        /// <summary>
        /// // 查询、加锁、解锁
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="hwlockMode"></param>
        /// <returns></returns>
        public LockState SetHwLock(string ip, HwlockMode hwlockMode, string json = "")
        {
            if (ControllerXCenters == null || ControllerXCenters.Count == 0)
            {

                // Returns a new default LockState instead of null, so callers can read it without
                // a null check.
                return new LockState();
            }
            return NormalSingleton<XCenterAPI>.Instance.SetHwLock(ControllerXCenters.FirstOrDefault(r => r.Ip.Equals(ip)), hwlockMode, json);
        }


        #region 推流
        /// <summary>
        /// 上传bin XCenter
        /// </summary>
        /// <param name="uploadBinInfo"></param>
        /// <returns></returns>
        public bool MxPutBinAsyncXCenter(string ip, List<ulong> idList, string bin, bool isRefreshCard = true)
        {
            if (ControllerXCenters == null || ControllerXCenters.Count == 0)
            {
                return false;
            }
            // isRefreshCard defaults to true and is forwarded unchanged.
            return NormalSingleton<XCenterAPI>.Instance.MxPutCabinetRvCardBinAsyncXCenter(ControllerXCenters.FirstOrDefault(r => r.Ip.Equals(ip)), idList, bin, isRefreshCard);

        }
        #endregion
        #region 点测
        /// <summary>
        /// 握手写
        /// </summary>
        /// <returns></returns>
        public bool WriteData(string ipAddress, SelfTestWriteRequestCard request, int clientTimeout)
        {
            if (ControllerXCenters == null || ControllerXCenters.Count == 0)
            {
                return false;
            }
            // A controller not found by IP is passed to XCenterAPI as null.
            return NormalSingleton<XCenterAPI>.Instance.Write(ControllerXCenters.FirstOrDefault(r => r.Ip.Equals(ipAddress)), request, clientTimeout);

        }
        /// <summary>
        /// 握手读
        /// </summary>
        /// <returns></returns>
        public string ReadData(string ipAddress, SelfTestReadRequestCard requestV1)
        {
            if (ControllerXCenters == null || ControllerXCenters.Count == 0)
            {
                // An empty string is the failure value here, the same value SendcardReadData
                // returns.
                return string.Empty;
            }
            return NormalSingleton<XCenterAPI>.Instance.Read(ControllerXCenters.FirstOrDefault(r => r.Ip.Equals(ipAddress)), requestV1);
        }
        /// <summary>
        /// 握手写
        /// </summary>
        /// <returns></returns>
        public bool SendcardWriteData(string ipAddress, SelfTestWriteRequestCard request, int clientTimeout)
        {
            if (ControllerXCenters == null || ControllerXCenters.Count == 0)
            {
                return false;
            }
            // Same lookup as WriteData but routed to the send card write call.
            return NormalSingleton<XCenterAPI>.Instance.WriteSendcard(ControllerXCenters.FirstOrDefault(r => r.Ip.Equals(ipAddress)), request, clientTimeout);

        }
        /// <summary>
        /// 握手读
        /// </summary>
        /// <returns></returns>
        public string SendcardReadData(string ipAddress, SelfTestReadRequestCard requestV1)
        {
            if (ControllerXCenters == null || ControllerXCenters.Count == 0)
            {
                return string.Empty;
            }
            // GetXxControllerHwInfo uses this for M3 version reads, so its result there also
            // depends on the cache.
            return NormalSingleton<XCenterAPI>.Instance.ReadSendcard(ControllerXCenters.FirstOrDefault(r => r.Ip.Equals(ipAddress)), requestV1);
        }
        #endregion

        /// <summary>
        /// 裂图
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="idList"></param>
        /// <returns></returns>
        public bool PutSolid(string ip, List<ulong> idList)
        {
            if (null == ControllerXCenters || ControllerXCenters.Count == 0)
            {
                return false;
            }
            // An empty idList is passed through unchanged; what it selects is decided by
            // XCenterAPI.
            return NormalSingleton<XCenterAPI>.Instance.MxPutSolidXCenter(ControllerXCenters.FirstOrDefault(r => r.Ip.Equals(ip)), idList);
        }

        /// <summary>
        /// 重启系统
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public bool PutReboot(string ip , List<ulong> idList)
        {
            if (null == ControllerXCenters || ControllerXCenters.Count == 0)
            {
                // Only this method and MxPostCabinetStateOp log when the cache is empty.
                LogHelper.WriteLog(new MsgInfo { Content = $"putreboot_IsXCenter_无设备", ErrLevel = ErrLevel.Error });
                return false;
            }
            return NormalSingleton<XCenterAPI>.Instance.MxPutRestartXCenter(ControllerXCenters.FirstOrDefault(r => r.Ip.Equals(ip)), idList);
        }

        /// <summary>
        /// 接收卡升级
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="idList"></param>
        /// <param name="moduleID"></param>
        /// <param name="fileBytes"></param>
        /// <returns></returns>
        public bool PutReceiverCardUpdate(string ip, List<ulong> idList, ushort moduleID, byte[] fileBytes)
        {
            if (null == ControllerXCenters || ControllerXCenters.Count == 0)
            {
                return false;
            }
            // The upgrade bytes and module ID are forwarded unchanged.
            return NormalSingleton<XCenterAPI>.Instance.PutReceiverCardUpdateXCenter(ControllerXCenters.FirstOrDefault(r => r.Ip.Equals(ip)), idList, moduleID, fileBytes);
        }


        #region 单据箱体参数
        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="controllerAddress"></param>
        /// <param name="jsonStr"></param>
        /// <returns></returns>
        public bool MxPutData(string ip, string jsonStr, string url)
        {
            // The call fails when nothing is selected.
            if (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count == 0)
            {
                // The selection check runs before the cache check, so an empty selection fails
                // even when controllers are cached.
                return false;
            }
            // An empty cache fails here before the URL or JSON is used.
            if (null == ControllerXCenters || ControllerXCenters.Count == 0)
            {
                return false;
            }

            // FirstOrDefault may give null when the device is not in the cache.
            return NormalSingleton<XCenterAPI>.Instance.MxPUT(ControllerXCenters.FirstOrDefault(r => r.Ip.Equals(ip)), jsonStr, url);
        }



        #endregion
    }
}
