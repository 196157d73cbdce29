/*
 * Implements a frame-rate (vertical frequency) plugin for the DP3368_CBB chip. It keeps three
 * index-aligned lists: CardParam for each frequency's parameters, Register for its register models
 * and FrequencyDefaults for its fixed values. It moves UI values into a receiver card object that
 * it captures once when constructed. Lifecycle overrides (InitParam by transfer state, add, edit
 * and remove of frequencies, parameter sync) save those values into the card and recompute
 * capability. GetPackages builds one 8192-byte block per frequency from CBB header, register and
 * gamma data, then appends trailing command packages. Scan-setting hooks run
 * Chip_DP3368CBB_Caculator and encode scan and refresh counts into registers 0, 1 and 13, and
 * SetRegisterBadPoint derives display, correction and power-on CBB buffers.
 */
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Factory;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Chip_DP3368CBB_Pro.SupportFrequency2_1;
using Chip_DP3368CBB_Pro.ViewModel;
using Common.Log;
using Common.Params;
using Common.Public.Enums;
using Common.SmartSetting.CommonData;
using GalaSoft.MvvmLight.Messaging;
using Nova.DMLayer.Common;
using Nova.DMLayer.Common.Data;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ArrayOfDPChipsSetting;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Utilities;
using Nova.SILayer.HardwareWrapper;
using PDLayer.Bin;
using ScanBoardAccessor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Chip_DP3368CBB_Pro.SupportFrequency
{
    /// <summary>
    /// 帧宽度2.1的主体类
    /// </summary>
    [ChipPluginAttribute("DP3368_CBB", "1", true, "1.0.0.1", "222222", MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent", AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2", UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp", VsFreqVersion = FreVerionEnum.Version2_1)]
    public class Chip_DP3368CBB : ChipAbstract2<Chip_DP3368CBB_Capability>, ICommunication2, IConvertChipReadDataFromScanBoard, Nova.SILayer.HardwareWrapper.ICommonCbbInterface
    {
        #region  重写基类方法

        /// <summary>
        /// Captured once when the instance is created; every override below reads and writes this
        /// object, even those that are handed a card argument.
        /// </summary>
        private Nova.DMLayer.Object.ScanBoard.ReceiverCard _receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
        private DPChipsSetting _chipSetting = CommonConstValue.Instance.DPChipsSetting;
        /// <summary>
        /// Cache behind Blackfield; stays -1 until the card has a CapabilityParam to read from or a
        /// value is assigned.
        /// </summary>
        private int m_blackField = -1;

        public override float VsFreqVersion
        {
            get
            {
                // Returns a fixed 2.0, whatever VsFreqVersion value the plugin attribute carries.
                return 2.0f;
            }
        }

        protected override void ClearCardParamReferences()
        {
            // Each capability object releases its own references before the base call clears the
            // collection, while the items can still be enumerated.
            foreach (Chip_DP3368CBB_Capability item in CardParam)
            {
                item.ClearReferences();
            }
            base.ClearCardParamReferences();
        }


        protected override void ClearRegisterVMReferences()
        {
            // The null-conditional Count makes a null Register list skip the loop instead of
            // throwing.
            if (Register?.Count > 0)
            {
                foreach (var reg in Register)
                {
                    // Only register views whose DataContext is the extend view model are released;
                    // other or missing DataContexts are passed over.
                    UC_DP3368CBB_ExtendViewModel grayBalanceModel = reg.UC_Resister?.DataContext as UC_DP3368CBB_ExtendViewModel;
                    if (grayBalanceModel != null)
                        grayBalanceModel.ClearReferences();
                }
            }
            base.ClearRegisterVMReferences();
        }
        /// <summary>
        /// 黑场预设修改 
        /// </summary>
        public int Blackfield
        {
            get
            {
                // Each read refreshes the cache from the card when the whole path exists;
                // otherwise the last cached value, or -1, is returned.
                if (_receiverCard != null && _receiverCard.ConstData != null && _receiverCard.ConstData.CapabilityParam != null)
                    m_blackField = (int)_receiverCard.ConstData.CapabilityParam.BlankOptPreSet;

                return m_blackField;
            }
            set
            {
                m_blackField = value;
                RaisePropertyChanged(nameof(Blackfield));
                // The cast to ushort wraps out-of-range values in the default unchecked context,
                // e.g. -1 is stored as 65535.
                if (_receiverCard != null && _receiverCard.ConstData != null && _receiverCard.ConstData.CapabilityParam != null)
                    _receiverCard.ConstData.CapabilityParam.BlankOptPreSet = (ushort)m_blackField;

                // Every frequency is saved and recomputed, because the preset lives on the shared
                // card and affects all of them.
                UpdateAllPreinstallsParams();
            }
        }
        /// <summary>
        /// 更新所有参数
        /// </summary>
        private void UpdateAllPreinstallsParams()
        {
            // Iterates by FrequencyDefaults.Count, so CardParam must hold at least that many
            // entries or indexing throws.
            if (FrequencyDefaults == null)
                return;
            //修改配置参数
            for (int i = 0; i < FrequencyDefaults.Count; i++)
            {
                // Save first, then recompute, so UpdateCapability works from the values just
                // written into the card.
                CardParam[i].SaveUIParamToReceiverCard();
                CardParam[i].UpdateCapability();
            }
        }
        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            // The base builds the buffer first; the writes below overwrite only three bytes and
            // are skipped for buffers under 512 bytes.
            base.IReplace02Address(ref data, isSmartMode);
            if (data == null || data.Length < 512)
                return;
            //重新封装 芯片二
            data[402] = 0x06;
            //判断是否开启逐点校正
            data[425] = (byte)(_receiverCard.ConstData.ChipRegisterGroups[10].Red.GetBitsValue(1, 1) == 1 ? 0x55 : 0x54); //#亮度调节开显示
            // Byte 425 follows bit 1 of register group 10 (red channel): 1 gives 0x55, anything
            // else gives 0x54.
            data[493] = 0x01; //#寄存器刷新
        }

        public override void AfterInitParam()
        {
            // SetParamStatus runs both before and after UpdateDecodeParamRange, so the final
            // status reflects the recalculated range.
            CardParam[SelectIndex].SetParamStatus();
            CardParam[SelectIndex].UpdateDecodeParamRange();
            CardParam[SelectIndex].SetParamStatus();
        }

        public override void SynAllFreParam(ReceiverParamEnum paramEnum)
        {
            try
            {
                // Syncing is skipped while a frequency is being edited, so values typed in the
                // edit dialog are not copied around.
                if (ConstValue.Instance.IsEditing)
                    return;
                switch (paramEnum)
                {
                    case ReceiverParamEnum.BlackTime:
                        // Each case copies one field from the selected frequency to every
                        // frequency; enum values not listed copy nothing but still save the
                        // selected one below.
                        CardParam.ForEach(x => x.BlankTime = CardParam[SelectIndex].BlankTime);
                        break;
                    case ReceiverParamEnum.BlackTimeUint:
                        {
                            CardParam.ForEach(x => x.BalnkStartTimecbb = CardParam[SelectIndex].BalnkStartTimecbb);
                            break;
                        }
                    case ReceiverParamEnum.Reg3_7To0Name:
                        {
                            CardParam.ForEach(x => x.RowChangPointEndLabCbb = CardParam[SelectIndex].RowChangPointEndLabCbb);
                            break;
                        }
                    case ReceiverParamEnum.Reg4_7To0Name:
                        {
                            CardParam.ForEach(x => x.RowCtrlEndCbb = CardParam[SelectIndex].RowCtrlEndCbb);
                            break;
                        }
                }
                // Only the selected frequency is saved and recomputed here; the others receive the
                // copied value but are not pushed into the card.
                CardParam[SelectIndex].SaveUIParamToReceiverCard();
                CardParam[SelectIndex].UpdateCapability();
            }
            catch (Exception ex)
            {
                // Exceptions are swallowed after logging at Info level, so callers never see a
                // sync failure.
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "DP3368_ND场频2.1更新参数同步异常=>SynAllFreParam",
                    Content = ex.Message,
                    ErrLevel = ErrLevel.Info
                });
            }
        }

        public override void InitParam(TransferState transferState)
        {
            base.InitParam(transferState);
            // The scan count comes from the first module only; an empty ModuleInfos list throws
            // here.
            ScanNum = (uint)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            switch (transferState)
            {
                case TransferState.OpenDev:
                    // On open only the first frequency is bound to Register[0] and
                    // FrequencyDefaults[0] before every frequency is saved.
                    CardParam[0].Init(this, Register[0].Registers, FrequencyDefaults[0]);
                    UpdateAllPreinstallsParams();
                    UpdateGrainSync();//更新修正值
                    break;
                case TransferState.ShowTestPattern:
                    UpdateAllPreinstallsParams();
                    break;
                case TransferState.AfterLocation:
                case TransferState.PowerOn:
                    // Registers are written to the card before the selected frequency's UI values,
                    // then status is refreshed last.
                    SaveRegisterDataToReceiver(_receiverCard);
                    CardParam[SelectIndex].SaveUIParamToReceiverCard();
                    CardParam[SelectIndex].UpdateCapability();
                    CardParam[SelectIndex].SetParamStatus();
                    break;
                case TransferState.ParamSetting:
                    // VsFreMax becomes the highest FixedValue, e.g. defaults 60 and 120 give 120;
                    // with no defaults it falls back to 60.
                    _receiverCard.ConstData.CabinetConstructionInfo.VsFreMax = FrequencyDefaults?.Count > 0 ? FrequencyDefaults.Max(x => x.FixedValue) : 60f;
                    CardParam[SelectIndex].SaveUIParamToReceiverCard();
                    CardParam[SelectIndex].UpdateCapability();
                    SyncRegisterDataToReceiver(_receiverCard);
                    break;
                default:
                    break;
            }
        }

        public override void NotifyUpdateCapability(ChipCommon.Model.Register register)
        {
            // Sends the selected frequency's FixedValue to UpdateScanboardParam listeners only
            // when not editing and defaults exist.
            if (FrequencyDefaults != null && !ConstValue.Instance.IsEditing && CardParam[SelectIndex] != null)
                Messenger.Default.Send(FrequencyDefaults[SelectIndex].FixedValue, MessengerToken.UpdateScanboardParam);
        }

        public override void AddItem(AddFrequencyModel addFrequencyModel)
        {
            base.AddItem(addFrequencyModel);
            // The base has already appended the item, so the new entry is the last CardParam; it
            // is initialised from the currently selected register set and the matching last
            // FrequencyDefaults entry.
            CardParam[CardParam.Count - 1].Init(this, Register[SelectIndex].Registers, FrequencyDefaults[CardParam.Count - 1]);
            UpdateGrainSync();//更新修正值
        }

        public override void EditItem(AddFrequencyModel addFrequencyModel)
        {
            // A negative index means no frequency matched the model, and nothing is changed.
            int index = FindSelectedFrequencyIndex(addFrequencyModel);
            if (index < 0)
                return;
            CardParam[index].Update(_receiverCard, addFrequencyModel);
            UpdateGrainSync();//更新修正值
        }

        public override void RemoveItem(int index)
        {
            // The base removal runs even for a negative index; only the gain-view refresh is
            // skipped then.
            base.RemoveItem(index);
            if (index < 0)
                return;

            UpdateGrainSync();//更新修正值
        }

        public override List<T> GetPackages<T>()
        {
            //获取所有场频下的基础参数
            OneMutiModePreciseGrayscaleCoef preciseCoef = _receiverCard.MutiModeCalibrationInfo?.PreciseGrayscaleCoefsList.Find(item => item.ModeName == _receiverCard.Modes[_receiverCard.SelectChipModelIndex]);
            // graycoefList is null when there is no calibration info or no entry matches the
            // current mode name.
            List<PreciseGrayscaleCoef> graycoefList = preciseCoef?.PreciseGrayscaleCoefsList;
            List<T> packages = new List<T>();
            // These buffers are declared outside the loop; GetGrayCoef refills the gamma arrays
            // through ref on every pass.
            byte[] cbb12, modeCbb, gamma = null, tmp_gamma = null, color, korGamma = null, magGamma = null, magnitude = null;
            uint frqAddr = 0;

            for (int index = 0; index < CardParam.Count; index++)
            {
                // Frequencies with no model are skipped, so the package count can be lower than
                // CardParam.Count.
                var frequencyModel = CardParam[index].GetFrequencyModel();
                if (frequencyModel == null)
                    continue;
                var fixvalue = frequencyModel.FixedValue;
                // Registers, UI values and capability are pushed into the card for this index
                // first, so the CBB data read below belongs to this frequency.
                SyncRegisterDataToReceiver(_receiverCard, index);
                CardParam[index].SaveUIParamToReceiverCard();
                //同步地址12~13
                CardParam[index].UpdateCapability();//刚开始发送寄存器1时，走错误发送，剩下地址12-其他地址正确
                // A fresh 8192-byte buffer per frequency keeps each package from sharing memory
                // with the previous one.
                tmp_gamma = new byte[8192];
                cbb12 = CardParam[index].CbbHeadToArray(fixvalue);
                // Each of gamma, korGamma and magGamma must come back with at least 2048 bytes, or
                // the Array.Copy calls below throw.
                GetGrayCoef(frequencyModel, graycoefList, ref gamma, ref korGamma, ref magGamma, ref magnitude);
                _receiverCard.ConstData.CapabilityParam.Magnitude = ArrayUtils.Copy(magnitude);
                //获取CBB参数
                modeCbb = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard);
                // The CBB block read from the card gets this chip's byte overrides before it is
                // packed.
                IReplacecbbAddress(modeCbb);
                //获取所有寄存器
                color = ChipRegValuesToBytes(Register[index].Registers);
                // Each frequency takes its own 0x2000-byte slot, e.g. index 2 gives offset 0x4000.
                frqAddr = (uint)(0x2000 * index);

                // Buffer layout: 0-1023 CBB data with its first 8 bytes replaced by the frequency
                // header, 1024-2047 register bytes, then 2048 bytes each of gamma, korGamma and
                // magGamma at 2048, 4096 and 6144.
                Array.Copy(cbb12, 0, modeCbb, 0, cbb12.Length >= 8 ? 8 : cbb12.Length);
                Array.Copy(modeCbb, 0, tmp_gamma, 0, modeCbb.Length >= 1024 ? 1024 : modeCbb.Length);
                Array.Copy(color, 0, tmp_gamma, 1024, color.Length >= 1024 ? 1024 : color.Length);
                Array.Copy(gamma, 0, tmp_gamma, 1024 * 2, 2048);
                Array.Copy(korGamma, 0, tmp_gamma, 1024 * 4, 2048);
                Array.Copy(magGamma, 0, tmp_gamma, 1024 * 6, 2048);

                if (typeof(T) == typeof(PackageRequest))
                {
                    // The request form carries the per-frequency slot as Offset under tag 169.
                    packages.Add((T)(object)GetPackage<PackageRequest>(new PackageRequest { TagAddr = 169, DataFour = tmp_gamma, Offset = (int)frqAddr, SleepTime = 0 }));
                }
                else
                {
                    // The block form adds the slot to a base address, e.g. index 2 gives
                    // 0x37004000.
                    packages.Add((T)(object)GetPackage<Block>(SendPackage.GetBlock(tmp_gamma, 0x37000000 + frqAddr, 0, 0, 0)));
                }

            }
            // Colour gamut packages are appended after the two trailing commands; a null or empty
            // list adds nothing.
            var colorGamutPackages = ImageEngineHelper.GetColorGamutPackageList<T>(graycoefList);
            if (typeof(T) == typeof(PackageRequest))
            {
                // Writes a single 5 at offset 130; the block form below uses address 0x02000082,
                // whose low byte is the same 130.
                packages.Add((T)(object)GetPackage<PackageRequest>(new PackageRequest { TagAddr = 160, DataFour = new byte[] { 5 }, Offset = 130 }));
                // Waits for the reply with the timeout values set here; the block form below uses
                // its own timeout of 5000.
                packages.Add((T)(object)GetPackage<PackageRequest>(new PackageRequest() { TagAddr = 163, DataFour = new byte[1], Offset = -1, Timeout = 2000, AfterTimeout = 100 }));
                if (colorGamutPackages?.Count > 0)
                {
                    packages.AddRange(colorGamutPackages);
                }
            }
            else
            {
                packages.Add((T)(object)GetPackage<Block>(SendPackage.GetBlock(new byte[] { 5 }, 0x02000082, 0, 0, 0)));
                packages.Add((T)(object)GetPackage<Block>(SendPackage.GetBlock(new byte[1], 0x010000C1, 0, 5000, 100)));
                if (colorGamutPackages?.Count > 0)
                {
                    packages.AddRange(colorGamutPackages);
                }
            }
            return packages;
        }

        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
            // Buffers under 1024 bytes are returned untouched, and the base replacement is skipped
            // for them as well.
            if (data == null || data.Length < 1024)
                return;
            base.IReplacecbbAddress(data, isSmartMode);
            //更新场频相关参数
            data[56] = 0x2A;
            // 16-bit values are written low byte first, e.g. ShiftUnitCount 960 gives 0xC0 then
            // 0x03.
            data[62] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 0);
            data[63] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            // Division binds tighter than the shift, so the pair holds BlankTime/DclkUnitCycle,
            // e.g. 400/8 = 50 gives 0x32, 0x00; the same value repeats at 93-94 and 105-106.
            data[64] = (byte)(_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle >> 0);
            data[65] = (byte)(_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle >> 8);
            data[76] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 0);
            data[77] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            // The mode is forced to 0 on the card, so byte 84 becomes 0x08 and the mode bits
            // computed for byte 183 come out 0.
            _receiverCard.Scanboard02Info.DriverDclkMode = 0;
            data[84] = (byte)_receiverCard.Scanboard02Info.DriverDclkMode == 0 ? (byte)0x08 : (byte)0x04; //enfclk
            data[91] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 0);
            data[92] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);
            data[93] = (byte)(_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle >> 0);
            data[94] = (byte)(_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle >> 8);
            data[105] = (byte)(_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle >> 0);
            data[106] = (byte)(_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle >> 8);
            data[111] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 0);
            data[112] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);
            data[123] = 0x2A;
            data[134] = 1;

            // Stores the DCLK cycle minus its phase, e.g. 8 - 3 = 5 gives 0x05, 0x00.
            data[138] = (byte)(_receiverCard.ConstData.CapabilityParam.DclkUnitCycle - _receiverCard.ConstData.CapabilityParam.DclkPhase);
            data[139] = (byte)((_receiverCard.ConstData.CapabilityParam.DclkUnitCycle - _receiverCard.ConstData.CapabilityParam.DclkPhase) >> 8);

            data[140] = 0x07;
            data[162] = 0x00; data[163] = 0x00;
            data[169] = 0x01;
            //预消隐
            data[161] = 0x00;
            //亮度修正值
            ushort totalRows = (ushort)(_receiverCard.ConstData.ChipRegisterGroups[13].Red.GetBitsValue(7, 7) * 128 + _receiverCard.ConstData.ChipRegisterGroups[1].Red.GetBitsValue(6, 0) + 1);
            // Rebuilds the row count from the split made by the scan-setting hooks: bit 7 of
            // register 13 counts 128 and bits 6-0 of register 1 the rest, plus 1, e.g. 1*128 + 71
            // + 1 = 200.
            data[181] = (byte)totalRows;
            data[182] = (byte)(totalRows >> 8);

            //<DriverDclkMode, 22~23>[0:normal, 1:stretch two-edge, 2: stretch one-edge]
            byte DriverDclkMode = _receiverCard.Scanboard02Info.DriverDclkMode == 0 ? (byte)0 : (byte)0x01;
            // Mode 0 maps to 0 and 2 to 2, any other nonzero value to 1. Byte 183 then packs
            // K_OPEN_DET at bit 7, K_ROW_EDGE at bit 6, K_BRIGHT_FAST at bit 4, the mode in the
            // low bits and 0x08, e.g. both flags set with mode 0 give 0xC8.
            DriverDclkMode = _receiverCard.Scanboard02Info.DriverDclkMode == 2 ? (byte)0x02 : DriverDclkMode;
            //<K_BRIGHT_FAST, 26> 暂时不支持
            byte K_BRIGHT_FAST = 0;
            //<K_ROW_EDGE, 25>
            byte K_ROW_EDGE = _chipSetting.K_ROW_EDGE == 0 ? (byte)0x00 : (byte)0x01;
            //<K_OPEN_DET, 27>
            byte K_OPEN_DET = _chipSetting.K_OPEN_DET == 0 ? (byte)0x00 : (byte)0x01;
            //消隐模式（1用自定义消隐，0用全局默认消隐）
            //非预消隐 0x00，预消隐0x08 重新封装是1 -->将更新地址12的专属参数写到RAM，要求做到logo时候再封装
            data[183] = (byte)((K_OPEN_DET << 7) + (K_ROW_EDGE << 6) + (K_BRIGHT_FAST << 4) + DriverDclkMode + 0x08);
            data[218] = 0x14;
            data[219] = 0x04;
        }

        public void UpdateGrainSync()
        {
            // Gives every register view the full Register list, so each gain view sees all
            // frequencies after an add, edit or remove.
            if (Register == null)
                return;
            for (int i = 0; i < Register.Count; i++)
            {
                RegisterModel register = Register[i];
                // Every non-null UC_Resister must have a DataContext implementing
                // IChipCurrentGain, or the cast throws.
                if (register.UC_Resister != null)
                {
                    ((IChipCurrentGain)register.UC_Resister.DataContext).ListTransfer = Register;
                }
            }
        }

        public override void AnalysisChipRelatedData(CabinetConvertHelper.RecviverCardReadParam readScanBoardParam, ref ReceiverCard card)
        {
            // Parsing goes through the 2.1 variant of the base analysis.
            base.AnalysisChipRelatedDataV2_1(readScanBoardParam, ref card);

            // Assigning through the Blackfield property also writes the preset into _receiverCard,
            // not into card, and re-saves every frequency.
            if (card != null && card.ConstData != null && card.ConstData.CapabilityParam != null)
                Blackfield = (int)card.ConstData.CapabilityParam.BlankOptPreSet;
        }

        public override void SaveRegisterDataToReceiver(Nova.DMLayer.Object.ScanBoard.ReceiverCard receiverCard, int selectIndex = -1)
        {
            base.SaveRegisterDataToReceiver(receiverCard, selectIndex);
            // Computed in float and truncated by the uint cast, e.g. DclkHigh 3 over cycle 8 gives
            // 37.5, stored as 37.
            receiverCard.ConstData.CapabilityParam.DclkHighRatio = (uint)(((float)receiverCard.ConstData.CapabilityParam.DclkHigh / 1) / receiverCard.ConstData.CapabilityParam.DclkUnitCycle * 100);
        }

        /// <summary>
        /// Steps 0-5 below each overwrite a whole 16-bit register in the copy with a value taken
        /// from another register plus a bit change, so ChipRegisterGroups itself is untouched.
        /// </summary>
        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            //注意：多寄存器合一个包发送时，送显 逐点校正，以及上电时，写往下一个LAT锁存，为2个包时，要清楚对应包的LAT
            _receiverCard.ConstData.ChipRegisterBadPoint = CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups);

            //0: 写内部寄存器
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 0, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[0].Red.SetBitsValue(7, 7, 1));
            // Each step repeats identically for the green and blue channels.
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 0, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[0].Green.SetBitsValue(7, 7, 1));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 0, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[0].Blue.SetBitsValue(7, 7, 1));

            //1: 写ADDR_M模式,清除锁存
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 1, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[1].Red.SetBitsValue(7, 7, 0));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 1, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[1].Green.SetBitsValue(7, 7, 0));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 1, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[1].Blue.SetBitsValue(7, 7, 0));
            // This reads register 1 after its bit 7 was cleared above, so the order of these two
            // steps matters.
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 1, 6, 0, _receiverCard.ConstData.ChipRegisterBadPoint[1].Red.GetBitsValue(6, 0) - 2);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 1, 6, 0, _receiverCard.ConstData.ChipRegisterBadPoint[1].Green.GetBitsValue(6, 0) - 2);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 1, 6, 0, _receiverCard.ConstData.ChipRegisterBadPoint[1].Blue.GetBitsValue(6, 0) - 2);

            //2: 写ADDR_M模式,普通启动
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 2, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[9].Red.SetBitsValue(7, 5, 4));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 2, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[9].Green.SetBitsValue(7, 5, 4));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 2, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[9].Blue.SetBitsValue(7, 5, 4));

            //3: 准备数据
            _receiverCard.ConstData.ChipRegisterBadPoint[3].Red = _receiverCard.ConstData.ChipRegisterBadPoint[3].Red.SetBitsValue(7, 0, _receiverCard.ConstData.ChipRegisterBadPoint[6].Red.GetBitsValue(7, 0) >> 2);
            // Register 3 takes register 6's low byte shifted right by 2 and its high byte
            // unchanged, e.g. 0x12C8 gives 0x1232.
            _receiverCard.ConstData.ChipRegisterBadPoint[3].Green = _receiverCard.ConstData.ChipRegisterBadPoint[3].Green.SetBitsValue(7, 0, _receiverCard.ConstData.ChipRegisterBadPoint[6].Green.GetBitsValue(7, 0) >> 2);
            _receiverCard.ConstData.ChipRegisterBadPoint[3].Blue = _receiverCard.ConstData.ChipRegisterBadPoint[3].Blue.SetBitsValue(7, 0, _receiverCard.ConstData.ChipRegisterBadPoint[6].Blue.GetBitsValue(7, 0) >> 2);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 3, 15, 8, _receiverCard.ConstData.ChipRegisterBadPoint[6].Red.GetBitsValue(15, 8));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 3, 15, 8, _receiverCard.ConstData.ChipRegisterBadPoint[6].Green.GetBitsValue(15, 8));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 3, 15, 8, _receiverCard.ConstData.ChipRegisterBadPoint[6].Blue.GetBitsValue(15, 8));

            //4: 启动
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 4, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[10].Red.SetBitsValue(0, 0, 1));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 4, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[10].Green.SetBitsValue(0, 0, 1));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 4, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[10].Blue.SetBitsValue(0, 0, 1));

            //5: 查询
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 5, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[10].Red.SetBitsValue(0, 0, 0));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 5, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[10].Green.SetBitsValue(0, 0, 0));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 5, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[10].Blue.SetBitsValue(0, 0, 0));


            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 10, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[10].Red.SetBitsValue(1, 1, 1));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 10, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[10].Green.SetBitsValue(1, 1, 1));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 10, 15, 0, _receiverCard.ConstData.ChipRegisterBadPoint[10].Blue.SetBitsValue(1, 1, 1));

            // Three separate CBB buffers are read from the card, each patched differently:
            // display, point-by-point correction and power-on.
            _receiverCard.Scanboard02Info.SendDataDisplay = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataDisplay);

            _receiverCard.Scanboard02Info.SendDataBadPoint = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbBadPoint(_receiverCard.Scanboard02Info.SendDataBadPoint);

            _receiverCard.Scanboard02Info.SendDataPowerOn = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbPowerOn(_receiverCard.Scanboard02Info.SendDataPowerOn);

            // The power-on register set comes from a fresh copy of the unmodified groups, not from
            // the bad-point copy built above.
            _receiverCard.ConstData.ChipRegisterLatPower = DealPowerOnICReg(ChipCommon.Helper.WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups));
        }


        public static RegValueGroup[] DealPowerOnICReg(RegValueGroup[] regValueGroups)
        {
            // A null input yields an empty array rather than throwing.
            if (regValueGroups == null)
                return new RegValueGroup[] { };
            // The result keeps the input length while group 8 is dropped, so with more than 8
            // groups the last slot stays null, e.g. 14 groups give clones in slots 0-12 and null
            // in 13.
            RegValueGroup[] powerOnICReg = new RegValueGroup[regValueGroups.Length];
            int x = 0;
            for (int i = 0; i < regValueGroups.Length; i++)
            {
                if (i == 8)
                    continue;

                if (x < powerOnICReg.Length)
                {
                    powerOnICReg[x] = regValueGroups[i].Clone();
                    x++;
                }
            }

            return powerOnICReg;
        }

        private void IReplacecbbPowerOn(byte[] sendDataPowerOn)
        {
            // Applies all regular CBB overrides first; the writes below rely on the array reaching
            // index 123.
            IReplacecbbAddress(sendDataPowerOn);
            //下一次任务的寄存器#8
            sendDataPowerOn[8] = 0x00;
            sendDataPowerOn[9] = 0x0a;
            sendDataPowerOn[10] = 0x00;
            sendDataPowerOn[11] = 0x0a;
            sendDataPowerOn[12] = 0x00;
            sendDataPowerOn[13] = 0x0a;

            // Bytes 56 and 123 get 0x29 here in place of the 0x2A written by IReplacecbbAddress.
            sendDataPowerOn[56] = 0x29;
            sendDataPowerOn[57] = 0x00;
            sendDataPowerOn[123] = 0x29;

        }
        /// <summary>
        /// 深拷贝
        /// </summary>
        /// <param name="regValueGroups"></param>
        /// <returns></returns>
        private static RegValueGroup[] CopyRegValueGroup(RegValueGroup[] regValueGroups)
        {
            // Each element is cloned, so later SetSync edits on the result do not reach the source
            // array; a null entry in the source throws.
            RegValueGroup[] regValueGroups2 = new RegValueGroup[regValueGroups.Length];
            for (int i = 0; i < regValueGroups.Length; i++)
            {
                regValueGroups2[i] = regValueGroups[i].Clone();
            }

            return regValueGroups2;
        }


        private void IReplacecbbBadPoint(byte[] data)
        {
            IReplacecbbAddress(data);
            // Only byte 123 differs from the display buffer, 0x06 in place of 0x2A.
            data[123] = 0x06;
        }

        private static void SetSync(RegValueGroup[] receiver, RGBType rGBType, ushort index, byte startBit, byte endBit, uint value)
        {
            // startBit is the high bit and endBit the low bit of the range; AllGroup writes red,
            // green and blue but not VRed, and any other enum value changes nothing.
            switch (rGBType)
            {
                case RGBType.Red:
                    receiver[index].Red = receiver[index].Red.SetBitsValue(startBit, endBit, value);
                    break;
                case RGBType.Green:
                    receiver[index].Green = receiver[index].Green.SetBitsValue(startBit, endBit, value);
                    break;
                case RGBType.Blue:
                    receiver[index].Blue = receiver[index].Blue.SetBitsValue(startBit, endBit, value);
                    break;
                case RGBType.VRed:
                    receiver[index].VRed = receiver[index].VRed.SetBitsValue(startBit, endBit, value);
                    break;
                case RGBType.AllGroup:
                    receiver[index].Red = receiver[index].Red.SetBitsValue(startBit, endBit, value);
                    receiver[index].Green = receiver[index].Green.SetBitsValue(startBit, endBit, value);
                    receiver[index].Blue = receiver[index].Blue.SetBitsValue(startBit, endBit, value);
                    break;
            }
        }

        // DP3368_CBB封装关系
        // 模组信息页 => (FilledModuleInfoToScanBoardProperty)
        // 扫描设置页 => (UpdateScanBoardParamAfterScanSetting)
        // 扫描页开始计算时 => 调用(UpdateScanBoardParamAfterDistributionFinish)
        // 扫描页结束计算页面 => 调用(UpdateScanParamBeforeReturnScanSetting)

        public override bool FilledModuleInfoToScanBoardProperty()
        {
            base.FilledModuleInfoToScanBoardProperty();

            // Only the first module's driver type decides between C-board and other layouts.
            if (_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType == Nova.DMLayer.Common.ModuleScreenDriverType.CboardModule)
            {
                // C-board modules get 32 data groups and 960 shift units, others 16 and 320,
                // before the calculator runs.
                _receiverCard.VarData.LogicalDataGroupCount = 32; //数据组数位宽，应该设置为逻辑组数，不能减半，vs=60~200需要
                _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 960;
            }
            else
            {
                _receiverCard.VarData.LogicalDataGroupCount = 16; //数据组数位宽，应该设置为逻辑组数，不能减半，vs=60~200需要
                _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 320;
            }

            // 参数计算
            Chip_DP3368CBB_Caculator computer = new Chip_DP3368CBB_Caculator();
            // This hook runs the calculator with 20, while the next two hooks use 60f.
            computer.UpdateCapability<ModuleChipType>(_receiverCard, 20, false, _chipSetting);

            // 新增缩优化延迟时需设置
            // DCLK_CYCLE关联影响黑场中的地址扩展
            _receiverCard.ConstData.CapabilityParam.AddrExtend = 0x05;
            // 设置寄存器1 和 13
            // 14以下都在cbb下发了，不用设置
            uint total = _receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            // RefNumPerVs minus 1 is split: bit 7 goes to register 13 and bits 6-0 to register 1,
            // e.g. 200 gives 199, so bit 1 and 71; counts above 256 lose their higher bits.
            _receiverCard.ConstData.ChipRegisterGroups[13].Red = _receiverCard.ConstData.ChipRegisterGroups[13].Red.SetBitsValue(7, 7, (byte)((total - 1) >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Green = _receiverCard.ConstData.ChipRegisterGroups[13].Green.SetBitsValue(7, 7, (byte)((total - 1) >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Blue = _receiverCard.ConstData.ChipRegisterGroups[13].Blue.SetBitsValue(7, 7, (byte)((total - 1) >> 7));

            _receiverCard.ConstData.ChipRegisterGroups[1].Red = _receiverCard.ConstData.ChipRegisterGroups[1].Red.SetBitsValue(6, 0, (byte)((total - 1) & 0x7F));
            _receiverCard.ConstData.ChipRegisterGroups[1].Green = _receiverCard.ConstData.ChipRegisterGroups[1].Green.SetBitsValue(6, 0, (byte)((total - 1) & 0x7F));
            _receiverCard.ConstData.ChipRegisterGroups[1].Blue = _receiverCard.ConstData.ChipRegisterGroups[1].Blue.SetBitsValue(6, 0, (byte)((total - 1) & 0x7F));
            return true;
        }

        public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterScanSetting(param);
            //参数计算
            Chip_DP3368CBB_Caculator computer = new Chip_DP3368CBB_Caculator();
            computer.UpdateCapability<bool>(_receiverCard, 60f, false, _chipSetting);

            //设置Reg0配置为对应扫描数
            byte num = (byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            // Register 0 bits 6-0 hold the scan count minus 1, e.g. 32-scan modules give 31.
            _receiverCard.ConstData.ChipRegisterGroups[0].Red = _receiverCard.ConstData.ChipRegisterGroups[0].Red.SetBitsValue(6, 0, (ushort)(num - 1));
            _receiverCard.ConstData.ChipRegisterGroups[0].Green = _receiverCard.ConstData.ChipRegisterGroups[0].Green.SetBitsValue(6, 0, (ushort)(num - 1));
            _receiverCard.ConstData.ChipRegisterGroups[0].Blue = _receiverCard.ConstData.ChipRegisterGroups[0].Blue.SetBitsValue(6, 0, (ushort)(num - 1));

            uint total = _receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            _receiverCard.ConstData.ChipRegisterGroups[13].Red = _receiverCard.ConstData.ChipRegisterGroups[13].Red.SetBitsValue(7, 7, (byte)((total - 1) >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Green = _receiverCard.ConstData.ChipRegisterGroups[13].Green.SetBitsValue(7, 7, (byte)((total - 1) >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Blue = _receiverCard.ConstData.ChipRegisterGroups[13].Blue.SetBitsValue(7, 7, (byte)((total - 1) >> 7));

            _receiverCard.ConstData.ChipRegisterGroups[1].Red = _receiverCard.ConstData.ChipRegisterGroups[1].Red.SetBitsValue(6, 0, (byte)((total - 1) & 0x7F));
            _receiverCard.ConstData.ChipRegisterGroups[1].Green = _receiverCard.ConstData.ChipRegisterGroups[1].Green.SetBitsValue(6, 0, (byte)((total - 1) & 0x7F));
            _receiverCard.ConstData.ChipRegisterGroups[1].Blue = _receiverCard.ConstData.ChipRegisterGroups[1].Blue.SetBitsValue(6, 0, (byte)((total - 1) & 0x7F));
            return true;
        }

        public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterDistributionFinish(param);
            //参数计算
            Chip_DP3368CBB_Caculator computer = new Chip_DP3368CBB_Caculator();
            computer.UpdateCapability<bool>(_receiverCard, 60f, false, _chipSetting);

            // 设置扫描行数
            uint total = _receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            _receiverCard.ConstData.ChipRegisterGroups[13].Red = _receiverCard.ConstData.ChipRegisterGroups[13].Red.SetBitsValue(7, 7, (byte)((total - 1) >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Green = _receiverCard.ConstData.ChipRegisterGroups[13].Green.SetBitsValue(7, 7, (byte)((total - 1) >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Blue = _receiverCard.ConstData.ChipRegisterGroups[13].Blue.SetBitsValue(7, 7, (byte)((total - 1) >> 7));

            _receiverCard.ConstData.ChipRegisterGroups[1].Red = _receiverCard.ConstData.ChipRegisterGroups[1].Red.SetBitsValue(6, 0, (byte)((total - 1) & 0x7F));
            _receiverCard.ConstData.ChipRegisterGroups[1].Green = _receiverCard.ConstData.ChipRegisterGroups[1].Green.SetBitsValue(6, 0, (byte)((total - 1) & 0x7F));
            _receiverCard.ConstData.ChipRegisterGroups[1].Blue = _receiverCard.ConstData.ChipRegisterGroups[1].Blue.SetBitsValue(6, 0, (byte)((total - 1) & 0x7F));

            // Runs after register 13 bit 7 is written above, and only through the first
            // frequency's parameters.
            CardParam[0].SetReg13Bit7To6();
            return true;

        }

        public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            // The card argument only reaches the base call; the calculator and register writes
            // below act on _receiverCard.
            base.UpdateScanParamBeforeReturnScanSetting(card);
            //参数计算
            Chip_DP3368CBB_Caculator computer = new Chip_DP3368CBB_Caculator();
            computer.UpdateCapability<bool>(_receiverCard, 20f, false, _chipSetting);

            byte num = (byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            _receiverCard.ConstData.ChipRegisterGroups[0].Red = _receiverCard.ConstData.ChipRegisterGroups[0].Red.SetBitsValue(6, 0, (ushort)(num - 1));
            _receiverCard.ConstData.ChipRegisterGroups[0].Green = _receiverCard.ConstData.ChipRegisterGroups[0].Green.SetBitsValue(6, 0, (ushort)(num - 1));
            _receiverCard.ConstData.ChipRegisterGroups[0].Blue = _receiverCard.ConstData.ChipRegisterGroups[0].Blue.SetBitsValue(6, 0, (ushort)(num - 1));

            uint total = _receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            _receiverCard.ConstData.ChipRegisterGroups[13].Red = _receiverCard.ConstData.ChipRegisterGroups[13].Red.SetBitsValue(7, 7, (byte)((total - 1) >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Green = _receiverCard.ConstData.ChipRegisterGroups[13].Green.SetBitsValue(7, 7, (byte)((total - 1) >> 7));
            _receiverCard.ConstData.ChipRegisterGroups[13].Blue = _receiverCard.ConstData.ChipRegisterGroups[13].Blue.SetBitsValue(7, 7, (byte)((total - 1) >> 7));

            _receiverCard.ConstData.ChipRegisterGroups[1].Red = _receiverCard.ConstData.ChipRegisterGroups[1].Red.SetBitsValue(6, 0, (byte)((total - 1) & 0x7F));
            _receiverCard.ConstData.ChipRegisterGroups[1].Green = _receiverCard.ConstData.ChipRegisterGroups[1].Green.SetBitsValue(6, 0, (byte)((total - 1) & 0x7F));
            _receiverCard.ConstData.ChipRegisterGroups[1].Blue = _receiverCard.ConstData.ChipRegisterGroups[1].Blue.SetBitsValue(6, 0, (byte)((total - 1) & 0x7F));
        }
        #endregion
    }
}
