using Nova.PDLayer.Plugins.ChipCommon.Abstracts;

namespace Chip_DP3365SCBB_Pro.SupportFrequency2_1
{
    /// <summary>
    /// 负责刷新率、场频、驱动模式相关的计算
    /// </summary>
    class Chip_DP3365SCBB_Caculator : Chip_DP_CaculatorBase
    {
        /// <summary>
        /// All calculation logic comes from the base class; this type only ties it to this chip.
        /// </summary>
        public Chip_DP3365SCBB_Caculator() : base() { }
    }
}
