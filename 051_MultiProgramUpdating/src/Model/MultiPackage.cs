using System;
using System.Collections.Generic;

namespace MultiProgramUpdating.Model
{
    /// <summary>
    /// Header of a multi-program package: product, packer, time, version and the scan board
    /// packages it carries.
    /// </summary>
    public class MultiPackage
    {
        /// <summary>
        /// 获取产品名称
        /// </summary>
        public string ProductName { get; set; }
        /// <summary>
        /// 获取打包账号
        /// </summary>
        public string PackAccount { get; set; }
        /// <summary>
        /// 获取打包时间
        /// </summary>
        public string PackTime { get; set; }
        /// <summary>
        /// 获取版本号
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// 系统使用的扫描板包
        /// </summary>
        public List<ScannerConfigItem> ScannerConfig { get; set; }
    }
}
