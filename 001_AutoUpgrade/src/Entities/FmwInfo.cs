using System;

namespace AutoUpgrade.Entities
{
    /// <summary>
    /// Firmware package record keyed by card type and version. PackageStatus holds the status as
    /// text.
    /// </summary>
    public class FmwInfo
    {
        public int Id { get; set; }
        /// <summary>
        /// 卡型名称
        /// </summary>
        public string CardType { get; set; }
        /// <summary>
        /// 当前程序版本号
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 包名称
        /// </summary>
        public string Package { get; set; }
        /// <summary>
        /// 升级包描述信息
        /// </summary>
        public string PackageInfo { get; set; }
        /// <summary>
        /// 升级包链接
        /// </summary>
        public string PackageUrl { get; set; }
        /// <summary>
        /// 升级包状态：Release-正式发布，Prepare-预发布（N天）,UnDefault-备用
        /// </summary>
        public string PackageStatus { get; set; }

    }
}
