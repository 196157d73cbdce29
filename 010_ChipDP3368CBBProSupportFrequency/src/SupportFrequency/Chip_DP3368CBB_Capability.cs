using ChipCommon.Model;
using Chip_DP3368CBB_Pro.SupportFrequency2_1;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;

namespace Chip_DP3368CBB_Pro.SupportFrequency
{
    /// <summary>
    /// The timing page of one DP3368_CBB preset (one in the chip's CardParam a frame rate): the
    /// DP timing of the base, computed by the chip's calculator at the preset's frame rate.
    /// </summary>
    public class Chip_DP3368CBB_Capability : Chip_DP_CapabilityBase
    {
        public void ClearReferences()
        {
            FrequencyModel = null;
        }

        /// <summary>
        /// The preset got a new frame rate: shows the card's values and computes at the new rate.
        /// </summary>
        public void Update(ReceiverCard receiver, AddFrequencyModel model)
        {
            FrequencyModel = model;
            UpdateReceiverCardToUIParam();
            UpdateCapability();
        }

        /// <summary>
        /// Computes at vsfreq, else at the preset's frame rate, else at 60 Hz, and shows the results.
        /// </summary>
        public override void UpdateCapability(float vsfreq = -1)
        {
            if (_receiverCard == null)
            {
                return;
            }
            float freq = vsfreq != -1 ? vsfreq : FrequencyModel?.FixedValue > 0 ? FrequencyModel.FixedValue : 60;
            new Chip_DP3368CBB_Caculator().UpdateCapability<ModuleChipType>(_receiverCard, freq, false, _chipSetting);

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
