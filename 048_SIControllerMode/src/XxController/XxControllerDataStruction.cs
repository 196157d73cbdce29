/*
 * Defines the JSON shapes used to talk to a controller: controller and card identity, per-cabinet
 * basic records, display-parameter and generic response wrappers, network and lock state, and
 * register read/write requests. XxControllerInfo gathers one controller's data in one object, and
 * its GetReceiverCardInfo joins the basic-record list and the display-info list by receiver card
 * id. The self-test request classes fix their fields in constructors, encode write payloads as
 * Base64, and differ in key names, field types and broadcast handling, so each must be built for
 * the interface it is sent to.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SI.ControllerMode.Equipment;

namespace SI.ControllerMode.XxController
{
    /// <summary>
    /// Basic record for one receiver card; GetReceiverCardInfo matches Id against the requested
    /// receiver card id.
    /// </summary>
    public class JsonCabinetBasicProp
    {
        /// <summary>
        /// With duplicate ids in CabinetBaseinfoList, GetReceiverCardInfo returns the first one in
        /// list order.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public ulong Id { get; set; }
        [JsonProperty(PropertyName = "macAddr")]
        public string MacAddr { get; set; }
        /// <summary>
        /// Unsigned 16-bit, so only model ids from 0 to 65535 fit here, unlike the int ModelId in
        /// ChildCardInfo.
        /// </summary>
        [JsonProperty(PropertyName = "modelID")]
        public UInt16 ModelId { get; set; }
        [JsonProperty(PropertyName = "userVer")]
        public string UserVer { get; set; }
    }

    /// <summary>
    /// One card of a controller, gathered in ControllerDetailInfo.CardsInfo; hardware and firmware
    /// versions share the HardVersion shape.
    /// </summary>
    public class ChildCardInfo
    {
        /// <summary>
        /// 卡的ID
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        /// <summary>
        /// 模式ID
        /// </summary>
        [JsonProperty(PropertyName = "modelId")]
        public int ModelId { get; set; }
        /// <summary>
        /// 卡槽插槽ID,按照相对顺序进行排序，从0开始， -1表示处理器
        /// </summary>
        [JsonProperty(PropertyName = "slotId")]
        public int SlotId { get; set; }
        /// <summary>
        /// 硬件POST的卡槽ID
        /// </summary>
        [JsonProperty(PropertyName = "hwSlotId")]
        public int HwSlotId { get; set; }
        /// <summary>
        /// 卡类型
        /// </summary>
        [JsonProperty(PropertyName = "cardType")]
        public int CardType { get; set; }
        /// <summary>
        /// 卡的状态
        /// </summary>
        [JsonProperty(PropertyName = "cardStatus")]
        public int CardStatus { get; set; }
        /// <summary>
        /// 序列号
        /// </summary>
        [JsonProperty(PropertyName = "sn")]
        public string SN { get; set; }

        /// <summary>
        /// 硬件版本号
        /// </summary>
        [JsonProperty(PropertyName = "hardwareVersion")]
        public HardVersion HardwareVersion { get; set; }

        /// <summary>
        /// 固件版本号
        /// </summary>
        [JsonProperty(PropertyName = "firmwareVersion")]
        public HardVersion FirmwareVersion { get; set; }
    }

    /// <summary>
    /// Every field, including the file count, is a string, so numeric comparisons must parse the
    /// text first.
    /// </summary>
    public class HardVersion
    {
        /// <summary>
        /// 版本名
        /// </summary>
        [JsonProperty(PropertyName = "versionName")]
        public string VersionName { get; set; }
        /// <summary>
        /// 版本号
        /// </summary>
        [JsonProperty(PropertyName = "versionNumber")]
        public string VersionNumber { get; set; }
        /// <summary>
        /// 版本描述
        /// </summary>
        [JsonProperty(PropertyName = "versionRemark")]
        public string VersionRemark { get; set; }
        /// <summary>
        ///固件文件个数 
        /// </summary>
        [JsonProperty(PropertyName = "fileNum")]
        public string FileNum {get;set;}
    }
    /// <summary>
    /// Identity and capability data of one controller; the JSON key "ip" is read into IpAddress.
    /// </summary>
    public class ControllerDetailInfo
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "customName")]
        public string CustomName { get; set; }
        /// <summary>
        /// Uses the same unsigned 16-bit range as XxControllerInfo.ModelId.
        /// </summary>
        [JsonProperty(PropertyName = "modelID")]
        public UInt16 ModelID { get; set; }
        [JsonProperty(PropertyName = "sn")]
        public string Sn { get; set; }
        [JsonProperty(PropertyName = "hwVersion")]
        public string HwVersion { get; set; }
        [JsonProperty(PropertyName = "ip")]
        public string IpAddress { get; set; }
        //设备类型
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }
        //设备能力
        [JsonProperty(PropertyName = "capability")]
        public DeviceCapability Capability { get; set; }

        /// <summary>
        /// Has no JsonProperty attribute, so with default serializer settings the key is the
        /// property name "CardsInfo" itself.
        /// </summary>
        public List<ChildCardInfo> CardsInfo { get; set; }
    }


    /// <summary>
    /// 机柜整体信息
    /// </summary>
    public class MarsController
    {
        /// <summary>
        /// Pairs one controller's info with its list of equipment entries; both properties keep
        /// their underscore names as JSON keys.
        /// </summary>
        public XxControllerInfo _xxControllerInfo { get; set; }

        public List<MarsControllerEquipment> _marsControllerEquipments { get; set; }
    }

    /// <summary>
    /// 大屏矫正效果
    /// </summary>
    public class XServerCorrentionEffectSwitch
    {
        /// <summary>
        /// 【色品共存】开启标志
        /// </summary>
        [JsonProperty("chromaSwitchEnable")]
        public bool ChromaSwitchEnable { get; set; }

        /// <summary>
        /// 【多层混叠】开启标志
        /// </summary>
        [JsonProperty("multilayerSwitchEnable")]
        public bool MultilayerSwitchEnable { get; set; }

        /// <summary>
        /// 【低灰优化】开启标志
        /// </summary>
        [JsonProperty("lowGraySwitchEnable")]
        public bool LowGraySwitchEnable { get; set; }

        /// <summary>
        /// 【限亮矫正】开启标志
        /// </summary>
        [JsonProperty("brightnessCorrectionSwitchEnable")]
        public bool BrightnessCorrectionSwitchEnable { get; set; }
    }

    /// <summary>
    /// 显示参数响应结构
    /// </summary>
    public class XServerDisplayParams
    {
        /// <summary>
        /// Same unsigned 64-bit id type as JsonCabinetBasicProp.Id, so the two can be compared
        /// directly.
        /// </summary>
        [JsonProperty("cabinetID")]
        public ulong CabinetID { get; set; }

        /// <summary>
        /// 全局总开关
        /// </summary>
        [JsonProperty("correctionSwitch")]
        public bool CorrectionSwitch { get; set; }

        /// <summary>
        /// 矫正效果独立开关
        /// </summary>
        [JsonProperty("correctionEffectSwitch")]
        public XServerCorrentionEffectSwitch CorrectionEffectSwitch { get; set; }

        //边缘矫正开关：表示发送普通模式（亮度+灰度校正）和边沿校正模式（亮度+灰度+边沿）模式类型给控制器让下发对应的数据包是 EdgecorrectOpen

        [JsonProperty("edgeCorrectionSwitch")]
        public bool EdgeCorrectionSwitch { get; set; }
    }

    /// <summary>
    /// 大屏返回结果
    /// </summary>
    public class XServerResponse<T>
    {

        /// <summary>
        /// 返回码 0-成功，否则异常
        /// </summary>
        [JsonProperty("code")]
        public int Code { get; set; }

        /// <summary>
        /// Payload of type T; when Code is non-zero, Message is the field left to report the
        /// failure, and Data may hold only its default.
        /// </summary>
        [JsonProperty("data")]
        public T Data { get; set; }


        /// <summary>
        /// Text returned beside Code, read together with it when the call fails.
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// 屏幕信息
    /// </summary>
    public class XServerScreenInfo
    {
        /// <summary>
        /// 当前刷新率
        /// </summary>
        [JsonProperty("currentFrameRate")]
        public double CurrentFrameRate { get; set; }
    }

    /// <summary>
    /// 控制器设备信息类，在web登陆后返回
    /// </summary>
    public class XxControllerInfo
    {
        /// <summary>
        /// Controller identity and cards, filled after web login.
        /// </summary>
        public ControllerDetailInfo ControllerInfo { get; set; }

        /// <summary>
        /// Network settings of the controller: address, mask, gateway and DNS list.
        /// </summary>
        public IpAddressData IpAddressData { get; set; }

        /// <summary>
        /// 基本信息
        /// </summary>
        public List<JsonCabinetBasicProp> CabinetBaseinfoList { get; set; }
        /// <summary>
        /// 基本信息 全部打包
        /// </summary>
        public List<JsonCabinetBasicProp> CabinetBaseinfoListAll { get; set; }
        /// <summary>
        /// 其他显示数据信息
        /// </summary>
        public List<JsonCabinetInfo> CabinetInfoList { get; set; }

        /// <summary>
        /// Companion of CabinetBaseinfoListAll; GetReceiverCardInfo searches only the non-All
        /// lists, so ids present only here are not found.
        /// </summary>
        public List<JsonCabinetInfo> CabinetInfoListAll { get; set; }

        /// <summary>
        /// How the controller is reached; XxDeviceInfo carries the same value but keeps it out of
        /// JSON.
        /// </summary>
        public EquipmentConnectionMode ConnectionMode { get; set; }

        /// <summary>
        /// 控制器型号ID
        /// </summary>
        public UInt16 ModelId { get; set; }
        /// <summary>
        /// user 服务器型号标记
        /// </summary>
        public bool IsUserver { get; set; }

        /// <summary>
        /// xcenter 设备类型
        /// </summary>
        public bool IsXCenter { get; set; }
        /// <summary>
        /// 异步返回显示参数 type 100
        /// </summary>
        public bool IsAsynDevice { get; set; }

        /// <summary>
        /// 控制器序列号
        /// </summary>
        public string Sn { get; set; }

        /// <summary>
        /// 根据接收卡ID找到响应的基本信息和显示参数
        /// </summary>
        /// <param name="receiverCardId"></param>
        /// <param name="cabinetBaseinfo"></param>
        /// <param name="cabinetInfo"></param>
        /// <returns>若成功返回true 失败返回false</returns>
        public bool GetReceiverCardInfo(ulong receiverCardId, out JsonCabinetBasicProp cabinetBaseinfo, out JsonCabinetInfo cabinetInfo)
        {
            // Both out values are cleared first so every early return hands back null, as C# needs
            // out parameters assigned on all paths.
            cabinetBaseinfo = null;
            cabinetInfo = null;
            // Either list null or empty ends the lookup with false before any search, even if the
            // other list holds the id.
            if (this.CabinetBaseinfoList == null || this.CabinetBaseinfoList.Count == 0)
            {
                return false;
            }
            if (this.CabinetInfoList == null || this.CabinetInfoList.Count == 0)
            {
                return false;
            }

            // Linear scan; break stops at the first match, so the cost is at most one pass over
            // the list.
            foreach (var item in this.CabinetBaseinfoList)
            {
                if (item.Id == receiverCardId)
                {
                    cabinetBaseinfo = item;
                    break;
                }
            }

            // Searched independently of the first loop; for id 5 found only in
            // CabinetBaseinfoList, cabinetBaseinfo keeps that entry, cabinetInfo stays null and
            // the method returns false, so callers must check the result and not the out values.
            foreach (var item in this.CabinetInfoList)
            {
                if (item.ID == receiverCardId)
                {
                    cabinetInfo = item;
                    break;
                }
            }
            // True only when the id was found in both lists.
            return cabinetBaseinfo != null && cabinetInfo != null;
        }

        /// <summary>
        /// Starts as a fresh LockState, so a newly built object has Locked 0 and Ip null rather
        /// than a null lock.
        /// </summary>
        public LockState LockState { get; set; } = new LockState();
    }

    /// <summary>
    /// 设备能力集
    /// </summary>
    public class DeviceCapability
    {
        //设备类型
        [JsonProperty(PropertyName = "deviceType" )]
        public int DeviceType { get; set; }
        //亮度校正开关
        [JsonProperty(PropertyName = "ABL")]
        public bool ABL { get; set; }
        //线条矫正开关
        [JsonProperty("smartHWScreen")]
        public bool SmartHWScreen { get; set; }
    }

    /// <summary>
    /// ip
    /// </summary>
    public class IpAddressData
    {
        /// <summary>
        /// Address, mask and gateway are kept as text; no format check is done here.
        /// </summary>
        [JsonProperty(PropertyName = "address")]
        public string Address { get; set; }
        [JsonProperty(PropertyName = "netmask" )]
        public string Netmask { get; set; }
        [JsonProperty(PropertyName = "gateway" )]
        public string Gateway { get; set; }
        /// <summary>
        /// Array of DNS server strings; its length is whatever the JSON supplied.
        /// </summary>
        [JsonProperty(PropertyName = "dns" )]
        public string[] Dns { get; set; }
    }


    /// <summary>
    /// 控制器锁
    /// </summary>
    public class LockState
    {
        /// <summary>
        /// Lock flag held as a single byte, so only values 0 to 255 fit.
        /// </summary>
        [JsonProperty(PropertyName = "locked")]
        public byte Locked { get; set; }
        /// <summary>
        /// Address stored together with the lock flag.
        /// </summary>
        [JsonProperty(PropertyName = "ip")]
        public string Ip { get; set; }
    }

    /// <summary>
    /// 直接给控制器发送测试
    /// </summary>
    public class SelfTestReadRequestV1
    {
        /// <summary>
        /// Private setters make the constructor the only place these values are set; Address and
        /// SubCardId stay publicly writable.
        /// </summary>
        [JsonProperty(PropertyName = "outputIndex")]
        public int OutputIndex { get; private set; }
        [JsonProperty(PropertyName = "cardIndex")]
        public int CardIndex { get; private set; }
        [JsonProperty(PropertyName = "address")]
        public uint Address { get; set; }
        [JsonProperty(PropertyName = "dataLen")]
        public int DataLen { get; private set; }
        [JsonProperty(PropertyName = "offset")]
        public int Offset { get; private set; }

        /// <summary>
        /// JSON key is "subCardId", while the Card request classes send "subCardID" with a capital
        /// D.
        /// </summary>
        [JsonProperty(PropertyName = "subCardId")]
        public int SubCardId { get; set; } = 0;

        /// <summary>
        /// subcardid defaults to 0, so callers that omit it address sub-card 0.
        /// </summary>
        public SelfTestReadRequestV1(int outputIndex, int cardIndex, uint address, int dataLen, int offset,int subcardid=0)
        {
            OutputIndex = outputIndex;
            CardIndex = cardIndex;
            Address = address;
            DataLen = dataLen;
            Offset = offset;
            this.SubCardId = subcardid;
        }

        /// <summary>
        /// The text leaves out SubCardId, so two requests differing only in sub-card look alike in
        /// this output.
        /// </summary>
        public override string ToString()
        {
            return string.Format("OutputIndex={0},CardIndex={1},Address={2},DataLen={3},Offset={4}", this.OutputIndex
                , this.CardIndex
                , this.Address
                , this.DataLen
                , this.Offset);
        }
    }

    /// <summary>
    /// 写
    /// </summary>
    public class SelfTestWriteRequestV1
    {
        [JsonProperty(PropertyName = "outputIndex")]
        public int OutputIndex { get; private set; }
        [JsonProperty(PropertyName = "cardIndex")]
        public int CardIndex { get; private set; }
        [JsonProperty(PropertyName = "address")]
        public uint Address { get; private set; }
        [JsonProperty(PropertyName = "data")]
        public string Data { get; private set; }
        [JsonProperty(PropertyName = "offset")]
        public int Offset { get; private set; }
        [JsonProperty(PropertyName = "isBroadcast")]
        public bool IsBroadcast { get; private set; }

        [JsonProperty(PropertyName = "subCardId")]
        public int SubCardId { get; set; } = 0;
        /// <summary>
        /// Indices are kept exactly as passed even when isBroadcast is true; only the flag marks
        /// the broadcast.
        /// </summary>
        public SelfTestWriteRequestV1(int outputIndex, int cardIndex, uint address, byte[] dataArr, int offset, bool isBroadcast, int subCardId = 0)
        {
            OutputIndex = outputIndex;
            CardIndex = cardIndex;
            Address = address;
            // Base64 text of the bytes; an empty array gives an empty string and a null array
            // makes Convert.ToBase64String throw.
            Data = Convert.ToBase64String(dataArr);
            Offset = offset;
            IsBroadcast = isBroadcast;
            this.SubCardId = subCardId;
        }

        public override string ToString()
        {
            return string.Format("OutputIndex={0},CardIndex={1},Address={2},Data={3},Offset={4},IsBroadcast={5}", this.OutputIndex
               , this.CardIndex
               , this.Address
               , this.Data
               , this.Offset
               , this.IsBroadcast);
        }
    }
    /// <summary>
    /// 直接给控制器发送测试 //增加子卡接口
    /// </summary>
    public class SelfTestReadRequestCard
    {
        [JsonProperty(PropertyName = "outputIndex")]
        public int OutputIndex { get; private set; }
        [JsonProperty(PropertyName = "cardIndex")]
        public int CardIndex { get; private set; }
        [JsonProperty(PropertyName = "address")]
        public uint Address { get; set; }
        [JsonProperty(PropertyName = "dataLen")]
        public int DataLen { get; private set; }
        [JsonProperty(PropertyName = "offset")]
        public int Offset { get; private set; }
        /// <summary>
        /// Unlike V1, the sub-card id is required in the constructor and cannot be changed
        /// afterwards.
        /// </summary>
        [JsonProperty(PropertyName = "subCardID")]
        public int SubCardID { get; private set; }

        public SelfTestReadRequestCard(int outputIndex, int cardIndex, uint address, int dataLen, int offset,int subCardID)
        {
            OutputIndex = outputIndex;
            CardIndex = cardIndex;
            Address = address;
            DataLen = dataLen;
            Offset = offset;
            this.SubCardID = subCardID;
        }

        public override string ToString()
        {
            return string.Format("SubCardID={0},OutputIndex={1},CardIndex={2},Address={3},DataLen={4},Offset={5}",this.SubCardID,this.OutputIndex, this.CardIndex
                , this.Address
                , this.DataLen
                , this.Offset);
        }
    }

    /// <summary>
    /// 写 //增加子卡接口
    /// </summary>
    public class SelfTestWriteRequestCard
    {
        [JsonProperty(PropertyName = "outputIndex")]
        public int OutputIndex { get; private set; }
        [JsonProperty(PropertyName = "cardIndex")]
        public int CardIndex { get; private set; }
        [JsonProperty(PropertyName = "address")]
        public uint Address { get; private set; }
        [JsonProperty(PropertyName = "data")]
        public string Data { get; private set; }
        [JsonProperty(PropertyName = "offset")]
        public int Offset { get; private set; }
        [JsonProperty(PropertyName = "isBroadcast")]
        public bool IsBroadcast { get; private set; }
        [JsonProperty(PropertyName = "subCardID")]
        public int SubCardID { get; set; }

        /// <summary>
        /// Same payload as SelfTestWriteRequestV1, but broadcast replaces the indices and the
        /// sub-card id has no default.
        /// </summary>
        public SelfTestWriteRequestCard(int outputIndex, int cardIndex, uint address, byte[] dataArr, int offset, bool isBroadcast,int subcardid)
        {
            // On broadcast both indices become 0xFFFF (65535) and the caller's values are dropped:
            // (3, 7, broadcast) sends 65535 and 65535.
            if (isBroadcast == true)
            {
                OutputIndex = 0xFFFF;
                CardIndex = 0xFFFF;
            }
            else
            {
                OutputIndex = outputIndex;
                CardIndex = cardIndex;
            }
            
            Address = address;
            // Base64 encoding of the bytes, same as in the V1 write request.
            Data = Convert.ToBase64String(dataArr);
            Offset = offset;
            IsBroadcast = isBroadcast;
            this.SubCardID = subcardid;
        }

        public override string ToString()
        {
            return string.Format("SubCardID={0},OutputIndex={1},CardIndex={2},Address={3},Data={4},Offset={5},IsBroadcast={6}", this.SubCardID,this.OutputIndex
               , this.CardIndex
               , this.Address
               , this.Data
               , this.Offset
               , this.IsBroadcast);
        }
    }


    /// <summary> 
    /// 写
    /// </summary>
    public class SelfTestWriteUServer
    {
        /// <summary>
        /// No JsonProperty attributes here, so these lower-case property names are themselves the
        /// keys sent.
        /// </summary>
        public int netportIndex { get; private set; }
        public int cabinetIndex { get; private set; }
        public uint address { get; private set; }
        public string data { get; private set; }
        /// <summary>
        /// Sent as an integer flag rather than a bool: 1 for broadcast, 0 otherwise.
        /// </summary>
        public int isBroadcast { get; private set; }

        public int slotId { get; set; }

        /// <summary>
        /// Takes no offset, unlike the other write requests; broadcast sets both indices to 0xFFFF
        /// as in SelfTestWriteRequestCard.
        /// </summary>
        public SelfTestWriteUServer(int outputIndex, int cardIndex, uint address, byte[] dataArr,bool isBroadcast,int slotId)
        {
            if(isBroadcast == true)
            {
                netportIndex = 0xFFFF;
                cabinetIndex = 0xFFFF;
            }
            else
            {
                netportIndex = outputIndex;
                cabinetIndex = cardIndex;
            }
            this.address = address;
            data = Convert.ToBase64String(dataArr);
            // Converts the bool to 1 or 0.
            this.isBroadcast = isBroadcast ? 1 : 0;
            this.slotId = slotId;
        }

        public override string ToString()
        {
            return string.Format("slotId={0},netportIndex={1},cabinetIndex={2},address={3},data={4},isBroadcast={5}", this.slotId
               ,this.netportIndex
               ,this.cabinetIndex
               , this.address
               , this.data
               , this.isBroadcast);
        }
    }
    /// <summary>
    /// 直接给控制器发送测试
    /// 传给U的参数不太一样
    /// </summary>
    public class SelfTestReadUServer
    {
        /// <summary>
        /// Address is a signed int here, unlike the uint used by the other request classes.
        /// </summary>
        public int netportIndex { get; private set; }
        public int cabinetIndex { get; private set; }
        public int address { get; private set; }
        public int dataLen { get; private set; }

        public int slotId { get; set; }

        /// <summary>
        /// The sub-card id comes before the length and is stored in slotId: (1, 2, 256, 0, 16)
        /// gives slotId 0 and dataLen 16, so swapping the last two arguments silently changes the
        /// target slot.
        /// </summary>
        public SelfTestReadUServer(int outputIndex, int cardIndex, int address, int subcardid, int len)
        {
            netportIndex = outputIndex;
            cabinetIndex = cardIndex;
            this.address = address;
            slotId = subcardid;
            dataLen = len;
        }

        public override string ToString()
        {
            return string.Format("slotId={0},netportIndex={1},cabinetIndex={2},address={3},dataLen={4}", this.slotId
               , this.netportIndex
               , this.cabinetIndex
               , this.address
               , this.dataLen);
        }
    }

    /// <summary>
    /// 设备信息
    /// </summary>
    public class XxDeviceInfo
    {
        /// <summary>
        /// Port is an int here, while ControllerXCenter keeps ApiPort as a string.
        /// </summary>
        [JsonProperty(PropertyName = "apiPort")]
        public int ApiPort { get; set; }
        [JsonProperty(PropertyName = "https")]
        public int Https { get; set; }
        /// <summary>
        /// Byte-sized, while ControllerXCenter.AuthType is an int.
        /// </summary>
        [JsonProperty(PropertyName = "authType")]
        public byte AuthType { get; set; }
        [JsonProperty(PropertyName = "mac")]
        public string Mac { get; set; }
        /// <summary>
        /// JsonIgnore keeps this property and the next two out of serialization, so they are never
        /// read from JSON and must be set in code.
        /// </summary>
        [JsonIgnore()]
        public string Ip { get; set; }
        [JsonIgnore()]
        public EquipmentConnectionMode ConnectionMode { get; set; }
        [JsonIgnore()]
        public UInt16 ModelId { get; set; }
        /// <summary>
        /// Lists every field, including the ignored ones, in a fixed semicolon-separated order,
        /// with Https last.
        /// </summary>
        public override string ToString()
        {
            return string.Format("ApiPort={0};AuthType={1};Mac={2};Ip={3};ConnectionMode={4};ModelId={5};Https={6}",
                this.ApiPort, this.AuthType, this.Mac, this.Ip, this.ConnectionMode, this.ModelId, this.Https);
        }
    }

}
