using Nova.PDLayer.Plugins.ChipCommon.Abstracts;

namespace Chip_DP3368CBB_Pro.SupportFrequency2_1
{
    /// <summary>
    /// The refresh, frame-rate and drive timing of DP3368_CBB: the DP chips' calculation.
    /// </summary>
    class Chip_DP3368CBB_Caculator : Chip_DP_CaculatorBase
    {
    }
}
