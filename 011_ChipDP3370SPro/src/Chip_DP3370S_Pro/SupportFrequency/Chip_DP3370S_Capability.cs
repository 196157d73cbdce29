/*
 * Per-frequency capability model for the DP3370S. It holds the frequency entry being edited, runs
 * the chip calculator on the shared receiver card, and copies the derived gray depth, GCLK,
 * refresh rate and brightness efficiency back into UI properties. It finds its frequency entry by
 * its own position in the active chip's CardParam list, and handles both the SupportFrequency3_1
 * chip class and this folder's chip class.
 */
using ChipCommon.Attributes;
using ChipCommon.Helper;
using ChipCommon.Instances;
using ChipCommon.Model;
using Chip_DP3370S_Pro.SupportFrequency2_1;
using Common.Log;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.CommonUI;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.SampleFrameWork.UI.Wpf.Controls;
using System;
using System.Collections.Generic;

namespace Chip_DP3370S_Pro.SupportFrequency
{
    [ChipChild("Chip_DP3370S_Pro.ViewModel.UC_DP3370S_Extend")]
    public class Chip_DP3370S_Capability : Chip_DP_CapabilityBase
    {
        /// <summary>
        /// Called by Chip_DP3370S.ClearCardParamReferences to drop the frequency model reference.
        /// </summary>
        public void ClearReferences()
        {
            base.FrequencyModel = null;
        }
        /// <summary>
        /// FrequencyModel is assigned before base.Init, so it is already set during that call.
        /// </summary>
        public override void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            FrequencyModel = frequencyModel;
            base.Init(chipTemp, regs, frequencyModel, isFirst);
        }
        /// <summary>
        /// Matches this instance to FrequencyDefaults by its index in CardParam, and returns null
        /// when it is not in the list or the index is beyond the defaults. Any chip other than the
        /// 3_1 class is cast as this folder's Chip_DP3370S.
        /// </summary>
        public override AddFrequencyModel GetFrequencyModel()
        {
            if (ChipCommon.ConstValue.NowSelectChipCommon is Chip_DP3370S_Pro.SupportFrequency3_1.Chip_DP3370S)
            {
                var chip = ChipCommon.ConstValue.NowSelectChipCommon as Chip_DP3370S_Pro.SupportFrequency3_1.Chip_DP3370S;
                var index = chip.CardParam.IndexOf(this);
                if (index < 0 || index >= chip.FrequencyDefaults.Count)
                {
                    return null;
                }
                return chip.FrequencyDefaults[index];
            }
            else
            {
                var chip = ChipCommon.ConstValue.NowSelectChipCommon as Chip_DP3370S;
                var index = chip.CardParam.IndexOf(this);
                if (index < 0 || index >= chip.FrequencyDefaults.Count)
                {
                    return null;
                }
                return chip.FrequencyDefaults[index];
            }
        }

        /// <summary>
        /// Replaces the model, reloads the UI from the card, and recomputes with -1 so the model's
        /// FixedValue is used when it is positive.
        /// </summary>
        public void Update(ReceiverCard receiver, AddFrequencyModel model)
        {
            FrequencyModel = model;
            UpdateReceiverCardToUIParam();
            UpdateCapability(-1);
        }

        /// <summary>
        /// Ignores the requested index and bit range: the scan count always goes to register 0,
        /// bits 6..0. These are the same 7 bits Chip_DP3370S writes for scan count.
        /// </summary>
        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            base.SetScanCountToRegister(registers, 0, 6, 0);
        }

        /// <summary>
        /// Frequency choice: an explicit vsfreq wins. With -1, a positive FixedValue is used, for
        /// example 120, and otherwise the default is 60.
        /// </summary>
        public override void UpdateCapability(float vsfreq = -1)
        {
            if (_receiverCard == null)
            {
                return;
            }
            float freq = 60;
            if (vsfreq != -1)
            {
                freq = vsfreq;
            }
            if (FrequencyModel != null && FrequencyModel.FixedValue > 0 && vsfreq == -1)
            {
                freq = FrequencyModel.FixedValue;
            }
            Chip_DP3370S_Caculator caculator = new Chip_DP3370S_Caculator();
            caculator.UpdateCapability<ModuleChipType>(_receiverCard, freq, false, _chipSetting);
            //根据计算的参数 设置界面参数
            try
            {
                GrayDepth = (int)_receiverCard.ConstData.CapabilityParam.GrayDepth;

                // GCLK is DCLK × PLLM / PLLN; a null DclkClock converts to 0.
                GclkClock = (decimal)(Convert.ToSingle(DclkClock?.Value) * PLLM / PLLN);

                //刷新频率
                RefreshRate = (int)(_receiverCard.ConstData.CapabilityParam.RefNumPerVs * freq);
                BrightEfficiency = (decimal)(_receiverCard.ConstData.CapabilityParam.BrightEfficiency * 100);
                SetControlStatusOfFrequency3_1();
            }
            catch (Exception ex) when (ex is DivideByZeroException || ex is OverflowException)
            {
                LogHelper.WriteLog(new MsgInfo() { Caption = "DP类芯片计算参数错误", Content = "Function = UpdateCapability, Exception=" + ex.StackTrace, ErrLevel=Common.Log.ErrLevel.Error });
            }

            SetNUmerHighGrayMaxVal();
            //设置最高灰度独立刷新的最大值
            SetNUmerHighGrayIndependentRefresh();

            SetGclkClockToPLLjust();

            SetReg13Bit7To6();

            // Gray depth is re-read from the calculator after the register adjustments above, and
            // the GCLK PLL setting is applied again once it has changed.
            _receiverCard.ConstData.CapabilityParam.MaxGamma = caculator.GetMaxGamma();
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)caculator.GetGrayDepth(_receiverCard);
            GrayDepth = (int)_receiverCard.ConstData.CapabilityParam.GrayDepth;

            SetGclkClockToPLLjust();

            SetGclkNumLinesMaxVal();

            CheckBrightEfficiency();
        }

        public override void SetControlStatus()
        {
            base.SetControlStatus();
            SetControlStatusOfFrequency3_1();
        }

        public void SetControlStatusOfFrequency3_1()
        {
            // This only acts when the active chip is the 3_1 class and the DCLK combo box is
            // found. It marks an error when 125 divided by the selected DCLK key falls below the
            // minimum DCLK for the model's fixed frequency.
            var ctrl = ExpandHelper.FindFrequencyControl("DclkClock", ChipCommon.Enums.FreqyencyGroupEnum.Grop3) as NovaComboBox;
            if ((ChipCommon.ConstValue.NowSelectChipCommon is Chip_DP3370S_Pro.SupportFrequency3_1.Chip_DP3370S) && ctrl != null)
            {
                if (DclkClock == null || FrequencyModel == null)
                    return;
                var minDlck = (ChipCommon.ConstValue.NowSelectChipCommon as Chip_DP3370S_Pro.SupportFrequency3_1.Chip_DP3370S).GetDclkFreMin(FrequencyModel.FixedValue);

                ctrl.IsError = (((float)125 / DclkClock.Key) < minDlck);
            }

        }
    }

}
