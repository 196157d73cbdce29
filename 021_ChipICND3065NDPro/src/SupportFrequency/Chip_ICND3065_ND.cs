/*
 * A receiver-card plugin for the ICND3065_ND chip that works through one shared ReceiverCard
 * object. It copies parameters from the selected frequency entry to the other entries and patches
 * bytes at fixed offsets in the data buffers sent to the scan board. It builds three cbb buffers:
 * display, bad-point and power-on. Each smart-setting step first runs the base behaviour and then
 * runs the chip-specific Chip_ICND3065_ND_AutoSetProperty helper on the same card.
 */
using System;
using ScanBoardAccessor;
using LangStrResource;
using ChipCommon.Attributes;
using Common.Attributes;
using Common.Log;
using ChipCommon.Enums;
using Nova.DMLayer.Object.ScanBoard;
using ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Utilities;
using Nova.SampleFrameWork.Common;

using System.Windows.Controls;
using Nova.SILayer.HardwareWrapper;
using Nova.SampleFrameWork.UI.Wpf.Controls;
using Common.Public.Enums;
using ChipCommon.Interfaces;
using Nova.PDLayer.Plugins.ChipCommon.UserControlService;
using Nova.PDLayer.Plugins.ChipCommon.ModuleInterface;
using Common.Params;
using Chip_ICND3065_ND_Pro.Device;
using Chip_ICND3065_ND_Pro.SupportFrequency2_1;
using Common.SmartSetting.CommonData;
using Nova.SampleFrameWork.UI.Wpf.Common;
using SmartSetting;
using Common.SmartSetting;

namespace Chip_ICND3065_ND_Pro.SupportFrequency
{
    /// <summary>
    /// The positional values and the named type strings make up the plugin's registration metadata.
    /// Each type string has the form "assembly file, full type name".
    /// </summary>
    [ChipPlugin(
        "ICND3065_ND", 
        "1", 
        true, 
        "1.0.0.1", 
        "222222", 
        MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2",
        UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp",
        VsFreqVersion = FreVerionEnum.Fre2_1
        )]
    public class Chip_ICND3065_ND : ChipAbstract2<Chip_ICND3065_ND_Capability>, ICommunication2,
         IConvertChipReadDataFromScanBoard,
        ICommonCbbInterface
    {
        /// <summary>
        /// This is taken from the CommonConstValue singleton when the object is built. Every
        /// override below reads and writes through this one reference rather than a card passed in,
        /// except UpdateScanParamBeforeReturnScanSetting.
        /// </summary>
        private ReceiverCard _receiverCard = Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance;


        public override float VsFreqVersion =>
            2f;  

        /// <summary>
        /// Each card parameter entry drops its own references before the base class clears the
        /// collection-level ones.
        /// </summary>
        protected override void ClearCardParamReferences()
        {
            foreach (var cardParam in this.CardParam)
            {
                cardParam.ClearReferences();
            }

            base.ClearCardParamReferences();
        }

        protected override void ClearRegisterVMReferences()
        {
            // The null-conditional makes a null or empty Register list skip the loop.
            if (this.Register?.Count > 0)
            {
                foreach (var item in this.Register)
                {
                    // Only register controls whose DataContext is the extend view model are
                    // cleared. Controls with any other or a null DataContext are skipped.
                    if (item.UC_Resister?.DataContext is ExtendProperties.UC_ICND3065_ND_ExtendViewModel vm)
                    {
                        vm.ClearReferences();
                    }

                }
            }
      

            base.ClearRegisterVMReferences();
        }


        /// <summary>
        /// The selected entry's value for the given field is copied to every entry. The selected
        /// entry is then saved to the receiver card, and its capability is recalculated.
        /// </summary>
        public override void SynAllFreParam(ReceiverParamEnum paramEnum)

        {
            try
            {
                // Nothing is synchronised or saved while an edit is in progress.
                if (ConstValue.Instance.IsEditing)
                {
                    return;
                }
                switch (paramEnum)
                {
                    case ReceiverParamEnum.DecBlankTime:
                        this.CardParam.ForEach(x => x.BlankTime = this.CardParam[this.SelectIndex].BlankTime);
                        break;
                    case ReceiverParamEnum.BalnkStartTimecbb:
                        this.CardParam.ForEach(x => x.BalnkStartTimecbb =
                            this.CardParam[this.SelectIndex].BalnkStartTimecbb);
                        break;
                    case ReceiverParamEnum.RowChangPointEndLabCbb:
                        this.CardParam.ForEach(x => x.RowChangPointEndLabCbb =
                            this.CardParam[this.SelectIndex].RowChangPointEndLabCbb);
                        break;

                    case ReceiverParamEnum.RowCtrlEndCbb:
                        this.CardParam.ForEach(x => x.RowCtrlEndCbb =
                            this.CardParam[this.SelectIndex].RowCtrlEndCbb);
                        break;
                    // Enum values without a case copy nothing, but the selected entry is still
                    // saved and updated below.
                    default:
                        break;
                }

                this.CardParam[this.SelectIndex].SaveUIParamToReceiverCard();
                this.CardParam[this.SelectIndex].UpdateCapability(-1);
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(new MsgInfo {Caption = "ICND3065_ND场频2.1更新参数同步异常=>SynAllFreParam", Content = e.Message });
            }
 
        }

        /// <summary>
        /// The base patch always runs. The chip bytes are written only when the buffer holds at
        /// least 512 bytes, so a shorter buffer keeps only the base changes.
        /// </summary>
        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            base.IReplace02Address(ref data, isSmartMode);

            if (data == null || data.Length < 512)
            {
                return;
            }

            // Byte 425 takes one of two values, chosen by bit 1 of register group 16's red value.
            data[425] = (byte)(UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[16].Red, 1, 1) == 1 ? 0x55 : 0x54);
            data[493] = (byte)(0x01);
        }

        /// <summary>
        /// Unlike IReplace02Address, the length check comes before the base call. A buffer under
        /// 1024 bytes is left completely unchanged.
        /// </summary>
        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
            if (data == null || data.Length < 1024)
            {
                return;
            }

            base.IReplacecbbAddress(data, isSmartMode);
            ChipCommon.Helper.ChipHelper.IReplacecbbData(data, this._receiverCard);
        }

        /// <summary>
        /// This applies the common cbb patch, then writes the blank time in dclk units, rounded up,
        /// as a little-endian 16-bit value.
        /// </summary>
        private void IReplacecbbBadPoint(byte[] data)
        {
            this.IReplacecbbAddress(data);
            // Example: BlankTime 100 with DclkUnitCycle 8 gives ceil(12.5) = 13, so byte 64 = 13
            // and byte 65 = 0.
            int BlankTime = (int)Math.Ceiling((double)_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            data[64] = (byte)BlankTime; 
            data[65] = (byte)(BlankTime >> 8);
            data[123] = (byte)0x12;
        }
        /// <summary>
        /// The power-on buffer gets the common cbb patch plus one fixed byte at offset 56.
        /// </summary>
        private void IReplacecbbPowerOn(byte[] data)
        {
            this.IReplacecbbAddress(data);
            data[56] = 0x5C;

        }


        /// <summary>
        /// Three buffers are built in order, each from ScanboardCbbData, and each is then patched
        /// by its matching helper. The bad-point register copy and SetBadPointRegiser run before
        /// any buffer is built. The latch/power register copy is taken from all groups only after
        /// the bad-point buffer exists and before the power-on buffer is built.
        /// </summary>
        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            this._receiverCard.ConstData.ChipRegisterBadPoint = ChipCommon.Helper.WriteRegisterHelper.CopyRegValueGroup(this._receiverCard.ConstData.ChipRegisterGroups, 18);
            ChipCommon.Helper.ChipHelper.SetBadPointRegiser(this._receiverCard);
            this._receiverCard.Scanboard02Info.SendDataDisplay =
              ScanBoardAccessor.ReceiverCardOperate.Instance.ScanboardCbbData(this._receiverCard, isSmartMode);
            this.IReplacecbbAddress(this._receiverCard.Scanboard02Info.SendDataDisplay);
            this._receiverCard.Scanboard02Info.SendDataBadPoint =
                ScanBoardAccessor.ReceiverCardOperate.Instance.ScanboardCbbData(this._receiverCard,isSmartMode);
            this.IReplacecbbBadPoint(this._receiverCard.Scanboard02Info.SendDataBadPoint);
            this._receiverCard.ConstData.ChipRegisterLatPower = ChipCommon.Helper.WriteRegisterHelper.CopyRegValueGroup(this._receiverCard.ConstData.ChipRegisterGroups);
            this._receiverCard.Scanboard02Info.SendDataPowerOn =
                ScanBoardAccessor.ReceiverCardOperate.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            this.IReplacecbbPowerOn(_receiverCard.Scanboard02Info.SendDataPowerOn);
        }

        /// <summary>
        /// The chip-specific fill runs only if the base fill succeeds. A base failure returns false
        /// immediately.
        /// </summary>
        public override bool FilledModuleInfoToScanBoardProperty()
        {
            if (!base.FilledModuleInfoToScanBoardProperty())
            {
                return false;
            }
            return SmartSettings.Chip_ICND3065_ND_AutoSetProperty.FilledModuleInfoToScanBoardProperty(_receiverCard);
        }
        /// <summary>
        /// The base result is ignored, so this always reports success after the chip helper runs.
        /// </summary>
        public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterScanSetting(param);
            SmartSettings.Chip_ICND3065_ND_AutoSetProperty.UpdateScanBoardParamAfterScanSetting(_receiverCard);
            return true;
        }

        /// <summary>
        /// As with the scan-setting step, the base result is discarded and true is always returned.
        /// </summary>
        public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterDistributionFinish(param);
            SmartSettings.Chip_ICND3065_ND_AutoSetProperty.UpdateScanBoardParamAfterDistributionFinish(_receiverCard);
            return true;
        }

        /// <summary>
        /// This step uses the card passed in, not the shared _receiverCard field.
        /// </summary>
        public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            base.UpdateScanParamBeforeReturnScanSetting(card);
            SmartSettings.Chip_ICND3065_ND_AutoSetProperty.UpdateScanParamBeforeReturnScanSetting(card);
        }
    }
}
