using System.Collections.Generic;

namespace ICUpdateServer.ModeData
{
    /// <summary>
    /// 网关返回的芯片库(芯片与厂商)
    /// </summary>
    public class ChipsLibraryInfo
    {
        public List<ChipInfo> ChipInfoList { get; set; } = new List<ChipInfo>();
    }

    public class ChipInfo
    {
        public int ChipId { get; set; }
        public int Type { get; set; }
        public string FactoryName { get; set; }
    }
}
