using System;
using System.Collections.Generic;

namespace MultiProgramUpdating.Model
{
    /// <summary>
    /// 获取云端固件返回模型
    /// </summary>
    [Serializable]
    public class CloudResultModel
    {
        /// <summary>
        /// 固件个数
        /// </summary>
        [Newtonsoft.Json.JsonProperty("total")]
        public int FileCount { get; set; }
        /// <summary>
        /// Entries of the returned package list. When FileCount is zero the list is not read at
        /// all, so it may then be null or absent.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("value")]
        public CloudFileInfo[] CloudFileList { get; set; }
    }

    /// <summary>
    /// One package record as the cloud returns it. Only the file name, path, chip lists, version
    /// type and the first receiving card are carried into UpgradeFileInfo.
    /// </summary>
    [Serializable]
    public class CloudFileInfo
    {
        /// <summary>
        /// 创建时间
        /// </summary>
        [Newtonsoft.Json.JsonProperty("createTime")]
        public string CreateTime { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        [Newtonsoft.Json.JsonProperty("updateTime")]
        public string UpdateTime { get; set; }
        /// <summary>
        /// 自定义标签
        /// </summary>
        [Newtonsoft.Json.JsonProperty("customTag")]
        public List<CustomTag> CustomTagList { get; set; }
        /// <summary>
        /// 解码IC型号
        /// </summary>
        [Newtonsoft.Json.JsonProperty("decodingIcs")]
        public List<DecodeIc> DecodeIcList { get; set; }
        /// <summary>
        /// 驱动IC型号
        /// </summary>
        [Newtonsoft.Json.JsonProperty("driveIcs")]
        public List<DriveIc> DriveIcList { get; set; }
        /// <summary>
        /// 固件文件名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty("fileName")]
        public string FileName { get; set; }
        /// <summary>
        /// 固件文件下载路径
        /// </summary>
        [Newtonsoft.Json.JsonProperty("filePath")]
        public string FilePath { get; set; }
        /// <summary>
        /// 固件文件大小
        /// </summary>
        [Newtonsoft.Json.JsonProperty("fileSize")]
        public int FileSize { get; set; }
        /// <summary>
        /// FPGA固件版本号，固件MCU类型）
        /// </summary>
        [Newtonsoft.Json.JsonProperty("fpgaVersion")]
        public string FpgaVersion { get; set; }
        /// <summary>
        /// MCU固件版本号（固件UPG类型）
        /// </summary>
        [Newtonsoft.Json.JsonProperty("mcuVersion")]
        public string McuVersion { get; set; }
        /// <summary>
        /// 固件分组名
        /// </summary>
        [Newtonsoft.Json.JsonProperty("groupPackageName")]
        public string GroupPackageName { get; set; }
        /// <summary>
        /// ID
        /// </summary>
        [Newtonsoft.Json.JsonProperty("id")]
        public int Id { get; set; }
        /// <summary>
        /// 备注信息
        /// </summary>
        [Newtonsoft.Json.JsonProperty("remark")]
        public string Remark { get; set; }
        /// <summary>
        /// 固件类型。值参考：VersionType 枚举
        /// </summary>
        [Newtonsoft.Json.JsonProperty("versionType")]
        public int VersionType { get; set; }
        /// <summary>
        /// 接收卡型号
        /// </summary>
        [Newtonsoft.Json.JsonProperty("receivingCards")]
        public List<ReceiveCard> ReceiveCardList { get; set; }
    }

    /// <summary>
    /// A custom tag on a cloud package. It is deserialized but not read by the upgrade flow.
    /// </summary>
    [Serializable]
    public class CustomTag
    {
        /// <summary>
        /// 自定义标签Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty("id")]
        public int Id { get; set; }
        /// <summary>
        /// 自定义标签名
        /// </summary>
        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// 固件分组Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty("packageId")]
        public int PackageId { get; set; }
    }
    /// <summary>
    /// A decode chip entry. The whole list is passed to UpgradeFileInfo by reference, not copied.
    /// </summary>
    [Serializable]
    public class DecodeIc
    {
        /// <summary>
        /// 解码IC Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty("id")]
        public int Id { get; set; }
        /// <summary>
        /// 接收卡型号Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty("modelId")]
        public int ModelId { get; set; }
        /// <summary>
        /// 解码IC名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// 固件分组Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty("packageId")]
        public int PackageId { get; set; }
        /// <summary>
        /// 芯片扩展类别
        /// </summary>
        [Newtonsoft.Json.JsonProperty("category")]
        public int Category { get; set; }
    }

    /// <summary>
    /// A drive chip entry. Like the decode list, it is handed on by reference.
    /// </summary>
    [Serializable]
    public class DriveIc
    {
        /// <summary>
        /// 驱动Ic Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty("id")]
        public int Id { get; set; }
        /// <summary>
        /// 接收卡型号Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty("modelId")]
        public int ModelId { get; set; }
        /// <summary>
        /// 驱动Ic名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// 固件分组Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty("packageId")]
        public int PackageId { get; set; }
        /// <summary>
        /// 芯片扩展类别
        /// </summary>
        [Newtonsoft.Json.JsonProperty("category")]
        public int Category { get; set; }
    }

    /// <summary>
    /// A receiving card entry. Only the first card in a package's list supplies ModelId and
    /// FunctionId. FunctionId stays -1 when the JSON omits it.
    /// </summary>
    [Serializable]
    public class ReceiveCard
    {
        /// <summary>
        /// 接收卡Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty("id")]
        public int Id { get; set; }
        /// <summary>
        /// 接收卡名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// 固件分组Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty("packageId")]
        public int PackageId { get; set; }
        /// <summary>
        /// 接收卡型号Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty("modelId")]
        public int ModelId { get; set; }
        /// <summary>
        /// 程序功能Id
        /// 4K固件为14
        /// 8K固件为15
        /// 12K固件为16
        /// 其他固件为-1
        /// </summary>
        [Newtonsoft.Json.JsonProperty("functionId")]
        public int FunctionId { get; set; } = -1;
    }
}
