using Chip_DP3368CBB_Pro.SupportFrequency2_1;
using ChipCommon.Attributes;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;

namespace Chip_DP3368CBB_Pro.SupportFrequency
{
    /// <summary>
    /// The timing page of one DP3368_CBB preset (one in the chip's CardParam a frame rate): the
    /// DP timing of the base, computed by the chip's calculator at the preset's frame rate.
    /// </summary>
    [ChipChild("Chip_DP3368CBB_Pro.ViewModel.UC_DP3368CBB_Extend")]
    public class Chip_DP3368CBB_Capability : Chip_DP_CapabilityBase
    {
        /// <summary>
        /// Computes the card's timing with the chip's calculator at vsfreq, else at the preset's
        /// frame rate, else at 60 Hz, and shows it.
        /// </summary>
        public override void UpdateCapability(float vsfreq = -1)
        {
            UpdateCapability(new Chip_DP3368CBB_Caculator(), vsfreq);
        }
    }
}
