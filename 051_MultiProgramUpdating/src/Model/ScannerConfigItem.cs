using System.Collections.Generic;

namespace MultiProgramUpdating.Model
{
    /// <summary>
    /// Field-rate adaptation data for a scan board. Each property holds comma-separated values that
    /// line up by position across V1, V2 and V3.
    /// </summary>
    public class FieldFreqAdaps
    {
        /// <summary>
        /// 扫描板代码--步进频率
        /// 			具体的扫描板代码，依次用逗号隔开
        /// </summary>
        public string V1 { get; set; }

        /// <summary>
        /// 扫描板代码--多组
        /// 			适配场频范围下限的值，依次用逗号隔开
        /// </summary>
        public string V2 { get; set; }

        /// <summary>
        /// 扫描板代码--缺省值
        /// 			适配场频范围上限的值，依次用逗号隔开
        /// </summary>
        public string V3 { get; set; }
    }

    /// <summary>
    /// One scan chip entry supported by a scan board. ChipCode may list several codes separated by
    /// commas.
    /// </summary>
    public class ChipSupportsItem
    {
        /// <summary>
        /// 扫描板代码
        /// 			具体的扫描板代码，依次用逗号隔开
        /// </summary>
        public string ChipCode { get; set; }

        /// <summary>
        /// 芯片类型
        /// </summary>
        public int ChipType { get; set; }
    
        /// <summary>
        /// 扫描板名称
        /// </summary>
        public string ChipName { get; set; }
    
        /// <summary>
        /// 此字段的作用为：实现适配场频；
        /// 具体表述为：
        /// FieldFreqAdaps：场频适配属性
        /// V1：扫描板代码--步进频率，该数据是由扫描板厂家规定的场频适配细腻度，具体的扫描板代码，依次用逗号隔开，例如：51EF，RF53，FRFF，FADD，66EA，6661，55AA，AAFA，AA55，3200，3201，3202，E7D9
        /// V2：扫描板代码--多组，该数据为场频适配范围下限的值，具体的扫描板代码，依次用逗号隔开，例如：0~9,0~9,0~9,0~9,0~9,0~9,0~9,0~9,0~9,0~14,0~14,0~14,0~14
        /// V3：扫描板代码--缺省值，该数据为场频适配范围上限的值，具体的扫描板代码，依次用逗号隔开，例如：0~14,0~14,0~14,0~14,0~14,0~14,0~14,0~14,0~14,0~14,0~14,0~14,0~14
        /// </summary>
        public FieldFreqAdaps FieldFreqAdaps { get; set; }
    }

    /// <summary>
    /// A scan board entry in a package's configuration, with its ID kept as a string.
    /// </summary>
    public class ScannerConfigItem
    {
        /// <summary>
        /// 扫描板名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 扫描板ID
        /// </summary>
        public string ModuleID { get; set; }

        /// <summary>
        /// 扫描包路径
        /// </summary>
        public string PackagePath { get; set; }

        /// <summary>
        /// 发送卡对应的扫描芯片类型
        /// </summary>
        public List<ChipSupportsItem> ChipSupports { get; set; }

    }
}
