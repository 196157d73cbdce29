/*
 * Chip plugin for the FM6565E_ND that keeps per-frequency card parameters in step, patches fixed
 * bytes in the scan-board data buffers built for a receiver card, and hands auto-setting steps to
 * Chip_FM6565E_ND_AutoSetProperty. Every buffer rewrite reads the _receiverCard field, which is
 * taken from CommonConstValue when the chip object is made. The auto-set scan-count queries read
 * the current ReceiverCardInstance instead. SetRegisterBadPoint drives the buffer path: it builds
 * the display, bad-point and power-on buffers in that order. Each buffer goes through
 * IReplacecbbAddress and then gets its own byte overrides.
 */
using System;
using System.Windows.Controls;
using Chip_FM6565E_ND_Pro.ExtendProperties;
using Chip_FM6565E_ND_Pro.SmartSettings;
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Log;
using Common.Public.Enums;
using Common.SmartSetting.CommonData;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Attributes;
using Nova.PDLayer.Plugins.ChipCommon.UIs;
using Nova.SampleFrameWork.Common;
using Nova.SILayer.HardwareWrapper;
using ScanBoardAccessor;

namespace Chip_FM6565E_ND_Pro.SupportFrequency
{
    /// <summary>
    /// Registers the chip and names its UI and capability-update types as "dll,type" strings that
    /// are resolved elsewhere.
    /// </summary>
    [ChipPlugin("FM6565E_ND", "1", true, "1.0.0.1", "222222",
        MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName =
            "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2", UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp", VsFreqVersion = FreVerionEnum.NEW_2_1)]
    public class Chip_FM6565E_ND : ChipAbstract2<Chip_FM6565E_ND_Capability>, ICommunication2, IConvertChipReadDataFromScanBoard, ICommonCbbInterface
    {
        /// <summary>
        /// The card in use when the chip is made: every buffer rewrite below reads its constant data.
        /// </summary>
        private ReceiverCard _receiverCard = CommonConstValue.Instance.ReceiverCardInstance;

        /// <summary>
        /// Returns a fixed 2, separate from the FreVerionEnum value given in the attribute.
        /// </summary>
        public override float VsFreqVersion { get { return 2; } }

        protected override void ClearCardParamReferences()
        {
            // Each card parameter drops its own references before the base cleanup runs.
            foreach (var cardParam in CardParam)
            {
                cardParam.ClearReferences();
            }
            base.ClearCardParamReferences();
        }

        protected override void ClearRegisterVMReferences()
        {
            // A null Register makes the comparison false, so the loop is skipped.
            if (Register?.Count > 0)
            {
                foreach (var register in Register)
                {
                    // The as-cast yields null for views whose DataContext is another type, and the
                    // null check then skips them.
                    UC_FM6565E_ND_ExtendViewModel extendViewModel = register.UC_Resister?.DataContext
                        as UC_FM6565E_ND_ExtendViewModel;
                    if (extendViewModel != null)
                    {
                        extendViewModel.ClearReferences();
                    }
                }
            }
            base.ClearRegisterVMReferences();
        }

        /// <summary>
        /// Copies one field from the selected frequency's parameters to every frequency, then
        /// writes the selected entry back to the card and recomputes capability. Any exception,
        /// such as SelectIndex being out of range, is only logged at Debug level.
        /// </summary>
        public override void SynAllFreParam(ReceiverParamEnum paramEnum)
        {
            try
            {
                // While editing, nothing is copied or saved.
                if (Common.Params.ConstValue.Instance.IsEditing)
                {
                    return;
                }
                switch (paramEnum)
                {
                    case ReceiverParamEnum.BlankingPoint:
                        CardParam.ForEach(x => x.BlankTime = CardParam[SelectIndex].BlankTime);
                        break;

                    case ReceiverParamEnum.DecodeLightUpStart:
                        CardParam.ForEach(x => x.BalnkStartTimecbb = CardParam[SelectIndex].BalnkStartTimecbb);
                        break;

                    case ReceiverParamEnum.RowDataDecodeEnd:
                        CardParam.ForEach(x => x.RowChangPointEndLabCbb = CardParam[SelectIndex].RowChangPointEndLabCbb);
                        break;

                    case ReceiverParamEnum.RowSelectStatus:
                        CardParam.ForEach(x => x.RowCtrlEndCbb = CardParam[SelectIndex].RowCtrlEndCbb);
                        break;
                }

                // This also runs for enum values that have no case, so those still save and update
                // without copying anything.
                CardParam[SelectIndex].SaveUIParamToReceiverCard();
                CardParam[SelectIndex].UpdateCapability(-1f);
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "FM6565E_ND场频2.1更新参数同步异常=>SynAllFreParam",
                    Content = ex.Message,
                    ErrLevel = ErrLevel.Debug
                });
            }
        }

        /// <summary>
        /// The base rewrite runs first. Buffers shorter than 512 bytes keep only the base changes.
        /// </summary>
        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            base.IReplace02Address(ref data, isSmartMode);

            if (data == null || data.Length < 512)
            {
                return;
            }

            // If GetBitsValue(Red of register group 20, 1, 1) returns 1, the byte becomes 85;
            // otherwise it becomes 84.
            data[425] = (byte)(UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[20].Red, 1, 1) == 1 ? 85 : 84);
            data[493] = 1;
        }

        public override void IReplacecbbAddress(byte[] data, bool isSmartMode=false)
        {
            // The length check comes before the base call, so a buffer shorter than 1024 bytes is
            // left entirely untouched, unlike in IReplace02Address.
            if (data == null || data.Length < 1024)
            {
                return;
            }

            base.IReplacecbbAddress(data, isSmartMode);
            ChipHelper.IReplacecbbData(data, _receiverCard);
        }

        void IReplacecbbBadPoint(byte[] data)
        {
            IReplacecbbAddress(data,false);

            // Rounds up the blank time in DCLK cycles. For example, BlankTime 100 with
            // DclkUnitCycle 8 gives ceil(12.5) = 13, stored little-endian in bytes 64 and 65.
            // Values above 65535 lose their upper bits.
            int blankingPoint = (int)Math.Ceiling(_receiverCard.ConstData.DecodeParamCBB.BlankTime / (double)_receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            data[64] = (byte)blankingPoint;//黑屏点
            data[65] = (byte)(blankingPoint >> 8);//黑屏点
            data[123] = 0x10;
        }

        void IReplacecbbPowerOn(byte[] data)
        {
            IReplacecbbAddress(data,false);

            // The power-on buffer differs from the common rewrite only in this byte.
            data[56] = 0x2d;
        }

        /// <summary>
        /// Each ScanboardCbbData call builds a buffer from the card's state at that moment. So each
        /// register snapshot has to be stored before the buffer that should reflect it.
        /// </summary>
        public void SetRegisterBadPoint(bool isSmartMode=false)
        {
            _receiverCard.ConstData.ChipRegisterBadPoint = WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups, 16);
            ChipHelper.SetBadPointRegiser(_receiverCard);
            _receiverCard.Scanboard02Info.SendDataDisplay = NormalSingleton<ScanBoardAccessor.ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard,isSmartMode);
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataDisplay,false);

            _receiverCard.Scanboard02Info.SendDataBadPoint = NormalSingleton<ScanBoardAccessor.ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard,isSmartMode);
            IReplacecbbBadPoint(_receiverCard.Scanboard02Info.SendDataBadPoint);

            // The power-on snapshot is taken only after the display and bad-point buffers exist.
            _receiverCard.ConstData.ChipRegisterLatPower = WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups);
            _receiverCard.Scanboard02Info.SendDataPowerOn = NormalSingleton<ScanBoardAccessor.ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard,isSmartMode);
            IReplacecbbPowerOn(_receiverCard.Scanboard02Info.SendDataPowerOn);
        }
        public override bool FilledModuleInfoToScanBoardProperty()
        {
            // If the base fill fails, the chip-specific fill is not attempted.
            if (!base.FilledModuleInfoToScanBoardProperty())
            {
                return false;
            }
            return Chip_FM6565E_ND_AutoSetProperty.FilledModuleInfoToScanBoardProperty(_receiverCard);
        }
        public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            // The base result is ignored, and the method always reports success.
            base.UpdateScanBoardParamAfterScanSetting(param);
            Chip_FM6565E_ND_AutoSetProperty.UpdateScanBoardParamAfterScanSetting(_receiverCard);
            return true;
        }
        public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            // As above, the base result is discarded and true is returned.
            base.UpdateScanBoardParamAfterDistributionFinish(param);
            Chip_FM6565E_ND_AutoSetProperty.UpdateScanBoardParamAfterDistributionFinish(_receiverCard);
            return true;
        }
        public override bool GetAutoStepRGBShowHeight(out int height)
        {
            // The RGB height equals the chip's maximum scan count for the current card.
            height = Chip_FM6565E_ND_AutoSetProperty.GetMaxScanCount(CommonConstValue.Instance.ReceiverCardInstance);
            return true;
        }
        public override bool IsSupportScanType(AutoSetStepParam param)
        {
            int maxScanCount = Chip_FM6565E_ND_AutoSetProperty.GetMaxScanCount(CommonConstValue.Instance.ReceiverCardInstance);
            // A null parameter, or a scan type above the maximum, is rejected. A scan type equal
            // to the maximum is accepted.
            if (param == null || (int)param.ScanType > maxScanCount)
            {
                return false;
            }
            return true;
        }
        public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            base.UpdateScanParamBeforeReturnScanSetting(card);
            // Works on the card passed in, not on _receiverCard.
            Chip_FM6565E_ND_AutoSetProperty.UpdateScanParamBeforeReturnScanSetting(card);
        }
    }
}
