/*
 * Maintains the capability figures for one receiver card that uses a Chip_DP3365SCBB chip. Init or
 * Update binds the chip and frequency model. UpdateCapability then picks a frequency and derives
 * gray depth, GCLK clock, refresh rate and brightness efficiency. It writes max gamma and gray
 * depth back to the card and runs the limit-setting helpers. RegisterUpdateCapability syncs
 * register data and recomputes, but only when the card's selected chip has this chip's mode name.
 */
using ChipCommon.Attributes;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Log;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using System;
using System.Collections.Generic;
using Chip_DP3365SCBB_Pro.SupportFrequency2_1;
using ChipCommon;

namespace Chip_DP3365SCBB_Pro.SupportFrequency
{
    /// <summary>
    /// 4DP芯片自定义能力集处理
    /// </summary>
    [ChipChild("Chip_DP3365SCBB_Pro.ViewModel.UC_DP3365SCBB_Extend")]
    public class Chip_DP3365SCBB_Capability : Chip_DP_CapabilityBase
    {
        Chip_DP3365SCBB Chip = null;
        public Chip_DP3365SCBB_Capability()
            : base()
        { }

        public void ClearReferences()
        {
            Chip = null;
            FrequencyModel = null;
        }

        public override void Init(Object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            // Fields are assigned before base.Init, so they are already set during the base call;
            // a chipTemp of another type makes the cast throw.
            Chip = (Chip_DP3365SCBB)chipTemp;
            FrequencyModel = frequencyModel;
            base.Init(chipTemp, regs, frequencyModel, isFirst);
        }

        /// <summary>
        /// 获取频率模式选项
        /// </summary>
        /// <returns></returns>
        public AddFrequencyModel GetFrequencyModel()
        {
            Chip_DP3365SCBB chip = (Chip_DP3365SCBB)ConstValue.NowSelectChipCommon;
            // The model is found by this instance's position in the selected chip's CardParam; a
            // missing instance or a shorter defaults list gives null, e.g. index 2 with two
            // defaults.
            var index = chip.CardParam.IndexOf(this);
            if (index < 0 || index >= chip.FrequencyDefaults.Count) return null;
            return chip.FrequencyDefaults[index];
        }
        public void Update(ReceiverCard receiver, AddFrequencyModel model)
        {
            // The chip comes from the global selection.
            Chip = (Chip_DP3365SCBB)ConstValue.NowSelectChipCommon;
            FrequencyModel = model;
            UpdateReceiverCardToUIParam();
            UpdateCapability();
        }

        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            // The caller's index and bits are not passed on; the base gets index 0 and bits 6 to
            // 0, one bit wider than the default 5 to 0.
            base.SetScanCountToRegister(registers, startBit: 6, endBit: 0);
        }

        /// <summary>
        /// 更新模式能力集
        /// </summary>
        /// <param name="vsfreq">刷新率</param>
        public override void UpdateCapability(float vsfreq = -1.0F)
        {
            float frequency = 60;
            if (_receiverCard == null) return;

            // An explicit vsfreq wins, then a positive FixedValue, else 60; e.g. vsfreq -1 with
            // FixedValue 120 gives 120.
            if (vsfreq != -1.0F)
            {
                frequency = vsfreq;
            }
            if (FrequencyModel != null && FrequencyModel.FixedValue > 0 && vsfreq == -1.0F)
            {
                frequency = FrequencyModel.FixedValue;
            }

            var localCalculator = new Chip_DP3365SCBB_Caculator();
            localCalculator.UpdateCapability<ModuleChipType>(new object[] { _receiverCard, frequency, false, this._chipSetting });
            try
            {
                GrayDepth = (int)(_receiverCard.ConstData.CapabilityParam.GrayDepth);
                // A null DclkClock converts to 0, giving a clock of 0.
                GclkClock = (decimal)(Convert.ToSingle(DclkClock?.Value) * PLLM / PLLN);  //3365实际的物理值 = 25M所在寄存器的值×PLLM / PLLN
                // E.g. 4 refreshes per Vs at 60 Hz gives 240.
                RefreshRate = (int)(_receiverCard.ConstData.CapabilityParam.RefNumPerVs * frequency);
                // Fraction becomes percent: 0.85 gives 85.
                BrightEfficiency = (decimal)(_receiverCard.ConstData.CapabilityParam.BrightEfficiency * 100f);
            }
            catch (Exception ex) when (ex is DivideByZeroException || ex is OverflowException)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "DP类芯片计算参数错误",
                    Content = $"Function = {"UpdateCapability"}, Exception={ex.StackTrace}",
                    ErrLevel = ErrLevel.Established
                });
            }
            SetNUmerHighGrayMaxVal();
            SetNUmerHighGrayIndependentRefresh();    //此方法需要放在SetNUmerHighGrayMaxVal()之后
            SetReg13Bit7To6();

            _receiverCard.ConstData.CapabilityParam.MaxGamma = localCalculator.GetMaxGamma();
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)localCalculator.GetGrayDepth(_receiverCard);
            // Reread because the calculator's gray depth replaces the value read earlier.
            GrayDepth = (int)(_receiverCard.ConstData.CapabilityParam.GrayDepth);
            SetGclkClockToPLLjust();  //GCLK频率可调整的最大最小值
            SetGclkNumLinesMaxVal();
            CheckBrightEfficiency();
        }

        public override void RegisterUpdateCapability(float vsfreq = -1.0F)
        {
            if (_receiverCard.ConstData.CabinetConstructionInfo == null) return;
            if (_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos == null) return;
            // With the default -1, this proceeds only if FixedValue is also -1.
            if (vsfreq != FrequencyModel.FixedValue) return;

            IChipCommon chip_other = _receiverCard.ChipList?[_receiverCard.SelectChipModelIndex] as IChipCommon;
            IChipCommon chip_this = Chip;

            if (!(chip_other != null && chip_this != null
                && chip_other.ModeName == chip_this.ModeName))
            { return; }

            // Registers are synced first so the recomputed capability reflects them.
            SyncRegisterData();
            UpdateCapability();
        }
    }
}
