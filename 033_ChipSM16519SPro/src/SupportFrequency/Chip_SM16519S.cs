/*
 * Connects the SM16519S chip plugin, registered through the ChipPlugin attribute, to the receiver
 * card held in `_receiverCard`, which every method here reads or writes. `SynAllFreParam` copies
 * one parameter from the selected entry to every `CardParam` entry, then saves it and recomputes
 * capability. `InitParam` does similar saves and updates, picking the steps by transfer state. The
 * Cbb methods patch fixed byte offsets in scan-board buffers and build the bad-point and power-on
 * register sets. The auto-set overrides call the base class first and then pass the card to
 * `Chip_SM16519S_AutoSetProperty`.
 */
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Chip_SM16519S_Pro.ExtendProperties;
using Chip_SM16519S_Pro.SmartSettings;
using Common.Params;
using Common.Public.Enums;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.SampleFrameWork.Common;
using Nova.SILayer.HardwareWrapper;
using ScanBoardAccessor;
using System;
using System.Linq;

namespace Chip_SM16519S_Pro.SupportFrequency
{
    /// <summary>
    /// 场频2.1
    /// </summary>
    [ChipCommon.Attributes.ChipPlugin("SM16519S", "1", true, "1.0.0.1", "222222",
        MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2",
        UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp",
        VsFreqVersion = FreVerionEnum.Version2_1)]
    public partial class Chip_SM16519S : ChipAbstract2<Chip_SM16519S_Capability>, ICommunication2, IConvertChipReadDataFromScanBoard, ICommonCbbInterface
    {
        /// <summary>
        /// 接收卡
        /// </summary>
        private ReceiverCard _receiverCard = Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance;

        public override float VsFreqVersion => 2.0f;

        protected override void ClearCardParamReferences()
        {
            // Each card parameter drops its own references before the base class clears the
            // collection-level ones.
            foreach (var param in CardParam)
            {
                param.ClearReferences();
            }
            base.ClearCardParamReferences();
        }

        protected override void ClearRegisterVMReferences()
        {
            // A null `Register` makes the comparison false, so a missing list is skipped the same
            // way as an empty one.
            if (this.Register?.Count > 0)
            {
                foreach (var regModel in this.Register)
                {
                    // Only register controls whose DataContext is the SM16519S extend view model
                    // are cleared; other controls are left alone.
                    if (regModel.UC_Resister?.DataContext
                        is UC_SM16519S_ExtendViewModel viewModel)
                    {
                        viewModel.ClearReferences();
                    }
                }
            }

            base.ClearRegisterVMReferences();
        }

        #region overwrite 父类



        public override void SynAllFreParam(ChipCommon.Enums.ReceiverParamEnum paramEnum)
        {
            try
            {
                // While editing, nothing is synced and no capability is recomputed; the method
                // returns before the try body does any work.
                if (ConstValue.Instance.IsEditing) { return; }

                // The selected entry is the source, so copying it onto every entry also rewrites
                // the selected entry with its own value.
                switch (paramEnum)
                {
                    case ReceiverParamEnum.BlankTime:
                        CardParam.ForEach(x => x.BlankTime = CardParam[SelectIndex].BlankTime);
                        break;
                    case ReceiverParamEnum.BalnkStartTime:
                        CardParam.ForEach(x => x.BalnkStartTimecbb = CardParam[SelectIndex].BalnkStartTimecbb);
                        break;
                    case ReceiverParamEnum.RowChangPointEndLabTime:
                        CardParam.ForEach(x => x.RowChangPointEndLabCbb = CardParam[SelectIndex].RowChangPointEndLabCbb);
                        break;
                    case ReceiverParamEnum.RowCtrlEndTime:
                        CardParam.ForEach(x => x.RowCtrlEndCbb = CardParam[SelectIndex].RowCtrlEndCbb);
                        break;
                    case ReceiverParamEnum.DrivedDclkMode:
                        CardParam.ForEach(x => x.DrivedDclkMode = CardParam[SelectIndex].DrivedDclkMode);
                        break;
                    // An unlisted enum value copies nothing, but the selected entry is still saved
                    // and its capability updated below.
                    default:
                        break;
                }

                // The UI values must reach the receiver card before `UpdateCapability` runs,
                // because the calculation reads the card's data.
                CardParam[SelectIndex].SaveUIParamToReceiverCard();
                CardParam[SelectIndex].UpdateCapability(-1.0F);
            }
            catch (Exception ex)
            {
                // Failures, including a `SelectIndex` outside `CardParam`, are only logged; the
                // caller gets no exception.
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo()
                {
                    Caption = "SM16519S场频2.1更新参数同步异常=>SynAllFreParam",
                    Content = ex.Message,
                    ErrLevel = Common.Log.ErrLevel.Error
                });
            }
        }

        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            // The base substitution runs first, so the writes below override it; a null buffer or
            // one shorter than 512 bytes keeps only the base changes.
            base.IReplace02Address(ref data, isSmartMode);
            if (data == null || data.Length < 512) return;
            // Byte 425 becomes 85 when bit 3 of register group 18 Red is 1, otherwise 84.
            data[425] = (byte)(UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[18].Red, 3, 3) == 1 ?
                85 : 84);//3.82K和1.92K启动芯片不配置，寄存器配置 Y18.3 = 1配置

            data[493] = 0x01;//声明启动芯片配置
        }
        #endregion

        public override void InitParam(TransferState transferState)
        {
            base.InitParam(transferState);
            // `ModuleInfos` must hold at least one entry; the first module's scan type becomes
            // `ScanNum` for every transfer state.
            ScanNum = (uint)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            switch (transferState)
            {
                case TransferState.OnLineDetect:
                    // Online detection first initializes the first card parameter from the first
                    // register group and the first frequency default, then refreshes the presets
                    // and sync.
                    CardParam[0].Init(this, base.Register[0].Registers, FrequencyDefaults[0], true);
                    UpdateAllPreinstallsParams();
                    base.UpdateGrainSync();
                    break;
                case TransferState.Monitor:
                    UpdateAllPreinstallsParams();
                    base.UpdateGrainSync();
                    break;
                // Reading a file and a monitor-connect update share one path: register data goes
                // to the card, then the selected parameter is saved, recalculated and its status
                // set.
                case TransferState.ReadFile:
                case TransferState.ConnectMoniotrUpdate:
                    //读文件时将界面参数更新到card数据并更新寄存器和容量计算
                    base.SaveRegisterDataToReceiver(_receiverCard);
                    CardParam[SelectIndex].SaveUIParamToReceiverCard();
                    CardParam[SelectIndex].UpdateCapability(-1.0F);
                    CardParam[SelectIndex].SetParamStatus();
                    break;
                case TransferState.SaveFile:
                    // 场频2.1的支持度，根据 最大场频计算，场频2.1的场频计算和芯片参数有关系，所以场频数据需要更新之后才能知道箱体支持场频2.1
                    _receiverCard.ConstData.CabinetConstructionInfo.VsFreMax = FrequencyDefaults?.Count > 0
                        ? FrequencyDefaults.Max(x => x.FixedValue) : 60f;
                    // Registers are synced both before and after the capability update, so the
                    // card ends with register data that matches the recalculated capability.
                    this.SyncRegisterDataToReceiver(_receiverCard);
                    CardParam[SelectIndex].SaveUIParamToReceiverCard();
                    CardParam[SelectIndex].UpdateCapability(-1.0F);
                    this.SyncRegisterDataToReceiver(_receiverCard);
                    break;
                default:
                    break;
            }
        }
        #region Cbb
        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
            // Unlike the 02 version, this returns before calling the base, so a null buffer or one
            // shorter than 1024 bytes is left untouched.
            if (data == null || data.Length < 1024) return;
            base.IReplacecbbAddress(data, isSmartMode);
            ChipHelper.IReplacecbbData(data, _receiverCard);
        }

        /// <summary>
        /// 坏点数据cbb,坏点A6寄存器配8
        /// </summary>
        /// <param name="data"></param>
        private void IReplacecbbBadPoint(byte[] data)
        {
            // The bad-point buffer first gets every normal Cbb substitution; then byte 0x7B is set
            // to 8, and `&= 0xF9` clears bits 1 and 2 of byte 0xBE while keeping the rest.
            IReplacecbbAddress(data);
            data[0x7B] = 0x08; //123 19
            data[0xBE] &= 0xF9; // 190 3   
        }


        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            // A copy of the current register groups is taken as the bad-point set before the
            // helper edits it, so the display register groups are not modified by that step.
            _receiverCard.ConstData.ChipRegisterBadPoint = _receiverCard.ConstData.ChipRegisterGroups.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups.Length);
            ChipHelper.SetBadPointRegiser(_receiverCard);

            // Two buffers are built from the same card: the display buffer gets the normal patches
            // and the bad-point buffer the extra bad-point bytes.
            _receiverCard.Scanboard02Info.SendDataDisplay = ReceiverCardOperate.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataDisplay);

            _receiverCard.Scanboard02Info.SendDataBadPoint = ReceiverCardOperate.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbBadPoint(_receiverCard.Scanboard02Info.SendDataBadPoint);

            //上电方案需实时更新
            _receiverCard.ConstData.ChipRegisterLatPower = DealPowerOnICReg(_receiverCard.ConstData.ChipRegisterGroups, _receiverCard.ConstData.ChipRegisterGroups.Length + 9);
        }

        /// <summary>
        /// Builds `length` groups, each starting as its own clone of the first input group, and
        /// applies the lat-power byte arrays across all of them. Input groups `0..length-10` are
        /// then cloned into slots 9 onward, so only slots 0–8 keep lat-power contents. With 20
        /// input groups and length 29, slots 9–28 hold inputs 0–19. `regValueGroups` needs at least
        /// `length - 9` entries.
        /// </summary>
        public static RegValueGroup[] DealPowerOnICReg(RegValueGroup[] regValueGroups, int length)
        {
            RegValueGroup[] tempRegValueGroups = new RegValueGroup[length];
            for (int i = 0; i < length; i++)
            {
                tempRegValueGroups[i] = regValueGroups[0].Clone();
            }
            tempRegValueGroups.ConvertByteArraysToRegValueGroups(ChipHelper.GetLatPower());
            for (int i = 0; i < length - 9; i++)
            {
                tempRegValueGroups[i + 9] = regValueGroups[i].Clone();
            }
            return tempRegValueGroups;
        }
        #endregion

        #region Auto Set

        public override bool FilledModuleInfoToScanBoardProperty()
        {
            // If the base fill fails, the chip-specific fill is skipped and false is returned.
            if (!base.FilledModuleInfoToScanBoardProperty()) return false;
            return Chip_SM16519S_AutoSetProperty.FilledModuleInfoToScanBoardProperty(_receiverCard);
        }

        public override bool UpdateScanBoardParamAfterScanSetting(Common.SmartSetting.CommonData.AutoSetStepParam param)
        {
            // The base result is ignored; this always reports true once the chip-specific update
            // has run.
            base.UpdateScanBoardParamAfterScanSetting(param);
            Chip_SM16519S_AutoSetProperty.UpdateScanBoardParamAfterScanSetting(_receiverCard);
            return true;
        }

        public override bool UpdateScanBoardParamAfterDistributionFinish(Common.SmartSetting.CommonData.AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterDistributionFinish(param);
            Chip_SM16519S_AutoSetProperty.UpdateScanBoardParamAfterDistributionFinish(_receiverCard);
            return true;
        }

        /// <summary>
        /// 将OE外延和柔性外延更新回扫描板
        /// </summary>
        /// <param name="card"></param>
        public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            // Acts on the card that is passed in, not on `_receiverCard`.
            base.UpdateScanParamBeforeReturnScanSetting(card);
            Chip_SM16519S_AutoSetProperty.UpdateScanParamBeforeReturnScanSetting(card);
        }
        #endregion

    }
}
