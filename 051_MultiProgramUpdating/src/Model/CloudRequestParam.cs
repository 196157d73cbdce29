using System;

namespace MultiProgramUpdating.Model
{
    /// <summary>
    /// 获取云端固件参数模型
    /// </summary>
    [Serializable]
    public class CloudRequestParam
    {
        /// <summary>
        /// 驱动IC型号，0表示全部
        /// </summary>
        [Newtonsoft.Json.JsonProperty("driverIcId")]
        public int DriverIC { get; set; }
        /// <summary>
        /// 解码IC型号，0表示全部
        /// </summary>
        [Newtonsoft.Json.JsonProperty("decodeIcId")]
        public int DecodeIC { get; set; }
        /// <summary>
        /// 接收卡型号,0表示全部
        /// </summary>
        [Newtonsoft.Json.JsonProperty("receivingCardModelId")]
        public int ModelId { get; set; }
        /// <summary>
        /// 固件范围：0/系统，1/用户
        /// </summary>
        [Newtonsoft.Json.JsonProperty("scope")]
        public ScopeType Scope { get; set; }
        /// <summary>
        /// 程序功能Id
        /// 4K固件为14
        /// 8K固件为15
        /// 12K固件为16
        /// 其他固件为-1
        /// </summary>
        [Newtonsoft.Json.JsonProperty("functionId")]
        public int FunctionId { get; set; }
    }
}
