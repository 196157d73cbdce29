/*
 * Adds nothing to Chip_DP_CaculatorBase: all behaviour comes from that base class.
 */
using System.Windows;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;



namespace Chip_DP3367SCBB_Pro.SupportFrequency2_1
{
    class Chip_DP3367SCBB_Caculator : Chip_DP_CaculatorBase
    {
        public Chip_DP3367SCBB_Caculator()
        {
        }
    }
}
