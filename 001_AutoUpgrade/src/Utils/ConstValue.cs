/*
 * Supplies fixed locations and settings for the upgrader. Most are folder paths under the current
 * user's roaming ApplicationData directory, split into software temp, firmware temp, software
 * backup and three IC update folders. The rest are a config file path beside the executing
 * assembly, an FTP base URI read from the app settings, and a mutable interface language. Every
 * field is static readonly, so each is computed once when the type is first used.
 */
using System;
using System.IO;
using System.Reflection;

namespace AutoUpgrade.Utils
{
    public static class ConstValue
    {
        /// <summary>
        /// 临时文件目录
        /// </summary>
        public static readonly string SOFTWARE_TEMP = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TalreRex\\Temp\\OnlineUpgrade\\Software\\");
        /// <summary>
        /// 临时文件目录
        /// </summary>
        public static readonly string HARDWARE_TEMP = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TalreRex\\Temp\\OnlineUpgrade\\Firmware\\");
        /// <summary>
        /// 备份目录
        /// </summary>
        public static readonly string SOFTWARE_BACKUP = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TalreRex\\Backup\\Software\\");

        /// <summary>
        /// ICUpdate安装临时目录(数据文件)
        /// </summary>
        public static readonly string ICUPDATE_ZIP = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TalreRex\\Temp\\ICUpdate\\Zip\\");
        /// <summary>
        /// ICUpdate安装临时目录(文件)
        /// </summary>
        public static readonly string ICUPDATE_FILES = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TalreRex\\Temp\\ICUpdate\\Files\\");
        /// <summary>
        /// ICUpdate安装备份目录
        /// </summary>
        public static readonly string ICUPDATE_BACKUP = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TalreRex\\Temp\\ICUpdate\\Backup\\");
        /// <summary>
        /// ICUpdate配置文件目录
        /// </summary>
        public static readonly string ICUPDATE_CONFIG = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\UpdatedIC.config";

        /// <summary>
        /// 界面语言
        /// </summary>
        public static string Language { get; internal set; } = "Chinese";

        /// <summary>
        /// 默认升级临时目录
        /// </summary>
        public static readonly string UPGRADE_TEMP = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TalreRex\\Temp\\");
        /// <summary>
        /// 默认升级临时目录
        /// </summary>
        public static readonly string UPGRADE_TEMP1 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TalreRex\\Temp");

        /// <summary>
        /// FTP下载地址/或服务器ip地址 (属性文件配置 优先推荐)
        /// </summary>
        public static readonly string FTP_URI = "ftp://" + System.Configuration.ConfigurationManager.AppSettings["FTPURL"] + "/";
    }
}
