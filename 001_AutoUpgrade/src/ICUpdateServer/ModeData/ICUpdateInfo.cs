using System.Collections.Generic;

namespace ICUpdateServer.ModeData
{
    /// <summary>
    /// 网关返回的芯片包(b包)更新列表
    /// </summary>
    public class ICUpdateInfo
    {
        public int Total { get; set; }
        public List<ICPackage> ICInfoList { get; set; } = new List<ICPackage>();
    }

    public class ICPackage
    {
        public string Name { get; set; }
        public string Version { get; set; }
        /// <summary>
        /// ICType
        /// </summary>
        public int Type { get; set; }
        public string Address { get; set; }
        public string CreateAt { get; set; }
        public string ChineseIntroduction { get; set; }
        public string EnglishIntroduction { get; set; }
        /// <summary>
        /// 适用的软件版本, each Version may list several joined by ';'
        /// </summary>
        public List<ICSoftware> SoftwareInfoList { get; set; } = new List<ICSoftware>();
        public List<ICChip> DriverIcList { get; set; } = new List<ICChip>();
        public List<ICChip> DecodeIcList { get; set; } = new List<ICChip>();
    }

    public class ICSoftware
    {
        public string Version { get; set; }
    }

    public class ICChip
    {
        public string ChipName { get; set; }
        public int DecimalDigit { get; set; }
    }
}
