/*
 * Chip plugin for the MBI5251_ND driver that works on the one receiver card held in _receiverCard.
 * SynAllFreParam copies one timing setting from the selected frequency entry to every entry, saves
 * it to the card and recomputes capability. Two hooks patch chip-specific bytes into the
 * scan-board buffers built by the base class. SetRegisterBadPoint builds three such buffers in a
 * fixed order: display, bad-point and power-on. The smart-setting steps first run the base class
 * step and then hand the card to Chip_MBI5251_ND_AutoSetProperty.
 */
using System;
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Log;
using Common.Params;
using Common.Public.Enums;
using Common.SmartSetting.CommonData;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.SampleFrameWork.Common;
using Nova.SILayer.HardwareWrapper;

namespace Chip_MBI5251_ND_Pro.SupportFrequency
{
    /// <summary>
    /// MBI5251_ND驱动
    /// </summary>
    [ChipPlugin(
        chipName: "MBI5251_ND",
        chipType: "1",
        isSupportFrequency: true,
        frameVersion: "1.0.0.1",
        chipDesc: "222222",
        MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2",
        UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp",
        VsFreqVersion = FreVerionEnum.HadCompress
        )]
    public class Chip_MBI5251_ND : ChipAbstract2<Chip_MBI5251_ND_Capability>, ICommunication2, IConvertChipReadDataFromScanBoard, Nova.SILayer.HardwareWrapper.ICommonCbbInterface

    {
        #region 解析

        /// <summary>
        /// Card taken from the shared constant holder. Every buffer patch and register copy in this
        /// class reads or writes this one object, except UpdateScanParamBeforeReturnScanSetting,
        /// which works on the card passed to it.
        /// </summary>
        private ReceiverCard _receiverCard = Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance;
        public override float VsFreqVersion
        {
            // Reports 2 on every call, whatever the value given in the ChipPlugin attribute.
            get { return 2; }
        }
        /// <summary>
        /// Each capability entry releases its own references before the base class does its part.
        /// </summary>
        protected override void ClearCardParamReferences()
        {
            foreach (Chip_MBI5251_ND_Capability cardParam in CardParam)
            {
                cardParam.ClearReferences();
            }

            base.ClearCardParamReferences();
        }

        protected override void ClearRegisterVMReferences()
        {
            // If Register is null, the null-conditional comparison is false and the loop is
            // skipped.
            if (Register?.Count > 0)
            {
                foreach (RegisterModel resisterModel in Register)
                {
                    // A row with no control, or whose DataContext is not this chip's extend view
                    // model, gives null here and is skipped.
                    ExtendProperties.UC_MBI5251_ND_ExtendViewModel viewModel = resisterModel.UC_Resister?.DataContext as ExtendProperties.UC_MBI5251_ND_ExtendViewModel;
                    if (!Equals(viewModel, null))
                    {
                        viewModel.ClearReferences();
                    }
                }
            }

            base.ClearRegisterVMReferences();
        }
        public override void SynAllFreParam(ReceiverParamEnum paramEnum)
        {
            try
            {
                // The early return also skips the save and the capability update below, so nothing
                // reaches the card while editing.
                if (ConstValue.Instance.IsEditing)//编辑状态下不进行同步
                {
                    return;
                }
                // An enum value with no case here copies nothing, but the selected entry is still
                // saved and recomputed below.
                switch (paramEnum)
                {
                    case ReceiverParamEnum.BlankTime:
                        CardParam.ForEach(x => x.BlankTime = CardParam[SelectIndex].BlankTime);
                        break;
                    case ReceiverParamEnum.BlankStartTime:
                        CardParam.ForEach(x => x.BalnkStartTimecbb = CardParam[SelectIndex].BalnkStartTimecbb);
                        break;
                    case ReceiverParamEnum.RowChangePointEndLabWidth:
                        CardParam.ForEach(x => x.RowChangPointEndLabCbb = CardParam[SelectIndex].RowChangPointEndLabCbb);
                        break; ;
                    case ReceiverParamEnum.RowCtrlEndLabWidth:
                        CardParam.ForEach(x => x.RowCtrlEndCbb = CardParam[SelectIndex].RowCtrlEndCbb);
                        break;
                }
                // The copy must finish before the save, so the card gets the value the user just
                // chose.
                CardParam[SelectIndex].SaveUIParamToReceiverCard();
                //先将所有解码IC 三个点的延后时间参数全部更新
                CardParam[SelectIndex].UpdateCapability(-1f);
            }
            catch (Exception excpt)
            {
                // Errors are only logged and not rethrown, so the caller cannot tell that the sync
                // stopped partway.
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "MBI5251_ND场频2.1更新参数同步异常=>SynAllFreParam",
                    Content = excpt.Message,
                    ErrLevel = ErrLevel.Error
                });
            }
        }
        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            // The base class patches first, so the two bytes written below overwrite whatever it
            // put at those offsets. A buffer that is null or shorter than 512 bytes keeps only the
            // base changes.
            base.IReplace02Address(ref data, isSmartMode);
            if (data == null || data.Length < 512)
            {
                return;
            }

            //过扫描开关设置
            data[425] = _receiverCard.ConstData.ChipRegisterGroups[0].Red.GetBitsValue(13, 13) == 1 ? (byte)0x55 : (byte)0x54;//0x55-关闭，0x54-开启
            
            //阵列预充电不支持以过扫描模式
            data[493] = 0x00;//阵列预充电 0-不开启，1-开启
        }


        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
            // Unlike IReplace02Address, the length check runs before the base call, so a buffer
            // shorter than 1024 bytes is left untouched.
            if (data == null || data.Length < 1024)
            {
                return;
            }

            base.IReplacecbbAddress(data, isSmartMode);

            // Chip-specific bytes are written from _receiverCard, not from any card tied to the
            // buffer.
            ChipHelper.IReplacecbbData(data, _receiverCard);

        }

        /// <summary>
        /// Runs the full cbb patch and then sets byte 123 to 0x02. That byte is the only step that
        /// differs from how the display buffer is patched.
        /// </summary>
        void IReplacecbbBadPoint(byte[] data)
        {
            IReplacecbbAddress(data);
            data[123] = 0x02;
        }
        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            // The bad-point register set is copied from the live register groups, with argument 2,
            // before ChipHelper adjusts it. Both buffers built next are generated after that
            // adjustment.
            _receiverCard.ConstData.ChipRegisterBadPoint = 
                ChipCommon.Helper.WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups,2);
            ChipHelper.SetBadPointRegiser(_receiverCard);

            // Each buffer is generated fresh from the card and then patched in place. A buffer
            // under 1024 bytes stays unpatched.
            _receiverCard.Scanboard02Info.SendDataDisplay = NormalSingleton<ScanBoardAccessor.ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataDisplay);

            _receiverCard.Scanboard02Info.SendDataBadPoint = NormalSingleton<ScanBoardAccessor.ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard,
                isSmartMode);
            IReplacecbbBadPoint(_receiverCard.Scanboard02Info.SendDataBadPoint);

            // The power-on set is copied with the overload that takes no count, just before the
            // power-on buffer is generated.
            _receiverCard.ConstData.ChipRegisterLatPower =
                ChipCommon.Helper.WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups);
            _receiverCard.Scanboard02Info.SendDataPowerOn = NormalSingleton<ScanBoardAccessor.ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard,isSmartMode);
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataPowerOn);
        }
        #endregion

        #region 智能调屏数据处理

        public override bool FilledModuleInfoToScanBoardProperty()
        {
            // If the base step fails, the chip-specific filler is not run.
            if (!base.FilledModuleInfoToScanBoardProperty())
            {
                return false;
            }

            return SmartSettings.Chip_MBI5251_ND_AutoSetProperty.FilledModuleInfoToScanBoardProperty(_receiverCard);
        }

        public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            // The base result is ignored; the method returns true unless the helper throws.
            base.UpdateScanBoardParamAfterScanSetting(param);

            SmartSettings.Chip_MBI5251_ND_AutoSetProperty.UpdateScanBoardParamAfterScanSetting(_receiverCard);
            return true;
        }

        public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterDistributionFinish(param);

            SmartSettings.Chip_MBI5251_ND_AutoSetProperty.UpdateScanBoardParamAfterDistributionFinish(_receiverCard);
            return true;
        }

        public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            base.UpdateScanParamBeforeReturnScanSetting(card);

            // Acts on the card passed in rather than _receiverCard.
            SmartSettings.Chip_MBI5251_ND_AutoSetProperty.UpdateScanParamBeforeReturnScanSetting(card);
        }
        #endregion
    }
}
