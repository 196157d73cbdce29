using System;

namespace AutoUpgrade.Entities
{
    /// <summary>
    /// Upgrade package description. When saving firmware info, FirmwareInfo fills only PackageUrl
    /// and Version. RelativeVersion holds the codes 100, 200 or 0 as text, so compare it as a
    /// string, not a number.
    /// </summary>
    public class SoftwareInfo
    {
        /// <summary>
        /// 产品名称，发送终端名称
        /// </summary>
        public string SoftwareName { get; set; }

        /// <summary>
        /// 当前程序版本号
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 平台，发送平台架构
        /// </summary>
        public string Platform { get; set; }

        /// <summary>
        /// 升级包程序版本号
        /// </summary>
        public string UpdateVer { get; set; }

        /// <summary>
        /// 升级包修改时间
        /// </summary>
        public string UpdateTime { get; set; }

        /// <summary>
        /// 升级包下载路径
        /// </summary>
        public string ZipUrl { get; set; }

        /// <summary>
        /// 升级包描述信息
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 升级包链接
        /// </summary>
        public string PackageUrl { get; set; }

        /// <summary>
        /// 升级包状态：Release-正式发布，Prepare-预发布（N天）,UnDefault-备用
        /// </summary>
        public int PublishState { get; set; }

        /// <summary>
        /// 升级包状态：1启用0可用2不可用
        /// </summary>
        public int PublishStatus { get; set; }

        /// <summary>
        /// 升级包类型：Application-应用程序,Firmware-固件,WebV2-网页V2版本
        /// </summary>
        public string PackageType { get; set; }

        /// <summary>
        /// 更新类型 强制二升一：100；至少二升一： 200；无限制的二升一：0
        /// </summary>
        public string RelativeVersion { get; set; }

        /// <summary>
        /// 是否支持自动升级:0不支持 1支持
        /// </summary>
        public int SupportCtmUpgrade { get; set; }

        /// <summary>
        /// ObsUrl
        /// </summary>
        public string ObsUrl { get; set; }
    }
}
