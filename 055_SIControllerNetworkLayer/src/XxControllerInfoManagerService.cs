/*
 * Keeps a concurrent table of controller info keyed by IP address and gathers that info from
 * hardware. For network controllers, GetXxControllerHwInfo collects detail, protocol version,
 * output cards, IP settings and lock state through XxControllerHwController. It then optionally
 * reads cabinet lists and cuts them to the authorized cabinet count. For Mars equipment, it reads
 * firmware and port link states through the Mars proxy, then probes card indexes on each sender
 * and port until a read fails. AddControllerInfo fills the table, and GetControllerInfo, Check and
 * ControllerInfoList read it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Frame.Utilities.Helper;
using Newtonsoft.Json;
using Nova.SampleFrameWork.Log;
using SI.ControllerMode;
using SI.ControllerMode.Device;
using SI.ControllerMode.Enum;
using SI.ControllerMode.Equipment;
using SI.ControllerMode.XxController;
using Singleton;
using SI.ControllerNetworkLayer.XCenter;
using SI.MarsProxy;
using SI.MarsProxy.Commom;
using SI.MarsProxy.Mars;

namespace SI.ControllerNetworkLayer
{
    public class XxControllerInfoManagerService : Singleton.AbstractService<XxControllerInfoManagerService>
    {
        /// <summary>
        /// The key is ControllerInfo.IpAddress of the added entry, and ConcurrentDictionary lets
        /// threads add and read without extra locking.
        /// </summary>
        private ConcurrentDictionary<string, XxControllerInfo> _xxControllerInfoTable =
        new ConcurrentDictionary<string, XxControllerInfo>();

        private static string Tag = "XxControllerInfoManagerService";
        #region  获取全部连接控制器
        /// <summary>
        /// Builds a new list on each call, so adding to or removing from it leaves the table
        /// unchanged, though the entries are the same objects.
        /// </summary>
        public List<XxControllerInfo> ControllerInfoList
        {
            get
            {
                List<XxControllerInfo> controllerInfoList = new List<XxControllerInfo>();
                foreach (XxControllerInfo contain in _xxControllerInfoTable.Values)
                {
                    controllerInfoList.Add(contain);
                }
                return controllerInfoList;
            }
        }
        #endregion

        #region 清除所有连接信息
        public void Clear()
        {
            _xxControllerInfoTable.Clear();
        }
        #endregion
       
        #region 获取控制器信息
        public XxControllerInfo GetControllerInfo(string ip)
        {
            if (_xxControllerInfoTable.ContainsKey(ip))
            {
                return _xxControllerInfoTable[ip];
            }
            return null;
        }
        #endregion

        #region 检查控制器同步到发送箱的卡列表是否同步
        /// <summary>
        /// Returns false for an unknown IP or for the first receiver card id the controller can't
        /// resolve. A null or empty id list counts as synced for a known controller.
        /// </summary>
        public bool Check(string ip, List<ulong> receiverCardIdList)
        {
            if(receiverCardIdList == null)
            {
                receiverCardIdList = new List<ulong>();
            }
            XxControllerInfo xxControllerInfo = GetControllerInfo(ip);
            if(xxControllerInfo == null)
            {
                return false;
            }
            foreach(ulong receiverCardId in receiverCardIdList)
            {
                JsonCabinetBasicProp receiverCardBasicProp;
                JsonCabinetInfo receiverCardInfo;
                if(xxControllerInfo.GetReceiverCardInfo(receiverCardId, out receiverCardBasicProp, out receiverCardInfo) == false)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region 添加控制器
        /// <summary>
        /// An entry with the same IP is replaced; ControllerInfo must be non-null, since its
        /// IpAddress is read.
        /// </summary>
        public void AddControllerInfo(XxControllerInfo controllerInfo)
        {
            if(controllerInfo == null)
            {
                return;
            }
            _xxControllerInfoTable[controllerInfo.ControllerInfo.IpAddress] = controllerInfo;
        }
        #endregion

        #region 获取控制器硬件全部信息
        /// <summary>
        /// Fills controllerInfo step by step and always assigns a fresh object, even when it
        /// returns false. It fails if detail or IP address data can't be read, or, with flag true,
        /// if the cabinet base list is null. A missing lock state or card list doesn't fail it.
        /// With flag false, it returns before any cabinet reads.
        /// </summary>
        public bool GetXxControllerHwInfo(XxDeviceInfo deviceInfo, out XxControllerInfo controllerInfo, bool flag = true)
        {
            controllerInfo = new XxControllerInfo();
            ControllerDetailInfo controllerInfoHw = NormalSingleton<XxControllerHwController>.Instance.GetHw(deviceInfo);
            if (controllerInfoHw == null)
            {
                return false;
            }
            // The IP used to connect overrides whatever the device reports, so the table key
            // matches later lookups by that IP. An empty CustomName falls back to Name.
            controllerInfoHw.IpAddress = deviceInfo.Ip;
            if (string.IsNullOrEmpty(controllerInfoHw.CustomName))
            {
                controllerInfoHw.CustomName = controllerInfoHw.Name;
            }
            controllerInfo.ControllerInfo = controllerInfoHw;
            controllerInfo.ModelId = controllerInfoHw.ModelID;
            // Cards are requested only for protocol 1.1 or later (or XCenter). Otherwise CardsInfo
            // is null, and GetHwCards can also leave it null.
            var  hwVersion = NormalSingleton<XxControllerHwController>.Instance.GetHwVersion(deviceInfo);
            if( hwVersion == true)
            {
                var cards = NormalSingleton<XxControllerHwController>.Instance.GetHwCards(deviceInfo);
                controllerInfo.ControllerInfo.CardsInfo = cards;
            }else
            {
                controllerInfo.ControllerInfo.CardsInfo = null;
            }

            IpAddressData ipAddressData = NormalSingleton<XxControllerHwController>.Instance.GetHwIpAddress(deviceInfo.Ip);
            if( ipAddressData == null)
            {
                return false;
            }
            controllerInfo.ConnectionMode = deviceInfo.ConnectionMode;
            controllerInfo.IpAddressData = ipAddressData;
            // A failed lock query leaves LockState null without failing the call.
            LockState lockState = NormalSingleton<XxControllerHwController>.Instance.SetHwLock(deviceInfo.Ip,HwlockMode.Get);
            controllerInfo.LockState = lockState;
            //默认会获取箱体信息
            if (flag == false)
            {
                return true;
            }
            //进入调试模块
            NormalSingleton<XxControllerCabinetController>.Instance.MxPostCabinetStateOp(deviceInfo.Ip, 1);
            //获取已经连接箱体列表
            List<JsonCabinetBasicProp> cabinetBaseinfolist = NormalSingleton<XxControllerCabinetController>.Instance.GetCabinetBaseinfo(deviceInfo.Ip);
            // A null list fails the call even though controllerInfo already holds the detail, IP
            // and lock data.
            if (cabinetBaseinfolist == null)
            {
                return false;
            }
            List<string> userversList = new List<string>();
            foreach (JsonCabinetBasicProp item in cabinetBaseinfolist)
            {
                userversList.Add(item.UserVer);
            }
            //sort by id
            cabinetBaseinfolist.Sort((basicProp1, basicProp2) =>
            {
                return basicProp1.Id.CompareTo(basicProp2.Id);
            });

            List<JsonCabinetBasicProp> newCabinetBaseinfolist = new List<JsonCabinetBasicProp>();
            // For example, with 10 cabinets and HadAuthorizeCount 4, the first four by Id are
            // kept. A count of 0 or any negative value other than -1 makes count that value, so
            // the loop adds nothing.
            if (NormalSingleton<EquipmentAuthorizingService>.Instance.HadAuthorizeCount == -1)
            {
                //全部箱体已经授权
                newCabinetBaseinfolist = cabinetBaseinfolist;
            }
            else
            {
                var count = cabinetBaseinfolist.Count;
                if (count > NormalSingleton<EquipmentAuthorizingService>.Instance.HadAuthorizeCount)
                {
                    count = NormalSingleton<EquipmentAuthorizingService>.Instance.HadAuthorizeCount;
                }

                for (int i = 0; i < count; i++)
                {
                    newCabinetBaseinfolist.Add(cabinetBaseinfolist[i]);
                }
            }

            
            //获取已连接箱体最全信息
            List<JsonCabinetInfo> cabinetInfoList = NormalSingleton<XxControllerCabinetController>.Instance.GetCabinet(deviceInfo.Ip);
            // Unlike the base list, a null detail list isn't a failure and is treated as empty.
            if (cabinetInfoList == null)
            {
                cabinetInfoList = new List<JsonCabinetInfo>();
            }
            // The detail list is sorted by ID so that it truncates the same way as the base list.
            cabinetInfoList.Sort((cabinetInfo1, cabinetInfo2) =>
            {
                return cabinetInfo1.ID.CompareTo(cabinetInfo2.ID);
            });

            List<JsonCabinetInfo> newCabinetInfoList = new List<JsonCabinetInfo>();
            
            if (NormalSingleton<EquipmentAuthorizingService>.Instance.HadAuthorizeCount == -1)
            {
                //全部箱体已经授权
                newCabinetInfoList = cabinetInfoList;
            }
            else
            {
                var count = cabinetInfoList.Count;
                if (count > NormalSingleton<EquipmentAuthorizingService>.Instance.HadAuthorizeCount)
                {
                    count = NormalSingleton<EquipmentAuthorizingService>.Instance.HadAuthorizeCount;
                }

                for (int i = 0; i < count; i++)
                {
                    newCabinetInfoList.Add(cabinetInfoList[i]);
                }
            }
          
            // Both the truncated and full lists are stored; when HadAuthorizeCount is -1, each
            // pair refers to the same list instance.
            controllerInfo.CabinetBaseinfoList = newCabinetBaseinfolist;
            controllerInfo.CabinetBaseinfoListAll = cabinetBaseinfolist;
            controllerInfo.CabinetInfoList = newCabinetInfoList;
            controllerInfo.CabinetInfoListAll = cabinetInfoList;
            return true;
        }
        #endregion

        #region Mars控制器信息

        /// <summary>
        /// Builds controller info for a Mars-connected device, whose port name serves as both name
        /// and IP. The card list from GetScandBoards is bundled with it.
        /// </summary>
        public MarsController GetMarsControllerHwInfo(MarsProxy.Mode.Equipment equipment)
        {
            XxControllerInfo controllerInfo = new XxControllerInfo();
            controllerInfo.ConnectionMode = EquipmentConnectionMode.MARS;
            controllerInfo.ModelId = (ushort)equipment.ModelId;
            controllerInfo.ControllerInfo = new ControllerDetailInfo();
            controllerInfo.ControllerInfo.CustomName = equipment.PortName;
            controllerInfo.ControllerInfo.IpAddress = equipment.PortName;
              
            //获取发送箱固件版本
            byte[] data;
            // The version string is set only when exactly 4 bytes come back; otherwise HwVersion
            // keeps its default.
            LCTMarsServerProxy.Instance.ReadData(out data, 0x04100004, 4, equipment);
            if (data != null && data.Length == 4)
            {
                // ModuleID is parsed as a hex string, for example "1A" gives 26, then cast to the
                // card type enum. A value with no enum member prints as its number.
                var outputcardType = ((MarsProxy.Mode.NSCardType) (Convert.ToInt16(equipment.ModuleID, 16))).ToString();
                controllerInfo.ControllerInfo.HwVersion =
                    string.Format($"{outputcardType} " + "V{0}.{1}.{2}.{3}", data[0], data[1], data[2], data[3]);
            }
            // The Mars path makes no lock query, so it gets an empty LockState.
            controllerInfo.LockState = new LockState();
            //计算当前端口连接的接收卡列表
            List<MarsControllerEquipment> scanList = GetScandBoards(controllerInfo, equipment);
            MarsController marsController = new MarsController()
            {
                _xxControllerInfo = controllerInfo,
                _marsControllerEquipments = scanList
            };
            return marsController;
        }

        /// <summary>
        /// Same setup as GetMarsControllerHwInfo, but without the firmware read or card scan.
        /// </summary>
        public XxControllerInfo GetMarsControllerHwInfoNoCards(MarsProxy.Mode.Equipment equipment)
        {
            XxControllerInfo controllerInfo = new XxControllerInfo();
            controllerInfo.ConnectionMode = EquipmentConnectionMode.MARS;
            controllerInfo.ModelId = (ushort)equipment.ModelId;
            controllerInfo.ControllerInfo = new ControllerDetailInfo();
            controllerInfo.ControllerInfo.CustomName = equipment.PortName;
            controllerInfo.ControllerInfo.IpAddress = equipment.PortName;
            controllerInfo.LockState = new LockState();
            return controllerInfo;
        }

        //获取端口状态
        bool GetProtStates(int portNum, MarsProxy.Mode.Equipment equipment, ref List<int> linkStates)
        {
            //获取1-16号输出端口状态
            byte[] data;
            // Each of four bytes holds link bits for four ports in its low nibble, and the added
            // offsets of 0, 4, 8 and 12 give zero-based ports 0–15. For example, data[0x1f]=0x05
            // adds 0 and 2, and data[0x9f]=0x02 adds 5. The list comes out in ascending order.
            if (LCTMarsServerProxy.Instance.ReadData(out data, 0x02000000, 512, equipment, 0, 0, 5000))
            {
                var dat = data[0x1f] & 0x0f;
                linkStates.AddRange(GetLinkStates(dat));
                var dat2 = data[0x9f] & 0x0f;
                linkStates.AddRange(GetLinkStates(dat2).Select((x) => x + 4));
                var dat3 = data[0x126] & 0x0f;
                linkStates.AddRange(GetLinkStates(dat3).Select((x) => x + 8));
                var dat4 = data[0x127] & 0x0f;
                linkStates.AddRange(GetLinkStates(dat4).Select((x) => x + 12));

                // Above 16 ports, a second 4-byte read adds ports 16–31 in the same way. Either
                // failed read returns false, possibly after partial entries were added.
                if (portNum > 16)
                {
                    if (LCTMarsServerProxy.Instance.ReadData(out data, 0x02010000, 4, equipment))
                    {
                        dat = data[0x00] & 0x0f;
                        linkStates.AddRange(GetLinkStates(dat).Select((x) => x + 16));

                        dat2 = data[0x01] & 0x0f;
                        linkStates.AddRange(GetLinkStates(dat2).Select((x) => x + 20));

                        dat3 = data[0x02] & 0x0f;
                        linkStates.AddRange(GetLinkStates(dat3).Select((x) => x + 24));

                        dat4 = data[0x03] & 0x0f;
                        linkStates.AddRange(GetLinkStates(dat4).Select((x) => x + 28));
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        //获取单机卡列表
        public List<MarsControllerEquipment> GetScandBoards(XxControllerInfo controllerInfo, MarsProxy.Mode.Equipment equipment)
        {
            // With more than one sender, every port is probed without checking its links.
            if (equipment.Count > 1)
            {
                return GetScandBoardsHSeries(controllerInfo, equipment);
            }

            var maxPortNum = PortNumHelper.GetPortNumber(equipment.ModelId);
            List<MarsControllerEquipment> scanList = new List<MarsControllerEquipment>();
            List<int> linkStates = new List<int>();
            //获取1-16/1-32号输出端口状态
            if (!GetProtStates(maxPortNum, equipment, ref linkStates))
                return scanList;
            // With equipment.Count 1, only sender index 0 is scanned.
            for (byte i = 0; i < equipment.Count; i++)
            {
                for (byte portIndex = 0; portIndex < linkStates.Count; portIndex++)
                {
                    // Link states are ascending, so the first port at or above maxPortNum ends the
                    // loop. For example, with maxPortNum 20 and links [1, 18, 21, 25], ports 1 and
                    // 18 are probed.
                    if (linkStates[portIndex] >= maxPortNum)
                    {
                        break;
                    }
                    else
                    {
                        GetCards(controllerInfo, equipment, scanList, i, (byte)linkStates[portIndex]);
                    }
                }
            }
            return scanList;
        }

        //获取H系列单机卡列表
        public List<MarsControllerEquipment> GetScandBoardsHSeries(XxControllerInfo controllerInfo, MarsProxy.Mode.Equipment equipment)
        {
            var maxPortNum = PortNumHelper.GetPortNumber(equipment.ModelId);
            List<MarsControllerEquipment> scanList = new List<MarsControllerEquipment>();

            for (byte i = 0; i < equipment.Count; i++)
            {
                for (byte portIndex = 0; portIndex < maxPortNum; portIndex++)
                {
                    GetCards(controllerInfo, equipment, scanList, i, (byte)portIndex);
                }
            }
            return scanList;
        }

        //获取指定端口可用卡列表
        private static void GetCards(XxControllerInfo controllerInfo, MarsProxy.Mode.Equipment equipment,
            List<MarsControllerEquipment> scanList, byte j, byte i)
        {
            ushort cardIndex = 0;
            bool flag = true;
            while (flag)
            {
                //a 获取模组类型
                byte[] data;
                flag = LCTMarsServerProxy.Instance.ReadData(out data, 0x000000, 16, equipment, i, cardIndex, 500, "", j, 1);
                if (flag)
                {
                    //a.1 软件版本
                    var SoftwareVersion = "";
                    byte[] infoHeader;
                    // If this header read fails, SoftwareVersion stays empty.
                    if (
                        LCTMarsServerProxy.Instance.ReadData(out infoHeader, 0x08000000, 0x100, equipment, i, cardIndex, 500, "", j, 1)
                        )
                    {
                        // Each byte prints as unpadded lowercase hex, so 0x01, 0x0A, 0x00, 0x10
                        // give "1.a.0.10".
                        SoftwareVersion = infoHeader[0x04].ToString("x") + "." + infoHeader[0x05].ToString("x") + "." +
                                          infoHeader[0x06].ToString("x") + "." + infoHeader[0x07].ToString("x");
                    }
                    //a.2 硬件版本
                    var hwversionStr = infoHeader == null ? "" : System.Text.Encoding.ASCII.GetString(infoHeader.Skip(8).ToArray()).Trim().Replace("\0", "");
                    // Little-endian: data[0]=0x34 and data[1]=0x12 give 0x1234.
                    var moduleID = (ushort)((data[0]) | (data[1] << 8));
                    var cardName = NormalSingleton<ScanBoardProgramVersionReader>.Instance.GetScanBoardNameByModuleID(moduleID, hwversionStr);
                    if (string.IsNullOrWhiteSpace(cardName))
                    {
                        cardName = "unknown";
                    }
                    JsonCabinetInfo cabInfo = new JsonCabinetInfo();
                    byte[] cabInfoHeader;
                    // flag now takes this read's result. If the read fails, the card is still
                    // added with unknown manufacturer and type, and the while loop stops after it.
                    flag = LCTMarsServerProxy.Instance.ReadData(out cabInfoHeader, 0x06000200, 0x100, equipment, i, cardIndex, 500, "", j, 1);
                    // A first byte of 0x5A marks a filled cabinet header; manufacturer and type
                    // are 32-byte ASCII fields at 0xA0 and 0xC0.
                    if (flag && cabInfoHeader[0] == 0x5A)
                    {
                        cabInfo.Manufacture = System.Text.Encoding.ASCII.GetString(cabInfoHeader.Skip(0xA0).Take(32).ToArray()).Trim();
                        cabInfo.CabType = System.Text.Encoding.ASCII.GetString(cabInfoHeader.Skip(0xC0).Take(32).ToArray()).Trim();
                    }
                    else
                    {
                        cabInfo.Manufacture = "unknown";
                        cabInfo.CabType = "unknown";
                    }
                    cabInfo.RvCardName = cardName;
                    // OutputId holds the port index, not the sender index.
                    cabInfo.OutputId = i;
                    cabInfo.Index = cardIndex;

                    JsonCabinetBasicProp props = new JsonCabinetBasicProp();
                    props.ModelId = moduleID;
                    props.UserVer = SoftwareVersion;
                    MarsControllerEquipment equipment1 = new MarsControllerEquipment(controllerInfo, cabInfo, props);
                    // Makes ids unique per sender, port and card, for example "<name>_0_2_1" for
                    // sender 0, port 2, card 1.
                    equipment1.Id2 = controllerInfo.ControllerInfo.CustomName +
                                     string.Format("_{0}_{1}_{2}", j, i, cardIndex);
                    equipment1.SenderIndex = j;
                    scanList.Add(equipment1);
                }
                cardIndex++;
            }
        }
        //获取端口状态
        private static List<int> GetLinkStates(int link1_4)
        {
            List<int> states = new List<int>();
            if ((link1_4 & 0x01) == 0x01)
            {
                states.Add(0);
            }
            if ((link1_4 >> 1 & 0x01) == 0x01)
            {
                states.Add(1);
            }
            if ((link1_4 >> 2 & 0x01) == 0x01)
            {
                states.Add(2);
            }
            if ((link1_4 >> 3 & 0x01) == 0x01)
            {
                states.Add(3);
            }
            return states;
        }
        #endregion

        #region 获取控制器上锁状态
        /// <summary>
        /// Uses SetHwLock in Get mode, so XCenter forwarding and the null result for an unknown IP
        /// apply here too.
        /// </summary>
        public LockState GetLockState(string ip)
        {
            return NormalSingleton<XxControllerHwController>.Instance.SetHwLock(ip, HwlockMode.Get);
        }
        #endregion
    }
}
