/*
 * Plain data classes shaped for JSON, covering cabinet correction and control settings, controller
 * status, time sync, subcards, genlock, connection details and update progress. No property
 * carries a JsonProperty attribute, so Json.NET maps keys by property name, which is why most
 * names are lowercase. When reading, Json.NET also accepts keys that differ only in case. Nested
 * objects are not created by default, so any section missing from the JSON stays null and must be
 * checked before use.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SI.ControllerMode.XxController.UServer
{
    /// <summary>
    /// Correction settings for one cabinet; the switch-like fields are plain ints rather than
    /// bools, so any integer value is carried through as received.
    /// </summary>
    public class CabinetCorrectionParam
    {
        public NiccColorTemp niccColorTemp { get; set; }
        public Nicc nicc { get; set; }
        public int characteristic { get; set; }
        public int correctionSwitch { get; set; }
        public CorrectionEffectSwitch correctionEffectSwitch { get; set; }
        public int edgecorrectionSwitch { get; set; }
        public int xbitEnable { get; set; }
        public CorrectionThreshold correctionThreshold { get; set; }
        public  ThermaCalAmount thermaCalAmount { get; set; }
        public int fromInputStatus { get; set; }
        public int effectMode { get; set; }

    }
    public class StudioMode
    {
        /// <summary>
        /// Both fields start at 0, so an object created in code serializes with zeros until they
        /// are set.
        /// </summary>
        public int isValid { get; set; } = 0;
        public int value { get; set; } = 0;
    }

    public class OverwriteInfo
    {
        /// <summary>
        /// Zero defaults, as in StudioMode.
        /// </summary>
        public int overwrite { get; set; } = 0;
        public int moduleRow { get; set; } = 0;
        public int moduleCol { get; set; } = 0;
    }

    public class CabinetControlParam
    {
        public int indicatorLightSwitch { get; set; }
        public int isSlowlyBrighten { get; set; }
        public int lcdBackLightEnable { get; set; }
        public int enabledPrestroeImagePreview { get; set; }
        public int lowDelayEnable { get; set; }
        /// <summary>
        /// Only braceletEnable has an initializer; the other ints default to 0 anyway and the
        /// nested objects default to null.
        /// </summary>
        public int braceletEnable { get; set; } = 0;
        public StudioMode studioMode { get; set; }
        public OverwriteInfo overwriteInfo { get; set; }
        public int smartModule { get; set; }
        public int pointDetectEn { get; set; }

        /// <summary>
        /// Serialized under the key "_", exactly as named.
        /// </summary>
        public int _ { get; set; }
        public int registerMode { get; set; }

        public int virtualMode { get; set; }// 虚拟模组

        public int virtualArrangeMode { get; set; }// 虚拟模组排列模式
    }

    public class CardInfoUserver
    {
        public string cabinetID { get; set; }
        public int netPortID { get; set; }
        public int cabinetIndex { get; set; }
        public CabinetIdObj cabinetIdObj { get; set; }
        public CabinetBaseInfo cabinetBaseInfo { get; set; }
        public CabinetPhysicalInfo cabinetPhysicalInfo { get; set; }
        /// <summary>
        /// Held as a string and not parsed into a model here; starts out null.
        /// </summary>
        public string cabinetModules { get; set; }  = null;
        public CabinetCorrectionParam cabinetCorrectionParam { get; set; }
        public CabinetControlParam cabinetControlParam { get; set; }
      
    }

    public class General
    {
        public string name { get; set; }
    }

    public class Area
    {
        public int areaId { get; set; }
        public string areaName { get; set; }
    }

    public class Mode
    {
        public int workMode { get; set; }
        public int masterSlave { get; set; }
    }

    public class Location
    {
        public int enable { get; set; }
    }

    /// <summary>
    /// Both values are 32-bit ints, so a JSON number outside the int range fails to deserialize.
    /// </summary>
    public class Time
    {
        public int timestamp { get; set; }
        public int timezone { get; set; }
    }

    public class Status
    {
        public int type { get; set; }
        public int index { get; set; }
        public int state { get; set; }
        public int value { get; set; }
        public int online { get; set; }
    }

    public class Slot
    {
        public int slotId { get; set; }
        public List<Status> status { get; set; }
    }

    /// <summary>
    /// Nesting runs from ControllerInfo.stateInfo to a list of slots, then to a list of status
    /// entries per slot; any level may be null.
    /// </summary>
    public class StateInfo
    {
        public List<Slot> slot { get; set; }
    }

    /// <summary>
    /// Has no members, so a gps object serializes as {} and any keys inside it are ignored on
    /// reading.
    /// </summary>
    public class Gps
    {
    }

    public class Lora
    {
        public string groupId { get; set; }
    }

    public class Ntp
    {
        public string server { get; set; }
    }

    /// <summary>
    /// Holds timeMode next to the gps, lora and ntp objects; nothing here ties which object is
    /// filled to the value of timeMode.
    /// </summary>
    public class SyncTime
    {
        public int timeMode { get; set; }
        public Gps gps { get; set; }
        public Lora lora { get; set; }
        public Ntp ntp { get; set; }
    }

    public class Subcard
    {
        public int slotId { get; set; }
        public int modelId { get; set; }
        public int boardId { get; set; }
        public int online { get; set; }
        public int rotate { get; set; }
        /// <summary>
        /// A list of strings here, whereas Subcards.ptpInfo is a single string, so the two classes
        /// are not interchangeable for the same JSON.
        /// </summary>
        public List<string> ptpInfo { get; set; }
    }

    public class Phase
    {
        public int enable { get; set; }
        public int offset { get; set; }
    }

    public class Genlock
    {
        public int type { get; set; }
        public int sourceId { get; set; }
        public Phase phase { get; set; }
    }

    public class GenlockStatus
    {
        public int status { get; set; }
    }

    /// <summary>
    /// status, networkType, stateInfo and subcards have explicit defaults of 0 or null; the other
    /// nested sections also start out null.
    /// </summary>
    public class ControllerInfo
    {
        public int nodeId { get; set; }
        public int modelId { get; set; }
        public int status { get; set; } = 0;
        public int online { get; set; }
        public string sn { get; set; }
        public string version { get; set; }
        public General general { get; set; }
        public int powerState { get; set; }
        public Area area { get; set; }
        public Mode mode { get; set; }
        public Location location { get; set; }
        public Time time { get; set; }
        public StateInfo stateInfo { get; set; } = null;
        public SyncTime syncTime { get; set; }
        public int networkType { get; set; } = 0;
        public List<Subcard> subcards { get; set; } = null;
        public Genlock genlock { get; set; }
        public GenlockStatus genlockStatus { get; set; }
        public int deviceBeacon { get; set; }
        public int deviceType { get; set; }
    }

    public class Protocols
    {
        public int port { get; set; }
        public string linkType { get; set; }
        public string protocolType { get; set; }
        public string protocolVersion { get; set; }
        public string apiVersion { get; set; }
        public int frameSize { get; set; }
    }

    public class Encryption
    {
        public int encryMode { get; set; }
        public string encryParameters { get; set; }
    }

    public class ProjectInfo
    {
        public string identify { get; set; }
        public string name { get; set; }
        public int updateTime { get; set; }
    }

    public class ConnectionLimit
    {
        public int maxClientsNum { get; set; }
        public int connectedNum { get; set; }
    }

    /// <summary>
    /// SN and Token are capitalized, so they serialize under those exact key names while the other
    /// keys come out lowercase.
    /// </summary>
    public class ControllerUServer
    {
        public int modelId { get; set; }
        public string modelName { get; set; }
        public string SN { get; set; }
        public string deviceName { get; set; }
        public string ip { get; set; }
        public string Token { get; set; }
        /// <summary>
        /// A controller may list several protocol entries; the list is null when the key is absent.
        /// </summary>
        public List<Protocols> protocols { get; set; }
        public Encryption encryption { get; set; }
        public int online { get; set; }
        public ProjectInfo projectInfo { get; set; }
        public ConnectionLimit connectionLimit { get; set; }
    }

    public class GenlockConfig
    {
        public int ledScreenID { get; set; }
        public int syncLockType { get; set; }
        /// <summary>
        /// A float, so fractional frame rates are kept.
        /// </summary>
        public float frameRate { get; set; }
    }

    public class DynamicBoosterConfig
    {
        public int screenID { get; set; }
        public int enable { get; set; }
        public int level { get; set; }
    }

    /// <summary>
    /// Progress of one cabinet's update, keyed by the cabinetId string.
    /// </summary>
    public class UpdateState
    {
        public string cabinetId { get; set; }
        public int type { get; set; }
        public int status { get; set; }
        public int progress { get; set; }
    }

    /// <summary>
    /// Differs from SubCards only by letter case, which C# treats as two distinct type names.
    /// </summary>
    public class Subcards
    {
        public int slotId { get; set; }
        public int modelId { get; set; }
        public int boardId { get; set; }
        public int online { get; set; }
        public int rotate { get; set; }
        public string ptpInfo { get; set; }
    }

    public class SubCards
    {
        public int nodeId { get; set; }
        /// <summary>
        /// Subcard list for one node; null by default.
        /// </summary>
        public List<Subcards> subcards { get; set; } = null;
    }
}
