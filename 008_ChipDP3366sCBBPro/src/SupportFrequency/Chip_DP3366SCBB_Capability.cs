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
        /// Computes the card's timing at vsfreq, else at the preset's frame rate, else at 60 Hz,
        /// and shows it; register 13 bit 7 follows the refresh count.
        /// </summary>
        public override void UpdateCapability(float vsfreq = -1)
        {
            if (_receiverCard == null)
            {
                return;
            }
            float freq = vsfreq != -1 ? vsfreq : FrequencyModel?.FixedValue > 0 ? FrequencyModel.FixedValue : 60;
            var caculator = new Chip_DP3366SCBB_Caculator();
            if (!caculator.UpdateCapability(_receiverCard, freq, false, _chipSetting))
            {
                return;
            }
            var capability = _receiverCard.ConstData.CapabilityParam;
            GrayDepth = (int)capability.GrayDepth;
            RefreshRate = (int)(capability.RefNumPerVs * freq);
            BrightEfficiency = (decimal)(capability.BrightEfficiency * 100);
            SetNUmerHighGrayMaxVal();
            SetNUmerHighGrayIndependentRefresh();
            SetGclkClockToPLLjust();
            SetReg13Bit7To6();
            SetGclkNumLinesMaxVal();
            CheckBrightEfficiency();
        }
    }
}
