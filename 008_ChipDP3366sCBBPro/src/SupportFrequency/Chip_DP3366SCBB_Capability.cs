using ChipCommon.Attributes;
using Chip_DP3366sCBB_Pro.SupportFrequency2_1;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;

namespace Chip_DP3366sCBB_Pro.SupportFrequency
{
    /// <summary>
    /// The timing page of one DP3366S_CBB preset, computed by the chip's calculator.
    /// </summary>
    [ChipChild("Chip_DP3366sCBB_Pro.ViewModel.UC_DP3366sCBB_Extend")]
    public class Chip_DP3366SCBB_Capability : Chip_DP_CapabilityBase
    {
        /// <summary>
        /// Computes the card's timing with the chip's calculator at vsfreq, else at the preset's
        /// frame rate, else at 60 Hz, and shows it.
        /// </summary>
        public override void UpdateCapability(float vsfreq = -1)
        {
            UpdateCapability(new Chip_DP3366SCBB_Caculator(), vsfreq);
        }
    }
}
