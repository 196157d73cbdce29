using ChipCommon.Attributes;
using ChipCommon.Model;
using Chip_DP3367SCBB_Pro.SupportFrequency2_1;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using System.Collections.Generic;

namespace Chip_DP3367SCBB_Pro.SupportFrequency
{
    /// <summary>
    /// The timing page of one frame-rate preset of the DP3367S (both chip types hold one a preset
    /// in CardParam): the chip's calculator computes the card's timing at the preset's rate, and
    /// the page shows it.
    /// </summary>
    [ChipChild("Chip_DP3367SCBB_Pro.ViewModel.UC_DP3367SCBB_Extend")]
    public class Chip_DP3367SCBB_Capability : Chip_DP_CapabilityBase
    {
        public void ClearReferences()
        {
            FrequencyModel = null;
        }

        public override void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            FrequencyModel = frequencyModel;
            base.Init(chipTemp, regs, frequencyModel, isFirst);
        }

        /// <summary>
        /// Takes an edited preset's frame rate, shows the card's values and recomputes.
        /// </summary>
        public void Update(ReceiverCard receiver, AddFrequencyModel model)
        {
            FrequencyModel = model;
            UpdateReceiverCardToUIParam();
            UpdateCapability();
        }

        /// <summary>
        /// Computes the card's timing at vsfreq, else at the preset's rate, else at 60 Hz, and shows
        /// the results.
        /// </summary>
        public override void UpdateCapability(float vsfreq = -1)
        {
            if (_receiverCard == null)
            {
                return;
            }
            float freq = vsfreq > 0 ? vsfreq : FrequencyModel?.FixedValue > 0 ? FrequencyModel.FixedValue : 60;
            var caculator = new Chip_DP3367SCBB_Caculator();
            if (!caculator.UpdateCapability(_receiverCard, freq, false, _chipSetting))
            {
                return;
            }
            var capability = _receiverCard.ConstData.CapabilityParam;
            GrayDepth = (int)capability.GrayDepth;
            RefreshRate = (int)(capability.RefNumPerVs * freq);
            BrightEfficiency = (decimal)(capability.BrightEfficiency * 100);
            SetGclkClockToPLLjust();
            SetNUmerHighGrayMaxVal();
            SetNUmerHighGrayIndependentRefresh();
            SetReg13Bit7To6();
            SetGclkNumLinesMaxVal();
            CheckBrightEfficiency();
        }
    }
}
