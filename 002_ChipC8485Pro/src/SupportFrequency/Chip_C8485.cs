/*
 * Keeps the shared receiver card in step with per-frequency parameter objects (CardParam) and
 * per-frequency register models (Register), then turns that state into scan-board byte packages
 * for the C8485 chip. Frequency edits go through AddItem, EditItem, RemoveItem and InitParam,
 * which save UI values into the card, recompute capability and hand the register list to every
 * register view. GetPackages walks the frequencies, loads each one's registers into the card,
 * rebuilds its cbb block and lookup tables, packs them into one Size_8K block per frequency, and
 * then appends fixed trailing commands and color-gamut packages. Auto-setup hooks write fixed chip
 * constants and calculator results into the card's capability parameters. The IReplace* methods
 * patch chip-specific bytes over the generic cbb and 02 buffers that the base class builds.
 */
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using ChipCommon.UI;
using ChipCommon.Views;
using Chip_C8485_Pro.Properties;
using Chip_C8485_Pro.SupportFrequency2_1;
using Common.Params;
using DataSource;
using GalaSoft.MvvmLight;
using Nova.DMLayer.Common;
using Nova.DMLayer.Common.Data;
using Nova.DMLayer.Common.Logger;
using Nova.DMLayer.IChipsInterface;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.DataConvert;
using Nova.DMLayer.Object.Port;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.Sapcial;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Data;
using Nova.PDLayer.Plugins.ChipCommon.Datas;
using Nova.PDLayer.Plugins.ChipCommon.Decode;
using ChipCommon.Factory;
using Nova.PDLayer.Plugins.ChipCommon.FocusMap.Enum;
using Nova.PDLayer.Plugins.ChipCommon.RegisterSetting;
using Nova.PDLayer.Plugins.ChipCommon.UI;
using Nova.PDLayer.Plugins.ChipCommonData;
using Nova.PDLayer.Plugins.ChipsLoader;
using Nova.SampleFrameWork.UI.Wpf.Utilities;
using Nova.SampleFrameWork.Utilities;
using Nova.SILayer.HardwareWrapper;
using PDLayer.Bin;
using ScanBoardAccessor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.Public.Enums;
using Common.SmartSetting.CommonData;
using Controls.MessageBox;
using System.Timers;
using Nova.SampleFrameWork.Common;
using Common.Log;
using System.Threading;
using Nova.PDLayer.Plugins.ChipCommon.DataStructs;
using Chip_C8485_Pro.ExtendProperties;
using Nova.SampleFrameWork.UI;
using Chip_C8485_Pro.Capability;
using System.Windows;
using Newtonsoft.Json.Linq;
using ScanSettingParam;

namespace Chip_C8485_Pro.SupportFrequency
{
    /// <summary>
    ///  C8485 芯片
    /// </summary>
    [ChipPlugin("C8485", "1", true, "1.0.0.1", "222222"
        , MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent"
        , AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2"
        , UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp"
        , VsFreqVersion = FreVerionEnum.FieldFreV3)]
    public class Chip_C8485 : ChipAbstract<Chip_C8485_Capability>,
       ICommunication2, IConvertChipReadDataFromScanBoard, ICommonCbbInterface
    {
        /// <summary>
        /// The property always returns 2.0f; the plugin attribute carries its own VsFreqVersion
        /// setting separately.
        /// </summary>
        public override float VsFreqVersion
        {
            get { return 2.0f; }
        }
        /// <summary>
        /// Binds this chip to the shared receiver card instance, so every method below reads and
        /// writes that same card object.
        /// </summary>
        public Chip_C8485()
        {
            _receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
        }

        /// <summary>
        /// Cached reference to the shared receiver card; ClearReferences sets it to null, so the
        /// methods here that dereference it must run before teardown.
        /// </summary>
        private ReceiverCard _receiverCard;
        /// <summary>
        /// Last blank-option value set or read; it is returned as-is when the card's capability
        /// chain is not available.
        /// </summary>
        private int m_blackField;

        /// <summary>
        /// Mirrors CapabilityParam.BlankOptPreSet for binding.
        /// </summary>
        public int Blackfield
        {
            get
            {

                // The getter reloads the cached field from the card whenever the card, its
                // ConstData and CapabilityParam are all non-null, so the card value wins over a
                // value set earlier.
                if (_receiverCard != null && _receiverCard.ConstData != null && _receiverCard.ConstData.CapabilityParam != null)
                {
                    m_blackField = (int)_receiverCard.ConstData.CapabilityParam.BlankOptPreSet;
                }
                return m_blackField;
            }
            set
            {
                // The setter caches the value and raises the change before writing through, and
                // the write narrows to ushort, so 70000 is stored on the card as 4464.
                m_blackField = value;
                RaisePropertyChanged("Blackfield");

                if (_receiverCard != null && _receiverCard.ConstData != null && _receiverCard.ConstData.CapabilityParam != null)
                {
                    _receiverCard.ConstData.CapabilityParam.BlankOptPreSet = (ushort)m_blackField;
                }
            }
        }

        /// <summary>
        /// Drops the card reference before the base teardown runs.
        /// </summary>
        protected override void ClearReferences()
        {

            _receiverCard = null;

            base.ClearReferences();
        }

        /// <summary>
        /// Lets every frequency parameter object release its own references before the base
        /// teardown runs.
        /// </summary>
        protected override void ClearCardParamReferences()
        {
            foreach (var item in CardParam)
            {
                item.ClearReferences();
            }
            base.ClearCardParamReferences();
        }

        /// <summary>
        /// Only register views whose DataContext is the C8485 extend view model release their
        /// references; other or missing views are skipped, and a null or empty Register list goes
        /// straight to the base.
        /// </summary>
        protected override void ClearRegisterVMReferences()
        {
            if (Register?.Count > 0)
            {
                foreach (var item in Register)
                {
                    UC_C8485_ExtendViewModel vm = item.UC_Resister?.DataContext as UC_C8485_ExtendViewModel;
                    if (vm != null)
                        vm.ClearReferences();
                }
            }

            base.ClearRegisterVMReferences();
        }

        /// <summary>
        /// The base fills the generic 02 buffer first, and the chip then overwrites a few fixed
        /// offsets; a buffer shorter than 491 bytes keeps only the base changes.
        /// </summary>
        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            base.IReplace02Address(ref data, isSmartMode);
            if (data == null || data.Length < 491)
                return;
            data[260] = (byte)(isSmartMode ? 1 : 0);
            // Offset 425 depends on bit 4 of register group 1's red value: 1 gives 90, anything
            // else gives 84.
            data[425] = (byte)(_receiverCard.ConstData.ChipRegisterGroups[1].Red.GetBitsValue((byte)4, (byte)4) == 1 ? 90 : 84);
            // DriverDclkMode 1 writes 1 to offset 402 and any other mode writes 2; offset 491 gets
            // 20 only for mode 0 and 40 for every other mode.
            data[402] = (byte)(_receiverCard.Scanboard02Info.DriverDclkMode == 1 ? 1 : 2);
            data[491] = (byte)(_receiverCard.Scanboard02Info.DriverDclkMode == 0 ? 20 : 40);
        }

        /// <summary>
        /// Refreshes status and decode ranges for every frequency, then calls SetParamStatus once
        /// more for the selected frequency so it is the last one applied.
        /// </summary>
        public override void AfterInitParam()
        {
            for (int i = 0; i < CardParam?.Count; i++)
            {
                CardParam[i].SetParamStatus();
                CardParam[i].UpdateDecodeParamRange();
            }
            CardParam[SelectIndex].SetParamStatus();
        }

        public override void InitParam(TransferState transferState)
        {
            // The base runs first; ScanNum is then taken from the first module's scan type, so
            // ModuleInfos must hold at least one entry.
            base.InitParam(transferState);
            ScanNum = (uint)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            switch (transferState)
            {
                case TransferState.InitParam:
                    // Only the first frequency is initialized here, with the first register model
                    // and the first default.
                    CardParam[0].Init(this, Register[0].Registers, FrequencyDefaults[0], true);
                    break;
                // LUT changes need no chip-specific work.
                case TransferState.LUTChangeing:
                    break;
                case TransferState.FrequencyChanged:
                // Both kinds of frequency change save the selected frequency's UI values into the
                // card before capability is recomputed, so the recomputation sees the edited
                // values.
                case TransferState.FrequencyDecodeChanged:
                    {
                        CardParam[SelectIndex].SaveUIParamToReceiverCard();
                        CardParam[SelectIndex].UpdateCapability(-1);
                        CardParam[SelectIndex].SetParamStatus();
                    }
                    break;
                case TransferState.AddItem:
                    // VsFreMax becomes the highest FixedValue among the defaults, so defaults of
                    // 60 and 120 give 120; with no defaults it falls back to 60.
                    _receiverCard.ConstData.CabinetConstructionInfo.VsFreMax = FrequencyDefaults?.Count > 0 ? FrequencyDefaults.Max(x => x.FixedValue) : 60;
                    CardParam[SelectIndex].SaveUIParamToReceiverCard();
                    CardParam[SelectIndex].UpdateCapability(-1);
                    // After saving and recomputing, the register values are also pushed into the
                    // card.
                    SyncRegisterDataToReceiver(_receiverCard);
                    break;
            }
        }

        /// <summary>
        /// Builds a register model for a new frequency. The first model takes its values from the
        /// card's chip register groups; later ones copy R, G, B and V from the last existing model,
        /// so a new frequency starts from the most recently added one.
        /// </summary>
        public override RegisterModel GetDefaultRegister()
        {
            RegisterModel resterModel = new RegisterModel()
            {
                UC_Resister = new UC_C8485_Extend(),
                Registers = new List<ChipCommon.Model.Register>()
            };
            resterModel.Init();
            List<ChipCommon.Model.Register> allRegs = new List<ChipCommon.Model.Register>();

            if (Register == null || Register.Count == 0)
            {
                for (int i = 0; i < CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups.Length; i++)
                {
                    RegValueGroup item = CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[i];
                    ChipCommon.Model.Register register = new ChipCommon.Model.Register();
                    // UC_Resister is created just above, so this check passes; each register
                    // pushes value changes into that view's DataContext, which must implement
                    // IUCPropertyNotify or the cast throws.
                    if (resterModel.UC_Resister != null)
                    {
                        register.ActionValue = ((IUCPropertyNotify)(resterModel.UC_Resister.DataContext)).SetUCPropertyValue;
                        // Indexes are 1-based for display, so group 0 becomes register 1.
                        register.Index = i + 1;
                        register.IndexMsg = (i + 1).ToString();
                        register.R = item.Red;
                        register.G = item.Green;
                        register.B = item.Blue;
                        register.V = item.VRed;
                        register.IsScan02Reg = true;
                        resterModel.AddRegister(register);
                        allRegs.Add(register);
                    }
                }
            }
            else
            {
                RegisterModel tempRegister = Register[Register.Count - 1];
                for (int i = 0; i < tempRegister.Registers.Count; i++)
                {
                    ChipCommon.Model.Register item = tempRegister.Registers[i];
                    ChipCommon.Model.Register register = new ChipCommon.Model.Register();
                    if (resterModel.UC_Resister != null)
                    {
                        register.ActionValue = ((IUCPropertyNotify)(resterModel.UC_Resister.DataContext)).SetUCPropertyValue;
                        register.Index = i + 1;
                        register.IndexMsg = (i + 1).ToString();
                        register.R = item.R;
                        register.G = item.G;
                        register.B = item.B;
                        register.V = item.V;
                        register.IsScan02Reg = true;
                        resterModel.AddRegister(register);
                        allRegs.Add(register);
                    }
                }
            }
            ((IUCPropertyNotify)(resterModel.UC_Resister.DataContext)).SetAllRegisterToNormalMode(allRegs);
            return resterModel;
        }

        public override void AddItem(AddFrequencyModel addFrequencyModel)
        {
            // The base appends the new frequency. Its parameter object is then initialized with
            // the selected frequency's registers and the default at the new last index, so the
            // base must have grown CardParam and FrequencyDefaults together.
            base.AddItem(addFrequencyModel);
            CardParam[CardParam.Count - 1].Init(this, Register[SelectIndex].Registers, FrequencyDefaults[CardParam.Count - 1], true);
            // Gives the grown Register list to every register view.
            UpdateGrainSync();
        }

        public override void EditItem(AddFrequencyModel addFrequencyModel)
        {
            // An unmatched model yields -1 and leaves everything unchanged.
            int i = FindSelectedFrequencyIndex(addFrequencyModel);
            if (i < 0)
                return;
            CardParam[i].Update(_receiverCard, addFrequencyModel);
            UpdateGrainSync();
        }

        public override void RemoveItem(int index)
        {
            // Removal happens in the base before the index check, so a negative index still
            // reaches the base; only the view resync is skipped.
            base.RemoveItem(index);
            if (index < 0)
                return;
            UpdateGrainSync();
        }



        /// <summary>
        /// Builds the full download for all frequencies in one of two package shapes, chosen by
        /// TSource: PackageRequest gets tag and offset requests, and any other type gets blocks
        /// addressed from 0x3700_0000. Each element is cast through object, so TSource has to match
        /// what GetPackage returns for that branch.
        /// </summary>
        public override List<TSource> GetPackages<TSource>()
        {
            OneMutiModePreciseGrayscaleCoef curPreciseGrayscaleCoef = null;
            // Fine-grayscale coefficients are looked up by the name of the currently selected chip
            // mode; with no calibration info or no match, the list stays null and is passed on as
            // null.
            curPreciseGrayscaleCoef = _receiverCard.MutiModeCalibrationInfo?.PreciseGrayscaleCoefsList.Find(item => item.ModeName == _receiverCard.Modes[_receiverCard.SelectChipModelIndex]);
            List<PreciseGrayscaleCoef> preciseGrayscaleCoefs = curPreciseGrayscaleCoef?.PreciseGrayscaleCoefsList;
            List<TSource> cmdPackages = new List<TSource>();
            int sleepTime = 0;

            byte[] cbbData, gammaData, tableData, gLutData = default(byte[]), bLutData = default(byte[]), rLutData = default(byte[]),
                dcData = default(byte[]);
            byte[] sendData = default(byte[]);
            uint subfieldOffset = 0;
            // 遍历所有频率
            for (int i = 0; i < CardParam.Count; i++)
            {
                var card = CardParam[i];
                var frequencyModel = card.GetFrequencyModel();
                // A frequency without a model is skipped, but offsets still come from i, so the
                // following blocks keep their slots and a gap is left.
                if (frequencyModel == null) continue;

                float fre = frequencyModel.FixedValue;

                // Order matters here: this frequency's registers go into the card, then its UI
                // values, then capability is recomputed, so the cbb and register table built below
                // describe frequency i and not the previous one.
                SyncRegisterDataToReceiver(_receiverCard, i);
                card.SaveUIParamToReceiverCard();
                card.UpdateCapability(-1);

                // Block layout: 0–1K holds the cbb with the 8-byte head at its start, 1K–2K the
                // register table, 2K–4K gLutData, 4K–6K bLutData and 6K–8K rLutData.
                sendData = new byte[PackageSize.Size_8K];

                // 生成8个字节的参数
                cbbData = card.CbbHeadToArray(fre);
                // 生成1K数据cbb数据
                gammaData = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, false);
                // The chip-specific cbb patch is applied before the head overwrites bytes 0–7.
                IReplacecbbAddress(gammaData);

                // 生成1K register数组
                tableData = ChipRegValuesToBytes(Register[i].Registers);

                // Block i starts at i times Size_8K, so the second frequency (i = 1) lands one
                // full block after the first.
                subfieldOffset = (uint)(i * PackageSize.Size_8K);

                //处理色彩校正系数
                GetGrayCoef(frequencyModel, preciseGrayscaleCoefs, ref gLutData, ref bLutData, ref rLutData, ref dcData);
                // GetGrayCoef fills the four buffers through ref for this frequency. The DC data
                // is copied into Magnitude on every pass, so after the loop the card holds the
                // values of the last processed frequency.
                _receiverCard.ConstData.CapabilityParam.Magnitude = dcData.Copy();

                // At most 8 head bytes are copied; a shorter head overwrites only its own length.
                Array.Copy(cbbData, 0, gammaData, 0, cbbData.Length >= 8 ? 8 : cbbData.Length);

                // Sources longer than 1K are cut to 1K, and shorter ones leave the rest of their
                // slot zero. Each LUT must hold at least Size_2K bytes, because the copies below
                // take exactly that much.
                Array.Copy(gammaData, 0, sendData, 0, gammaData.Length >= PackageSize.Size_1K ? PackageSize.Size_1K : gammaData.Length);
                Array.Copy(tableData, 0, sendData, PackageSize.Size_1K, tableData.Length >= PackageSize.Size_1K ? PackageSize.Size_1K : tableData.Length);
                Array.Copy(gLutData, 0, sendData, PackageSize.Size_2K, PackageSize.Size_2K);
                Array.Copy(bLutData, 0, sendData, PackageSize.Size_4K, PackageSize.Size_2K);
                Array.Copy(rLutData, 0, sendData, PackageSize.Size_6K, PackageSize.Size_2K);

                if (typeof(TSource) == typeof(PackageRequest))
                {
                    cmdPackages.Add((TSource)(object)
                        GetPackage(new PackageRequest()
                        {
                            TagAddr = 0xA9,
                            DataFour = sendData,
                            Offset = (int)subfieldOffset,
                            SleepTime = sleepTime
                        }));
                }
                else
                {
                    // The block address is 0x3700_0000 plus the block offset, so i = 1 gives
                    // 0x3700_0000 + Size_8K.
                    cmdPackages.Add((TSource)(object)GetPackage(SendPackage.GetBlock(sendData, 0x3700_0000 + subfieldOffset, sleepTime)));
                }

            }


            // Built once after the loop from the selected mode's coefficients, so every frequency
            // shares the same gamut packages.
            List<TSource> colorGamutPackageList = ImageEngineHelper.GetColorGamutPackageList<TSource>(preciseGrayscaleCoefs);

            // Both branches append the same three steps in the same order: a one-byte 0x05 write
            // at offset 130 (0x0200_0082 in block form, where 0x82 is 130), a one-byte zero write
            // with explicit timeout values, then any color-gamut packages.
            if (typeof(TSource) == typeof(PackageRequest))
            {
                cmdPackages.Add((TSource)(object)
                        GetPackage(new PackageRequest()
                        {
                            TagAddr = 0xA0,
                            DataFour = new byte[] { 0x05 },
                            Offset = 130
                        }));
                cmdPackages.Add((TSource)(object)
                        GetPackage(new PackageRequest()
                        {
                            TagAddr = 0xA3,
                            DataFour = new byte[1],
                            Offset = -1,
                            Timeout = 2000,
                            AfterTimeout = 100
                        }));
                // A null or empty gamut list adds nothing.
                if (colorGamutPackageList?.Count > 0)
                {
                    cmdPackages.AddRange(colorGamutPackageList);
                }
            }
            else
            {
                cmdPackages.Add((TSource)(object)
                        GetPackage(SendPackage.GetBlock(new byte[] { 0x05 }, 0x0200_0082)));
                cmdPackages.Add((TSource)(object)GetPackage(SendPackage.GetBlock(new byte[1], 0x0100_00C1, 0, 5000, 100)));
                if (colorGamutPackageList?.Count > 0)
                {
                    cmdPackages.AddRange(colorGamutPackageList);
                }
            }


            return cmdPackages;
        }



        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
            // Buffers under 1024 bytes are left untouched, base patch included; otherwise the base
            // patches first and the writes below override it. Multi-byte fields are stored low
            // byte first.
            if (data == null || data.Length < 1024)
                return;
            base.IReplacecbbAddress(data, isSmartMode);
            // ShiftUnitCount is written as a 16-bit value: 320 gives 0x40 at offset 62 and 0x01 at
            // offset 63.
            data[62] = (byte)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            data[63] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            // Mode 3 writes double the count into offsets 64/65 and 78/79 (640 gives 0x80, 0x02)
            // and sets offset 123 to 40; other modes leave those bytes as the base wrote them.
            if (_receiverCard.Scanboard02Info.DriverDclkMode == 3)
            {
                data[64] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount * 2);
                data[65] = (byte)((_receiverCard.ConstData.CapabilityParam.ShiftUnitCount * 2) >> 8);
                data[78] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount * 2);
                data[79] = (byte)((_receiverCard.ConstData.CapabilityParam.ShiftUnitCount * 2) >> 8);
                data[123] = 40;
            }

            // Offset 56 follows the same mode split: 40 for mode 3, 20 otherwise.
            data[56] = (byte)(_receiverCard.Scanboard02Info.DriverDclkMode == 3 ? 40 : 20);
            data[76] = (byte)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            data[77] = (byte)(_receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            // Counts are stored minus one: a RefNumPerVs of 4 stores 3, and a scan type whose int
            // value is 32 stores 31 at offset 87 and 0 at offset 88.
            data[85] = (byte)(_receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1);
            data[86] = (byte)((_receiverCard.ConstData.CapabilityParam.RefNumPerVs - 1) >> 8);
            data[87] = (byte)((int)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType - 1);
            data[88] = (byte)(((int)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType - 1) >> 8);
            data[91] = (byte)(_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan);
            data[92] = (byte)((_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan) >> 8);
            data[161] = 0x00;
            data[162] = 0x00;
            data[163] = 0x00;
            // Blank time is converted to a count of DclkUnitCycle units and rounded up, with the
            // low byte at 93 and the high byte at 94; the same count is written again at 105/106.
            data[93] = (byte)Math.Ceiling((double)(_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle));
            data[94] = (byte)((int)Math.Ceiling((double)(_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle)) >> 8);
            // Offset 95 is 44 divided by the rounded-up ratio of two register group 4 fields, each
            // stored minus one. Fields 7 and 1 give ceil(8/2) = 4 and 11; fields 7 and 2 give
            // ceil(8/3) = 3 and 44/3 truncated to 14. At least five register groups must exist.
            uint scanTime = _receiverCard.ConstData.ChipRegisterGroups[4].Red.GetBitsValue(3, 0) + 1;
            uint grayScanLit = _receiverCard.ConstData.ChipRegisterGroups[4].Red.GetBitsValue(7, 6) + 1;
            double cbbScanLit = Math.Ceiling(scanTime * 1.0 / grayScanLit);
            data[95] = (byte)(44.0 / cbbScanLit);

            data[161] = 0x00;
            data[105] = (byte)Math.Ceiling((double)(_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle));
            data[106] = (byte)((int)Math.Ceiling((double)(_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle)) >> 8);
            data[140] = 0x07;
        }

        /// <summary>
        /// 同步颗粒UI
        /// </summary>
        public void UpdateGrainSync()
        {
            // Gives every register view the same Register list instance, so each view holds the
            // current list of all frequencies; models without a view are skipped, and a null list
            // does nothing.
            if (Register == null)
                return;
            for (int i = 0; i < Register.Count; i++)
            {
                RegisterModel rm = Register[i];
                if (rm.UC_Resister != null)
                    ((IChipCurrentGain)rm.UC_Resister.DataContext).ListTransfer = Register;
            }
        }

        public override void AnalysisChipRelatedData(CabinetConvertHelper.RecviverCardReadParam readScanBoardParam, ref ReceiverCard card)
        {
            // Decoding is delegated to the 2.1 reader. Blackfield is then reassigned through its
            // setter, which raises the change notification and writes the value back to the shared
            // card.
            AnalysisChipRelatedDataV2_1(readScanBoardParam, ref card);
            if (card != null && card.ConstData != null && card.ConstData.CapabilityParam != null)
            {
                Blackfield = (int)_receiverCard.ConstData.CapabilityParam.BlankOptPreSet;
            }
        }
        public override void SaveRegisterDataToReceiver(ReceiverCard receiverCard, int selectIndex = -1)
        {
            base.SaveRegisterDataToReceiver(receiverCard, selectIndex);
        }


        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            // Prepares bad-point data. The new array has one slot per register group, but only
            // slots 0–4 are filled, each with a separate clone of group 1, so at least five groups
            // must exist; any slots beyond 4 stay null.
            _receiverCard.ConstData.ChipRegisterBadPoint = new RegValueGroup[_receiverCard.ConstData.ChipRegisterGroups.Length];
            _receiverCard.ConstData.ChipRegisterBadPoint[0] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[1] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[2] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[3] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            _receiverCard.ConstData.ChipRegisterBadPoint[4] = _receiverCard.ConstData.ChipRegisterGroups[1].Clone();
            // Slots 0–2 then get bit range (3, 3) set to 1 in red, green and blue; slots 3 and 4
            // keep group 1's values.
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.TableRegisters, 0, 3, 3, 1);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.TableRegisters, 1, 3, 3, 1);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.TableRegisters, 2, 3, 3, 1);

            // The display and power-on latch tables are set to the same sequence, and the
            // bad-point table uses five equal entries.
            _receiverCard.ConstData.LatRamDisplay = new byte[] { 8, 10, 12, 18, 20, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22 };
            _receiverCard.ConstData.LatRamBadPoint = new byte[] { 10, 10, 10, 10, 10 };
            _receiverCard.ConstData.LatRamPowerOn = new byte[] { 8, 10, 12, 18, 20, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22, 22 };

            // Two cbb buffers are generated separately from the card state and each is patched, so
            // the display and bad-point buffers are distinct arrays.
            _receiverCard.Scanboard02Info.SendDataDisplay = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataDisplay);
            _receiverCard.Scanboard02Info.SendDataBadPoint = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataBadPoint);
        }

        private static void SetSync(RegValueGroup[] receiver, RGBType rGBType, ushort index, byte startBit, byte endBit, uint value)
        {
            // TableRegisters writes the same bit range to red, green and blue but not VRed; any
            // other RGBType value changes nothing.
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
                case RGBType.TableRegisters:
                    receiver[index].Red = receiver[index].Red.SetBitsValue(startBit, endBit, value);
                    receiver[index].Green = receiver[index].Green.SetBitsValue(startBit, endBit, value);
                    receiver[index].Blue = receiver[index].Blue.SetBitsValue(startBit, endBit, value);
                    break;
            }
        }
        public override void GetChannelColorSettingDataPackage(byte value)
        {
            // Each row holds a parallel mode, a 16-bit code whose high and low bytes are used
            // separately, and six register values for groups 2 and 3. The first six rows carry
            // Item1 1, the next six 2 and the last six 3.
            List<Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>> gameParamList = new List<Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>>()
            {
                new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(1,0xE4E4,0x1861,0x6186,0x8618,0x8618,0x1861,Tuple.Create((ushort)0x6186)),
                new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(1,0xE4D8,0x1861,0x8618,0x6186,0x8618,0x6186,Tuple.Create((ushort)0x1861)),
                new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(1,0xE4E1,0x6186,0x1861,0x8618,0x1861,0x8618,Tuple.Create((ushort)0x6186)),
                new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(1,0xE4C9,0x6186,0x8618,0x1861,0x1861,0x6186,Tuple.Create((ushort)0x8618)),
                new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(1,0xE4D2,0x8618,0x1861,0x6186,0x6186,0x8618,Tuple.Create((ushort)0x1861)),
                new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(1,0xE4C6,0x8618,0x6186,0x1861,0x6186,0x1861,Tuple.Create((ushort)0x8618)),
                new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(2,0xE4E4,0x2492,0x4924,0x9249,0x4924,0x9249,Tuple.Create((ushort)0x2492)),
                new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(2,0xE4D8,0x2492,0x9249,0x4924,0x4924,0x2492,Tuple.Create((ushort)0x9249)),
                new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(2,0xE4E1,0x4924,0x2492,0x9249,0x9249,0x4924,Tuple.Create((ushort)0x2492)),
                new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(2,0xE4C9,0x4924,0x9249,0x2492,0x9249,0x2492,Tuple.Create((ushort)0x4924)),
                new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(2,0xE4D2,0x9249,0x2492,0x4924,0x2492,0x4924,Tuple.Create((ushort)0x9249)),
                new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(2,0xE4C6,0x9249,0x4924,0x2492,0x2492,0x9249,Tuple.Create((ushort)0x4924)),
                new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(3,0xE4FF,0x0000,0x5555,0xAAAA,0x0000,0x5555,Tuple.Create((ushort)0xAAAA)),
                new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(3,0xD8FF,0x0000,0xAAAA,0x5555,0x0000,0xAAAA,Tuple.Create((ushort)0x5555)),
                new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(3,0xE1FF,0x5555,0x0000,0xAAAA,0x5555,0x0000,Tuple.Create((ushort)0xAAAA)),
                new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(3,0xC9FF,0x5555,0xAAAA,0x0000,0x5555,0xAAAA,Tuple.Create((ushort)0x0000)),
                new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(3,0xD2FF,0xAAAA,0x0000,0x5555,0xAAAA,0x0000,Tuple.Create((ushort)0x5555)),
                new Tuple<int, ushort, ushort, ushort, ushort, ushort, ushort, Tuple<ushort>>(3,0xC6FF,0xAAAA,0x5555,0x0000,0xAAAA,0x5555,Tuple.Create((ushort)0x0000)),
            };
            // The value is 1-based, so 1 picks row 0; it must be between 1 and 18, or the list
            // indexer throws.
            int nIndex = value - 1;
            ReceiverCard card = CommonConstValue.Instance.ReceiverCardInstance;
            // The high byte of Item2 feeds the per-color codes below, and the low byte becomes
            // DataRGBCode.
            byte RGBValue = (byte)gameParamList[nIndex].Item2.GetBitsValue(15, 8);
            byte[] GClk = new byte[4];
            card.ConstData.CapabilityParam.ParallelMode = (byte)gameParamList[nIndex].Item1;
            card.ConstData.CapabilityParam.DataRGBCode = (byte)gameParamList[nIndex].Item2.GetBitsValue(7, 0);
            // GclkFreqG stores the zero-based row index.
            card.ConstData.CapabilityParam.GclkFreqG = (byte)nIndex;
            // Splits the high byte into four 2-bit fields, lowest first, so 0b11100100 gives [0,
            // 1, 2, 3].
            for (int i = 0; i < 4; i++)
            {
                GClk[i] = RGBValue.GetBitsValue(1, 0);
                RGBValue >>= 2;
            }
            card.ConstData.CabinetConstructionInfo.ModuleInfos[0].RgbCode = GClk;

            // Items 3–5 go to register group 2, and items 6–7 plus Rest.Item1 go to group 3, on
            // the shared card instance.
            SetChipRegister(gameParamList[nIndex].Item3, gameParamList[nIndex].Item4, gameParamList[nIndex].Item5,
                gameParamList[nIndex].Item6, gameParamList[nIndex].Item7, gameParamList[nIndex].Rest.Item1);

            // Group 3's VRed records the row index.
            card.ConstData.ChipRegisterGroups[3].VRed = card.ConstData.ChipRegisterGroups[3].VRed.SetBitsValue(15, 0, (ushort)nIndex);
            card.Scanboard02Info.SendDataDisplay = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(card, true);
            // After the cbb is rebuilt in smart mode, DataRGBCode is written to offset 184 and
            // ParallelMode to offset 185.
            card.Scanboard02Info.SendDataDisplay[184] = card.ConstData.CapabilityParam.DataRGBCode;
            card.Scanboard02Info.SendDataDisplay[185] = card.ConstData.CapabilityParam.ParallelMode;
            //因为调用ScanboardCbbData 没有更新02的 cbb 颗粒加载 126地址
            card.Scanboard02Info.SendDataDisplay[126] = (byte)(card.ConstData.CabinetConstructionInfo.ModuleInfos[0].RgbCode[0] | card.ConstData.CabinetConstructionInfo.ModuleInfos[0].RgbCode[1] << 2 |
                card.ConstData.CabinetConstructionInfo.ModuleInfos[0].RgbCode[2] << 4 | card.ConstData.CabinetConstructionInfo.ModuleInfos[0].RgbCode[3] << 6);
            // Offset 174 gets the same packed value as 126; packing reverses the split above, so
            // [0, 1, 2, 3] gives 0b11100100 again.
            card.Scanboard02Info.SendDataDisplay[174] = (byte)(card.ConstData.CabinetConstructionInfo.ModuleInfos[0].RgbCode[0] | card.ConstData.CabinetConstructionInfo.ModuleInfos[0].RgbCode[1] << 2 |
                card.ConstData.CabinetConstructionInfo.ModuleInfos[0].RgbCode[2] << 4 | card.ConstData.CabinetConstructionInfo.ModuleInfos[0].RgbCode[3] << 6);
        }

        public void SetChipRegister(ushort R, ushort G, ushort B, ushort R1, ushort G1, ushort B1)
        {
            // Writes the six values straight into the red, green and blue of groups 2 and 3 on the
            // shared card instance; VRed is not touched.
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[2].Red = R;
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[2].Green = G;
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[2].Blue = B;


            CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[3].Red = R1;
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[3].Green = G1;
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups[3].Blue = B1;
        }


        public override bool FilledModuleInfoToScanBoardProperty()
        {
            // Fills C8485 constants and calculator results into the card after the base fill, and
            // returns true whatever the base returned.
            base.FilledModuleInfoToScanBoardProperty();

            // Calls on the calculator follow a fixed sequence: SetPreNumer and GetK come first,
            // and the card-taking Get* calls run after the fixed counts below are already on the
            // card. GetTotalGclkUnitNumPerScan, GetTotalUnitNumPerSubfield and GetBrightEfficiency
            // take no card and rely on this same calculator instance.
            Chip_C8485_Caculator caculator = new Chip_C8485_Caculator();
            caculator.SetPreNumer(_receiverCard, 20);
            caculator.GetK(_receiverCard);
            _receiverCard.VarData.LogicalDataGroupCount = 16;
            // The WS2816C32 driver raises the logical group count to 32 and sets GclkPhase to 5;
            // every other driver keeps 16 and the existing phase.
            if (_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType == ModuleScreenDriverType.WS2816C32)
            {
                _receiverCard.VarData.LogicalDataGroupCount = 32;
                _receiverCard.ConstData.CapabilityParam.GclkPhase = 5;
            }
            _receiverCard.ConstData.CapabilityParam.LightFrom1stGrayEnable = true;
            _receiverCard.VarData.PhysicalDataGroupCount = 8;
            // Point count per driver and shift unit count are both fixed at 320;
            // IReplacecbbAddress later writes the shift count into the cbb.
            _receiverCard.ConstData.CapabilityParam.PointCountPerDriver = 320;
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 320;
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)caculator.GetGclkNumPerScan(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.AddrExtend = 0x05;
            _receiverCard.ConstData.CapabilityParam.MaxGamma = 16383;
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)caculator.GetRefNumPerVs(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)caculator.GetGrayDepth(_receiverCard);
            // The total is narrowed to ushort, which matches the two bytes IReplacecbbAddress
            // writes at offsets 91/92.
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)caculator.GetTotalGclkUnitNumPerScan();
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)caculator.GetTotalUnitNumPerSubfield();
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = caculator.GetBrightEfficiency();
            return true;
        }

        public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            // Recomputes capability with 60f after the base step, then writes a timeout derived
            // from the scan type into register groups 0 and 1; returns true whatever the base
            // returned.
            base.UpdateScanBoardParamAfterScanSetting(param);

            Chip_C8485_Caculator caculator = new Chip_C8485_Caculator();
            caculator.UpdateCapability<bool>(_receiverCard, 60f);

            /*
             * 部分横装屏上下电容说是配置00地址的超时时间默认值为7E,按说明文档要求将值设为扫描类型-1,
             * 验证后此方式获得的值最好,所以新添以下设置超时时间操作,此操作主要为了解决AKA问题,
             * 若无用可删掉,没找到芯片说明
             */
            byte overTime = (byte)((int)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType - 1);
            // Scan type minus one is split across two places: bit range (11, 6) of group 0 red,
            // green and blue takes the value, and bit range (2, 2) of group 1 takes overTime >> 6.
            // A 128 scan gives 127, whose >> 6 is 1; a 64 scan gives 63 and 0. IsSupportScanType
            // caps scan type at 128, which keeps the value within 7 bits.
            _receiverCard.ConstData.ChipRegisterGroups[0].Red = _receiverCard.ConstData.ChipRegisterGroups[0].Red.SetBitsValue(11, 6, overTime);
            _receiverCard.ConstData.ChipRegisterGroups[0].Green = _receiverCard.ConstData.ChipRegisterGroups[0].Green.SetBitsValue(11, 6, overTime);
            _receiverCard.ConstData.ChipRegisterGroups[0].Blue = _receiverCard.ConstData.ChipRegisterGroups[0].Blue.SetBitsValue(11, 6, overTime);
            _receiverCard.ConstData.ChipRegisterGroups[1].Red = _receiverCard.ConstData.ChipRegisterGroups[1].Red.SetBitsValue(2, 2, (byte)(overTime >> 6));
            _receiverCard.ConstData.ChipRegisterGroups[1].Green = _receiverCard.ConstData.ChipRegisterGroups[1].Green.SetBitsValue(2, 2, (byte)(overTime >> 6));
            _receiverCard.ConstData.ChipRegisterGroups[1].Blue = _receiverCard.ConstData.ChipRegisterGroups[1].Blue.SetBitsValue(2, 2, (byte)(overTime >> 6));

            return true;
        }

        public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            // Runs the same capability recompute as after scan setting, without touching the
            // timeout registers.
            base.UpdateScanBoardParamAfterDistributionFinish(param);

            Chip_C8485_Caculator caculator = new Chip_C8485_Caculator();
            caculator.UpdateCapability<bool>(_receiverCard, 60f);

            return true;
        }

        /// <summary>
        /// 设置ChipCabinetConstructionInfo后，覆写此方法执行【设置是否支持当前扫描类型】
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public override bool IsSupportScanType(AutoSetStepParam param)
        {
            // A base rejection wins; beyond that, only scan types above 128 are refused, so 128
            // itself passes.
            if (!base.IsSupportScanType(param))
            {
                return false;
            }
            if ((int)param.ScanType > 128)
            {
                return false;
            }
            return true;
        }

    }
}
