/*
 * Adapts the shared frequency-setting framework to the DP3370S chip for the version 2.1 UI. The
 * two fields point at one shared receiver card and chip-settings object, and every method reads
 * and changes those same register groups. InitParam picks what to refresh from the transfer state.
 * The smart-setting hooks first recompute capability at a fixed frame rate, then write the scan
 * count and the refresh count per frame into register groups 0, 1 and 13. SetRegisterBadPoint
 * builds the display, bad-point and power-on send buffers; each one gets the generic
 * IReplacecbbAddress patch before its chip-specific byte overrides.
 */
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Instances;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Chip_DP3370S_Pro.SmartSettings;
using Chip_DP3370S_Pro.SupportFrequency2_1;
using Common.Log;
using Common.Params;
using Common.SmartSetting.CommonData;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ArrayOfDPChipsSetting;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.CommonUI;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipCommon.MVVM;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.UI.Wpf.Controls;
using Nova.SILayer.HardwareWrapper;
using ScanBoardAccessor;
using System;
using System.Linq;

namespace Chip_DP3370S_Pro.SupportFrequency
{
    [ChipPlugin("DP3370S", "1", true, "1.0.0.1", "222222", MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent", AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2", UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp",
        VsFreqVersion = Common.Public.Enums.FreVerionEnum.Version2_1)]
    public class Chip_DP3370S : ChipAbstract2<Chip_DP3370S_Capability>, ICommunication2, IConvertChipReadDataFromScanBoard, ICommonCbbInterface
    {
        /// <summary>
        /// These references are taken once, at construction, from the shared constant instances;
        /// every method below works on them rather than on a card passed in.
        /// </summary>
        private ReceiverCard _receiverCard = Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance;
        private DPChipsSetting _chipSetting = Nova.DMLayer.Object.CommonConstValue.Instance.DPChipsSetting;

        public override float VsFreqVersion => 2;

        /// <summary>
        /// Clears the FrequencyModel reference of each card parameter before the base cleanup runs.
        /// </summary>
        protected override void ClearCardParamReferences()
        {
            foreach (var cardParam in CardParam)
            {
                cardParam.ClearReferences();
            }
            base.ClearCardParamReferences();
        }

        /// <summary>
        /// Only register items whose view model is a UC_DP3370S_ExtendViewModel get cleared; any
        /// other DataContext is skipped by the as-cast.
        /// </summary>
        protected override void ClearRegisterVMReferences()
        {
            if (Register?.Count > 0)
            {
                foreach (var registerItem in Register)
                {
                    var extendVm = registerItem.UC_Resister?.DataContext as UC_DP3370S_ExtendViewModel;
                    extendVm?.ClearReferences();
                }
            }

            base.ClearRegisterVMReferences();
        }
        /// <summary>
        /// The base patch always runs first. Buffers shorter than 512 bytes keep only the base
        /// changes.
        /// </summary>
        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            base.IReplace02Address(ref data, isSmartMode);
            if (data == null || data.Length < 512)
                return;

            data[402] = 6;
            // Reads bit 1 of the red register in group 10: 0x55 when it is 1, 0x54 otherwise.
            data[425] = (byte)(_receiverCard.ConstData.ChipRegisterGroups[10].Red.GetBitsValue(1, 1) == 1 ? 0x55 : 0x54);
            data[493] = 1;
        }

        /// <summary>
        /// Copies one field from the selected card parameter to all of them, including the selected
        /// one itself, and then saves and recomputes only the selected entry. Other enum values
        /// copy nothing but still save and recompute. The method does nothing while editing is in
        /// progress, and exceptions are logged rather than rethrown.
        /// </summary>
        public override void SynAllFreParam(ReceiverParamEnum paramEnum)
        {
            try
            {
                if (ConstValue.Instance.IsEditing)
                    return;
                switch (paramEnum)
                {
                    case ReceiverParamEnum.BlankTime:
                        CardParam.ForEach(x =>
                        x.BlankTime = CardParam[SelectIndex].BlankTime);
                        break;
                    case ReceiverParamEnum.BalnkStartTimecbb:
                        CardParam.ForEach(x =>
                        x.BalnkStartTimecbb = CardParam[SelectIndex].BalnkStartTimecbb);
                        break;
                    case ReceiverParamEnum.RowChangPointEndLabCbb:
                        CardParam.ForEach(x =>
                        x.RowChangPointEndLabCbb = CardParam[SelectIndex].RowChangPointEndLabCbb);
                        break;
                    case ReceiverParamEnum.RowCtrlEndCbb:
                        CardParam.ForEach(x =>
                        x.RowCtrlEndCbb = CardParam[SelectIndex].RowCtrlEndCbb);
                        break;
                }
                CardParam[SelectIndex].SaveUIParamToReceiverCard();
                CardParam[SelectIndex].UpdateCapability();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo() { Caption = "DP3370S场频2.1更新参数同步异常=>SynAllFreParam", Content = ex.Message, ErrLevel = ErrLevel.Error });
            }
        }


        /// <summary>
        /// ScanNum is taken from the first module's scan type, so ModuleInfos must not be empty.
        /// </summary>
        public override void InitParam(TransferState transferState)
        {
            base.InitParam(transferState);
            ScanNum = (uint)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;

            switch (transferState)
            {
                case TransferState.TransferSetting:
                    // Requires CardParam, Register and FrequencyDefaults to each have an entry at
                    // index 0.
                    CardParam[0].Init(this, Register[0].Registers, FrequencyDefaults[0]);
                    UpdateAllPreinstallsParams();
                    this.UpdateGrainSync();
                    break;
                case TransferState.ScanSetting:
                    UpdateAllPreinstallsParams();
                    break;
                case TransferState.Distribution:
                case TransferState.Gamma:
                    //读寄存器中的数据  更新界面
                    SaveRegisterDataToReceiver(_receiverCard);
                    CardParam[SelectIndex].SaveUIParamToReceiverCard();
                    CardParam[SelectIndex].UpdateCapability();
                    CardParam[SelectIndex].SetParamStatus();
                    break;
                case TransferState.MaxBright:
                    // The maximum frame rate is the highest FixedValue among the frequency
                    // defaults, for example 60 and 120 give 120. With no defaults it is 60.
                    _receiverCard.ConstData.CabinetConstructionInfo.VsFreMax = FrequencyDefaults?.Count > 0 ?
                        FrequencyDefaults.Max(x => x.FixedValue) : 60;
                    SyncRegisterDataToReceiver(_receiverCard);
                    CardParam[SelectIndex].SaveUIParamToReceiverCard();
                    CardParam[SelectIndex].UpdateCapability();
                    break;
            }
        } 
        /// <summary>
        /// Unlike IReplace02Address, the length check runs before the base call, so a buffer
        /// shorter than 1024 bytes is left completely untouched.
        /// </summary>
        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
            if (data == null || data.Length < 1024)
                return;
            base.IReplacecbbAddress(data, isSmartMode);
            ChipHelper.IReplacecbbData(data, _receiverCard, _chipSetting.K_ROW_EDGE);           
        }
         
        /// <summary>
        /// Builds the three send buffers from the current register state. A copy of the register
        /// groups is kept as the bad-point snapshot before SetBadPointRegiser runs.
        /// </summary>
        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            _receiverCard.ConstData.ChipRegisterBadPoint = ChipHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups);
            ChipHelper.SetBadPointRegiser(_receiverCard);
            // Each of the three buffers comes from its own ScanboardCbbData call and then gets its
            // own patch.
            _receiverCard.Scanboard02Info.SendDataDisplay = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataDisplay);

            _receiverCard.Scanboard02Info.SendDataBadPoint = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbBadPoint(_receiverCard.Scanboard02Info.SendDataBadPoint);

            _receiverCard.Scanboard02Info.SendDataPowerOn = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbPowerOn(_receiverCard.Scanboard02Info.SendDataPowerOn);
            // The power-on register set is a copy of the current groups with group 8 removed,
            // built by DealPowerOnICReg.
            _receiverCard.ConstData.ChipRegisterLatPower = DealPowerOnICReg(WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups));
        }
        /// <summary>
        /// Returns an empty array for null input. Otherwise it clones every group except index 8
        /// into an array of the same length. The array is packed forward, so the last slot stays
        /// null: 16 groups fill slots 0–14 from inputs 0–7 and 9–15, and slot 15 is null.
        /// </summary>
        public static RegValueGroup[] DealPowerOnICReg(RegValueGroup[] regValueGroups)
        {
            if (regValueGroups == null)
            {
                return new RegValueGroup[0];
            }
            RegValueGroup[] array = new RegValueGroup[regValueGroups.Length];
            int num = 0;
            for (int i = 0; i < regValueGroups.Length; i++)
            {
                if (i == 8)
                {
                    continue;
                }
                if (num < array.Length)
                {
                    array[num] = regValueGroups[i].Clone();
                    num++;
                }
            }

            return array;
        }

        #region DP3370s

        /// <summary>
        /// 处理完cbb数据相关处理 再处理  之前的发送字节数等处理
        /// </summary>
        /// <param name="sendDataPowerOn"></param>
        private void IReplacecbbPowerOn(byte[] sendDataPowerOn)
        {
            // The generic cbb patch runs first, so the fixed values written below overwrite
            // whatever it put at these offsets.
            IReplacecbbAddress(sendDataPowerOn);
            sendDataPowerOn[8] = 0;
            sendDataPowerOn[9] = 10;
            sendDataPowerOn[10] = 0;
            sendDataPowerOn[11] = 10;
            sendDataPowerOn[12] = 0;
            sendDataPowerOn[13] = 10;
            sendDataPowerOn[56] = 0x29;
            sendDataPowerOn[57] = 0x0;
            // The bad-point buffer writes 6 to this same offset, while power-on writes 0x29.
            sendDataPowerOn[123] = 0x29;
        }
        private void IReplacecbbBadPoint(byte[] data)
        {
            // Same order as the power-on buffer: the generic patch first, then the single override
            // at offset 123.
            IReplacecbbAddress(data);
            data[123] = 6;
        }

        #endregion

        /// <summary>
        /// Runs the base fill and then the DP3370S-specific fill. It returns true whatever the base
        /// returned.
        /// </summary>
        public override bool FilledModuleInfoToScanBoardProperty()
        {
            base.FilledModuleInfoToScanBoardProperty();
            Chip_DP3370S_AutoSetProperty.FilledModuleInfoToScanBoardProperty(_receiverCard, _chipSetting);
            return true;
        }

        /// <summary>
        /// 智能设置扫描设置成功后，填入芯片特有的设置信息
        /// </summary>
        /// <param name="param"></param>
        public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            // Capability is recomputed at a fixed 60 frames per second, which sets RefNumPerVs for
            // the register writes below.
            base.UpdateScanBoardParamAfterScanSetting(param);
            Chip_DP3370S_Caculator caculator = new Chip_DP3370S_Caculator();
            caculator.UpdateCapability<bool>(_receiverCard, 60f, false, _chipSetting);
            //修改扫描类型
            byte scanCount = (byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            // The low 7 bits of group 0 hold the scan count minus one; a scan type of 32 stores
            // 31. All three colour registers get the same value.
            _receiverCard.ConstData.ChipRegisterGroups[0].Red = _receiverCard.ConstData.ChipRegisterGroups[0].Red.SetBitsValue(6, 0, (ushort)(scanCount - 1));
            _receiverCard.ConstData.ChipRegisterGroups[0].Green = _receiverCard.ConstData.ChipRegisterGroups[0].Green.SetBitsValue(6, 0, (ushort)(scanCount - 1));
            _receiverCard.ConstData.ChipRegisterGroups[0].Blue = _receiverCard.ConstData.ChipRegisterGroups[0].Blue.SetBitsValue(6, 0, (ushort)(scanCount - 1));

            // refnum − 1 is split across two registers: bit 7 of group 13 gets the value shifted
            // right by 7, and bits 6..0 of group 1 get the low 7 bits. For example, refnum 200
            // gives 199, so group 13 bit 7 gets 1 and group 1 gets 71.
            int refnum = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            _receiverCard.ConstData.ChipRegisterGroups[13].Red = _receiverCard.ConstData.ChipRegisterGroups[13].Red.SetBitsValue(7, 7, (byte)((refnum - 1) >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Green = _receiverCard.ConstData.ChipRegisterGroups[13].Green.SetBitsValue(7, 7, (byte)((refnum - 1) >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Blue = _receiverCard.ConstData.ChipRegisterGroups[13].Blue.SetBitsValue(7, 7, (byte)((refnum - 1) >> 7));

            _receiverCard.ConstData.ChipRegisterGroups[1].Red = _receiverCard.ConstData.ChipRegisterGroups[1].Red.SetBitsValue(6, 0, (byte)((refnum - 1) & 0x7F));
            _receiverCard.ConstData.ChipRegisterGroups[1].Green = _receiverCard.ConstData.ChipRegisterGroups[1].Green.SetBitsValue(6, 0, (byte)((refnum - 1) & 0x7F));
            _receiverCard.ConstData.ChipRegisterGroups[1].Blue = _receiverCard.ConstData.ChipRegisterGroups[1].Blue.SetBitsValue(6, 0, (byte)((refnum - 1) & 0x7F));
            return true;
        }

        /// <summary>
        /// 智能设置分配灰度完成后，填入和扫描设置，分配灰度同时感染的参数
        /// </summary>
        public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            // Same refresh-count split as after scan setting, but the scan-count register is left
            // as it is. Afterwards the first card parameter updates register 13 bits 7..6.
            base.UpdateScanBoardParamAfterDistributionFinish(param);
            Chip_DP3370S_Caculator caculator = new Chip_DP3370S_Caculator();
            caculator.UpdateCapability<bool>(_receiverCard, 60f, false, _chipSetting);

            int refnum = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            _receiverCard.ConstData.ChipRegisterGroups[13].Red = _receiverCard.ConstData.ChipRegisterGroups[13].Red.SetBitsValue(7, 7, (byte)((refnum - 1) >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Green = _receiverCard.ConstData.ChipRegisterGroups[13].Green.SetBitsValue(7, 7, (byte)((refnum - 1) >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Blue = _receiverCard.ConstData.ChipRegisterGroups[13].Blue.SetBitsValue(7, 7, (byte)((refnum - 1) >> 7));

            _receiverCard.ConstData.ChipRegisterGroups[1].Red = _receiverCard.ConstData.ChipRegisterGroups[1].Red.SetBitsValue(6, 0, (byte)((refnum - 1) & 0x7F));
            _receiverCard.ConstData.ChipRegisterGroups[1].Green = _receiverCard.ConstData.ChipRegisterGroups[1].Green.SetBitsValue(6, 0, (byte)((refnum - 1) & 0x7F));
            _receiverCard.ConstData.ChipRegisterGroups[1].Blue = _receiverCard.ConstData.ChipRegisterGroups[1].Blue.SetBitsValue(6, 0, (byte)((refnum - 1) & 0x7F));

            this.CardParam[0].SetReg13Bit7To6();
            return true;
        }

        /// <summary>
        /// 该函数智能设置中 重新填入参数
        /// </summary>
        /// <param name="card"></param>
        public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            // Recomputes capability at 20 frames per second instead of 60, then rewrites the scan
            // count and refresh-count registers of _receiverCard. The card argument is only passed
            // to the base.
            base.UpdateScanParamBeforeReturnScanSetting(card);
            Chip_DP3370S_Caculator caculator = new Chip_DP3370S_Caculator();
            caculator.UpdateCapability<bool>(_receiverCard, 20f, false, _chipSetting);
            //修改扫描类型
            byte scanCount = (byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            _receiverCard.ConstData.ChipRegisterGroups[0].Red = _receiverCard.ConstData.ChipRegisterGroups[0].Red.SetBitsValue(6, 0, (ushort)(scanCount - 1));
            _receiverCard.ConstData.ChipRegisterGroups[0].Green = _receiverCard.ConstData.ChipRegisterGroups[0].Green.SetBitsValue(6, 0, (ushort)(scanCount - 1));
            _receiverCard.ConstData.ChipRegisterGroups[0].Blue = _receiverCard.ConstData.ChipRegisterGroups[0].Blue.SetBitsValue(6, 0, (ushort)(scanCount - 1));

            int refnum = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            _receiverCard.ConstData.ChipRegisterGroups[13].Red = _receiverCard.ConstData.ChipRegisterGroups[13].Red.SetBitsValue(7, 7, (byte)((refnum - 1) >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Green = _receiverCard.ConstData.ChipRegisterGroups[13].Green.SetBitsValue(7, 7, (byte)((refnum - 1) >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Blue = _receiverCard.ConstData.ChipRegisterGroups[13].Blue.SetBitsValue(7, 7, (byte)((refnum - 1) >> 7));

            _receiverCard.ConstData.ChipRegisterGroups[1].Red = _receiverCard.ConstData.ChipRegisterGroups[1].Red.SetBitsValue(6, 0, (byte)((refnum - 1) & 0x7F));
            _receiverCard.ConstData.ChipRegisterGroups[1].Green = _receiverCard.ConstData.ChipRegisterGroups[1].Green.SetBitsValue(6, 0, (byte)((refnum - 1) & 0x7F));
            _receiverCard.ConstData.ChipRegisterGroups[1].Blue = _receiverCard.ConstData.ChipRegisterGroups[1].Blue.SetBitsValue(6, 0, (byte)((refnum - 1) & 0x7F));
        }

        /// <summary>
        /// 扫描类型是否符合
        /// </summary>
        /// <param name="param">AutoSetMainParam</param>
        /// <returns>true 符合 false 不符合</returns>
        public override bool IsSupportScanType(AutoSetStepParam param)
        {
            // A scan type equal to the maximum is accepted; only larger values return false.
            int maxSupport = ChipHelper.GetMaxSupportScanCount(_receiverCard);
            if ((int)param.ScanType <= maxSupport)
            {
                return true;
            }
            return false;
        }
    }
}
