/*
 * Adapts one driver-chip model to a shared chip-plugin framework. It keeps every card's timing
 * settings in step with the selected card, patches chip-specific bytes into command buffers built
 * by the framework, and adds chip steps to the smart-setting flow. All of this works on one
 * receiver card held in a field. SetRegisterBadPoint builds three buffers from that card's
 * register groups: display, bad-point check and power-on. It then patches each one, and the
 * bad-point and power-on bytes are written after the shared address replacement.
 */
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Chip_ICND1065S_ND_Pro.ExtendProperties;
using Chip_ICND1065S_ND_Pro.SmartSettings;
using Common.Log;
using Common.Params;
using Common.Public.Enums;
using Common.SmartSetting.CommonData;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.ConstData.Original_ContantData;
using Nova.SampleFrameWork.Common;
using Nova.SILayer.HardwareWrapper;
using ScanBoardAccessor;
using System;

namespace Chip_ICND1065S_ND_Pro.SupportFrequency
{
    [ChipPluginAttribute("ICND1065S_ND", "1", true, "1.0.0.1", "222222", MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2", UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp", VsFreqVersion = FreVerionEnum.Vs_2_0)]
    public class Chip_ICND1065S_ND : ChipAbstract2<Chip_ICND1065S_ND_Capability>, ICommunication2, IConvertChipReadDataFromScanBoard, ICommonCbbInterface
    {
        /// <summary>
        /// Returns 2 whatever the card or UI state is.
        /// </summary>
        public override float VsFreqVersion
        {
            get { return 2f; }
        }

        /// <summary>
        /// Clears references on each card parameter first, then lets the base class finish its own
        /// cleanup.
        /// </summary>
        protected override void ClearCardParamReferences()
        {
            foreach (var item in CardParam)
            {
                item.ClearReferences(); ;
            }

            base.ClearCardParamReferences();
        }

        protected override void ClearRegisterVMReferences()
        {
            //这里判断Count大于0有意义，自定义组芯片没有布等页面，没必要清理
            if (Register?.Count > 0)
            {
                foreach (RegisterModel item in Register)
                {
                    // The view model is reached through the register control's DataContext. A null
                    // control or a DataContext of another type gives null, and that register is
                    // skipped.
                    UC_ICND1065S_ND_ExtendViewModel vm = item.UC_Resister?.DataContext as UC_ICND1065S_ND_ExtendViewModel;
                    vm?.ClearReferences();
                }
            }
            base.ClearRegisterVMReferences();
        }

        /// <summary>
        /// Read once when the instance is created. Every patch and smart-setting method below uses
        /// this same card object.
        /// </summary>
        private ReceiverCard _receiverCard = Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance;
        /// <summary>
        /// 同步设置界面所有参数.
        /// </summary>
        /// <param name="paramEnum"></param>
        public override void SynAllFreParam(ReceiverParamEnum paramEnum)
        {
            try
            {
                // While the editing flag is set, the method neither copies, saves nor updates
                // anything.
                if (ConstValue.Instance.IsEditing)
                    return;

                // Copies the selected card's value to every card, the selected one included. Any
                // other enum value copies nothing, but the save and update below still run.
                switch (paramEnum)
                {
                    case ReceiverParamEnum.BlankTime:
                        CardParam.ForEach(x => x.BlankTime = CardParam[SelectIndex].BlankTime);
                        break;
                    case ReceiverParamEnum.BlankStartTimeCbb:
                        CardParam.ForEach(x => x.BalnkStartTimecbb = CardParam[SelectIndex].BalnkStartTimecbb);
                        break;
                    case ReceiverParamEnum.RowChangePointEndLat:
                        CardParam.ForEach(x => x.RowChangPointEndLabCbb = CardParam[SelectIndex].RowChangPointEndLabCbb);
                        break;
                    case ReceiverParamEnum.RowCtrlEndCbb:
                        CardParam.ForEach(x => x.RowCtrlEndCbb = CardParam[SelectIndex].RowCtrlEndCbb);
                        break;
                }
                // Only the selected card is saved and updated, even though every card may have
                // changed.
                this.CardParam[this.SelectIndex].SaveUIParamToReceiverCard();
                this.CardParam[this.SelectIndex].UpdateCapability(-1);
            }
            catch (Exception ex)
            {
                // Any exception, such as SelectIndex falling outside CardParam, is logged here and
                // not rethrown.
                LogHelper.WriteLog(new MsgInfo() { Caption = "ICND1065S_ND场频2.1更新参数同步异常=>SynAllFreParam", Content = ex.Message, ErrLevel = ErrLevel.SystemError });
            }
        }

        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            base.IReplace02Address(ref data, isSmartMode);
            // The base replacement has already run, so a null or short buffer still gets it. Only
            // the chip bytes need at least 512 bytes.
            if (data == null || data.Length < 512)
            {
                return;
            }
            // Writes 0x55 when GetBitsValue(..., 1, 1) on register group 14's Red value returns 1,
            // and 0x54 otherwise.
            data[425] = (byte)(UIntOperation.GetBitsValue(this._receiverCard.ConstData.ChipRegisterGroups[14].Red, 1, 1) == 1 ? 0x55 : 0x54);
            data[493] = 0x01;
        }

        /// <summary>
        /// 将cbb指令中的地址替换成NAK架构
        /// </summary>
        /// <param name="data"></param>
        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
            // The length check comes before the base call, so a buffer under 1024 bytes gets
            // neither the base nor the chip replacement.
            if (data == null || data.Length < 1024)
            {
                return;
            }

            base.IReplacecbbAddress(data, isSmartMode);
            ChipHelper.IReplacecbbData(data, this._receiverCard);
        }

        private void IReplacecbbBadPoint(byte[] data)
        {
            if (data == null || data.Length < 1024)
            {
                return;
            }
            this.IReplacecbbAddress(data, false);
            // Blank time in clock cycles, rounded up. For example, BlankTime 100 with
            // DclkUnitCycle 8 gives 12.5, which becomes 13, so data[64]=13 and data[65]=0.
            int line500Width = (int)Math.Ceiling((double)this._receiverCard.ConstData.DecodeParamCBB.BlankTime / (double)this._receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            // Stored low byte first across two bytes, so any bits above 16 are dropped.
            data[64] = (byte)line500Width;
            data[65] = (byte)(line500Width >> 8);

            data[123] = 0x10;
        }

        private void IReplacecbbPowerOn(byte[] data)
        {
            if (data == null || data.Length < 1024)
            {
                return;
            }
            this.IReplacecbbAddress(data, false);
            // Byte 56 is the only chip byte that sets this buffer apart from the display buffer.
            data[56] = 0x22;
        }
        /// <summary>
        /// 生成显示、坏点检测及上电的cbb数据.
        /// </summary>
        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            //坏点
            _receiverCard.ConstData.ChipRegisterBadPoint = WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups, 16);
            // ChipRegisterBadPoint has just been copied from the register groups. The helper
            // adjusts the card before any buffer is built from it.
            ChipHelper.SetBadPointRegiser(this._receiverCard);
            _receiverCard.Scanboard02Info.SendDataDisplay = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataDisplay);

            //for check bad point
            _receiverCard.Scanboard02Info.SendDataBadPoint = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            // Built by the same call as the display buffer, so its differences come from
            // IReplacecbbBadPoint.
            IReplacecbbBadPoint(_receiverCard.Scanboard02Info.SendDataBadPoint);
            //for power on
            _receiverCard.ConstData.ChipRegisterLatPower = WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups);
            // Built after ChipRegisterLatPower is replaced with a fresh copy, so it reflects that
            // copy.
            _receiverCard.Scanboard02Info.SendDataPowerOn = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbPowerOn(_receiverCard.Scanboard02Info.SendDataPowerOn);
        }

        #region 智能设置
        public override bool FilledModuleInfoToScanBoardProperty()
        {
            // If the base fill fails, the chip-specific fill is never tried.
            bool filled = base.FilledModuleInfoToScanBoardProperty();
            if (!filled)
            {
                return false;
            }
            return Chip_ICND1065S_ND_AutoSetProperty.FilledModuleInfoToScanBoardProperty(this._receiverCard);
        }

        public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            // The base result is ignored, so this always returns true.
            base.UpdateScanBoardParamAfterScanSetting(param);
            Chip_ICND1065S_ND_AutoSetProperty.UpdateScanBoardParamAfterScanSetting(_receiverCard);
            return true;
        }
        public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterDistributionFinish(param);
            // Reuses the scan-setting update helper for the distribution step, and also always
            // returns true.
            Chip_ICND1065S_ND_AutoSetProperty.UpdateScanBoardParamAfterScanSetting(this._receiverCard);
            return true;
        }
        public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            base.UpdateScanParamBeforeReturnScanSetting(card);

            // Uses the card passed in, not the _receiverCard field, after the base class has run.
            Chip_ICND1065S_ND_AutoSetProperty.UpdateScanParamBeforeReturnScanSetting(card);
        }

        #endregion
    }
}
