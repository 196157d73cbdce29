using Newtonsoft.Json;
using System.Collections.Generic;

namespace MultiProgramUpdating.Model
{
    /// <summary>
    /// One firmware package as the tool keeps it after a cloud query. FileName is parsed for its
    /// version: the text after the last underscore, with any V dropped, must be dot-separated
    /// integers with at least four parts, or sorting and picking throw.
    /// </summary>
    public class UpgradeFileInfo
    {
        /// <summary>
        /// 固件类型。值参考：VersionType 枚举
        /// </summary>
        public VersionType FileType { get; set; }
        /// <summary>
        /// 固件名称
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// 下载路径
        /// </summary>
        public string DownloadUrl { get; set; }
        /// <summary>
        /// 接收卡型号
        /// </summary>
        public int ModelId { get; set; }

        /// <summary>
        /// 扫描芯片
        /// </summary>
        public List<DecodeIc> DecodeIcList { get; set; }
        /// <summary>
        /// 驱动芯片
        /// </summary>
        public List<DriveIc> DriveIcList { get; set; }
        /// <summary>
        /// 程序功能Id
        /// 4K固件为14
        /// 8K固件为15
        /// 12K固件为16
        /// 其他固件为-1
        /// </summary>
        public int FunctionId { get; set; } = -1;
    }
}
