using ChipCommon.Attributes;
using Chip_DP3367SCBB_Pro.SupportFrequency2_1;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;

namespace Chip_DP3367SCBB_Pro.SupportFrequency
{
    /// <summary>
    /// The timing page of one frame-rate preset of the DP3367S (both chip types hold one a preset
    /// in CardParam), computed by the chip's calculator.
    /// </summary>
    [ChipChild("Chip_DP3367SCBB_Pro.ViewModel.UC_DP3367SCBB_Extend")]
    public class Chip_DP3367SCBB_Capability : Chip_DP_CapabilityBase
    {
        public override void UpdateCapability(float vsfreq = -1)
        {
            UpdateCapability(new Chip_DP3367SCBB_Caculator(), vsfreq);
        }
    }
}
