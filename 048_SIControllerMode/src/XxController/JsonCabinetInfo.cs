/*
 * Holds one cabinet as read from controller JSON, with Newtonsoft JsonProperty names mapping its
 * camelCase fields. EquipmentManagerService pairs each cabinet with a base entry by ID and filters
 * cabinets by OutputCardID.
 */
using Newtonsoft.Json;

namespace SI.ControllerMode.XxController
{
    /// <summary>
    /// XX 控制器箱体 属性类
    /// </summary>
    public class JsonCabinetInfo
    {
        /// <summary>
        /// Compared with the Id of the card found for a sender slot. The constructor does not set
        /// it, so it stays 0 unless the JSON supplies it.
        /// </summary>
        [JsonProperty(PropertyName = "outputCardID")]
        public int OutputCardID { get; set; }


        /// <summary>
        /// Left null by the constructor, unlike the other string fields.
        /// </summary>
        [JsonProperty(PropertyName = "rvCardName")]
        public string RvCardName { get; set; }

        /// <summary>
        /// 接收卡下的输出口
        /// </summary>
        [JsonProperty(PropertyName = "outputID")]
        public short OutputId { get; set; }

        /// <summary>
        /// 接收卡下箱体序号
        /// </summary>
        [JsonProperty(PropertyName = "index")]
        public uint Index { get; set; }

        /// <summary>
        /// 接收卡组索引(同一组箱体有机会是不同的接收卡，故使用唯一的组索引去标识)
        /// </summary>
        [JsonProperty(PropertyName = "bunchesIndex")]
        public ushort BunchesIndex { get; set; }

        /// <summary>
        /// 箱体模组ID
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public ulong ID { get; set; }

        /// <summary>
        /// 箱体型号
        /// </summary>
        [JsonProperty(PropertyName = "cabType")]
        public string CabType { get; set; }

        /// <summary>
        /// 箱体制造商
        /// </summary>
        [JsonProperty(PropertyName = "manufacture")]
        public string Manufacture { get; set; }

        /// <summary>
        /// 分辨率
        /// </summary>
        [JsonProperty(PropertyName = "resolution")]
        public Resolutions Resolution { get; set; }

        /// <summary>
        /// 构造
        /// </summary>
        public JsonCabinetInfo()
        {
            // Sets zeros, empty strings and an empty-string Resolution, so fields missing from the
            // JSON keep these values instead of null.
            OutputId = 0;
            Index = 0;
            BunchesIndex = 0;
            ID = 0;
            CabType = "";
            Manufacture = "";
            Resolution = new Resolutions() { Height = "", Width = "" };
        }
    }

    /// <summary>
    /// Width and height are held as strings, not numbers.
    /// </summary>
    public class Resolutions
    {
        [JsonProperty(PropertyName = "width")]
        public string Width { get; set; }

        [JsonProperty(PropertyName = "height")]
        public string Height { get; set; }
    }
}
