using System;
using Chip_ICND2055_ND_Pro.SupportFrequency2_1;
using ChipCommon.Attributes;
using Nova.DMLayer.Common;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;

namespace Chip_ICND2055_ND_Pro.SupportFrequency
{
    /// <summary>
    /// The timing page of an ICND2055_ND preset: the chip's calculator computes the card's
    /// capability at the preset's frame rate; the DCLK clock is the base's.
    /// </summary>
    [ChipChild("Chip_ICND2055_ND_Pro.ViewModel.UC_ICND2055_ND_Extend")]
    public class Chip_ICND2055_ND_Capability : Chip_CapabilityBaseV2_1
    {
        private readonly Chip_ICND2055_ND_Caculator _caculator = new Chip_ICND2055_ND_Caculator();

        /// <summary>
        /// Computes at vsfreq, or at the preset's frame rate (60 Hz without one), and shows the
        /// refresh rate and brightness efficiency.
        /// </summary>
        public override void UpdateCapability(float vsfreq = -1)
        {
            if (_receiverCard == null)
            {
                return;
            }
            float frameRate = vsfreq != -1 ? vsfreq : FrequencyModel?.FixedValue ?? 60f;
            _caculator.UpdateCapability<ModuleChipType>(_receiverCard, frameRate);

            var capability = _receiverCard.ConstData.CapabilityParam;
            RefreshRate = (int)(capability.RefNumPerVs * frameRate);
            float efficiency = capability.BrightEfficiency * 100;
            if (efficiency > 0 && !float.IsInfinity(efficiency))
            {
                BrightEfficiency = (decimal)Math.Round(efficiency, 2);
            }
        }
    }
}
