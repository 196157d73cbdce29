using ChipCommon;
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.SmartSetting.CommonData;
using Common.SmartSetting.Interface;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.ScanBoard;
using Nova.ProductPlatform.Common.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Nova.PDLayer.Plugins.ChipCommon.Abstracts
{
    /// <summary>
    /// The base of a driver-chip plug-in: its frame-rate presets (FrequencyDefaults), one register
    /// set per preset (Register) and one capability object per preset (CardParam, of type T),
    /// kept in step by InitParam and the Add/Edit/Copy/RemoveItem operations. SelectIndex is the
    /// preset in use. A plug-in overrides the hooks it needs; the defaults do nothing or report
    /// "not supported".
    /// </summary>
    public abstract class ChipAbstract<T> : ObservableObject, IChipCommon, IReplace02Address, IUpdateCapability, IConvertChipReadDataFromScanBoard, IChipSmartSettingStepFactory
        where T : class, ICapabilityBase, new()
    {
        [JsonIgnore]
        public UserControl MainWindow { get; set; }

        [JsonIgnore]
        public UserControl AddFrequency { get; set; }

        public ChipPluginAttribute ChipPlugin { get; set; }

        public List<AddFrequencyModel> FrequencyDefaults { get; set; } = new List<AddFrequencyModel>();

        public List<RegisterModel> Register { get; set; } = new List<RegisterModel>();

        public List<List<CodeRegister>> CodeRegister { get; set; } = new List<List<CodeRegister>>();

        public List<object> CodeChipList { get; set; } = new List<object>();

        public int SelectIndex { get; set; }

        /// <summary>
        /// The frame-rate version as a number (1, 2, 2.1, 3, 3.1): saved with the chip and read back
        /// by the loader to choose the plug-in type.
        /// </summary>
        public virtual float VsFreqVersion => 1f;

        public string ModeName { get; set; }

        public object BPDataGroupExtendV3 { get; set; }

        public List<object> BPDataGroupExtend { get; set; }

        /// <summary>
        /// The capability (timing page) of each preset, built by InitParam; not saved.
        /// </summary>
        [JsonIgnore]
        public List<T> CardParam { get; set; } = new List<T>();

        /// <summary>
        /// The number of preset black fields of the chip.
        /// </summary>
        public virtual int Blackfield { get; set; }

        /// <summary>
        /// The modules' scan count, which the chip takes from the card when it sets up its presets.
        /// </summary>
        public uint ScanNum { get; set; }

        /// <summary>
        /// The capability calculation the smart-setting steps run: the chip's own (C#) one.
        /// </summary>
        protected IUpdateCapability updateCapability => this;

        #region presets

        /// <summary>
        /// Builds the capability objects of the presets. A chip without presets gets one of 60 Hz
        /// with the chip's default registers; a preset without registers gets the defaults too.
        /// </summary>
        public virtual void InitParam(TransferState transferState)
        {
            ScanNum = (uint)System.Math.Max(0, CommonConstValue.Instance.ReceiverCardInstance?.ConstData.CabinetConstructionInfo?.ModuleScanType ?? 0);
            if (FrequencyDefaults.Count == 0)
            {
                FrequencyDefaults.Add(new AddFrequencyModel { FixedValue = 60 });
            }
            while (Register.Count < FrequencyDefaults.Count)
            {
                Register.Add(GetDefaultRegister());
            }
            if (SelectIndex < 0 || SelectIndex >= FrequencyDefaults.Count)
            {
                SelectIndex = 0;
            }
            CardParam = new List<T>();
            for (int i = 0; i < FrequencyDefaults.Count; i++)
            {
                CardParam.Add(CreateCapability(i));
            }
        }

        public virtual void AfterInitParam()
        {
            if (SelectIndex >= 0 && SelectIndex < CardParam.Count)
            {
                CardParam[SelectIndex].UpdateReceiverCardToUIParam();
            }
        }

        /// <summary>
        /// Adds a preset with the chip's default registers and selects it.
        /// </summary>
        public virtual void AddItem(AddFrequencyModel addFrequencyModel)
        {
            AddPreset(addFrequencyModel, GetDefaultRegister());
        }

        /// <summary>
        /// Adds a preset with a copy of the selected preset's registers and selects it.
        /// </summary>
        public virtual void CopyItem(AddFrequencyModel addFrequencyModel)
        {
            var source = Register.ElementAtOrDefault(SelectIndex);
            var registers = source?.Registers == null ? new List<Register>()
                : JsonHelper.FromJson<List<Register>>(JsonHelper.ToJson(source.Registers));
            AddPreset(addFrequencyModel, new RegisterModel { Registers = registers });
        }

        /// <summary>
        /// Gives the selected preset a new frame rate and recomputes its capability.
        /// </summary>
        public virtual void EditItem(AddFrequencyModel addFrequencyModel)
        {
            if (SelectIndex < 0 || SelectIndex >= FrequencyDefaults.Count)
            {
                return;
            }
            FrequencyDefaults[SelectIndex] = addFrequencyModel;
            if (SelectIndex < CardParam.Count)
            {
                CardParam[SelectIndex] = CreateCapability(SelectIndex);
            }
        }

        public virtual void EditFrequency(AddFrequencyModel addFrequencyModel)
        {
            EditItem(addFrequencyModel);
        }

        /// <summary>
        /// Removes a preset with its registers and capability; the selection stays on a preset.
        /// </summary>
        public virtual void RemoveItem(int index)
        {
            if (index < 0 || index >= FrequencyDefaults.Count)
            {
                return;
            }
            FrequencyDefaults.RemoveAt(index);
            if (index < Register.Count)
            {
                Register.RemoveAt(index);
            }
            if (index < CardParam.Count)
            {
                CardParam[index].ClearReference();
                CardParam.RemoveAt(index);
            }
            if (SelectIndex >= FrequencyDefaults.Count)
            {
                SelectIndex = FrequencyDefaults.Count - 1;
            }
        }

        /// <summary>
        /// Puts every preset's page values on the card and recomputes its capability.
        /// </summary>
        public virtual void UpdateAllPreinstallsParams()
        {
            foreach (var capability in CardParam)
            {
                capability.SaveUIParamToReceiverCard();
                capability.UpdateCapability();
            }
        }

        /// <summary>
        /// The registers a new preset starts from, bound to the register page the capability's
        /// [ChipChild] names: the card's register groups for the first preset, a copy of the last
        /// preset's after it. Without that page the preset starts with no registers.
        /// </summary>
        public virtual RegisterModel GetDefaultRegister()
        {
            var registerModel = new RegisterModel { Registers = new List<Register>() };
            var child = (ChipChildAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(ChipChildAttribute));
            var pageType = child == null ? null : typeof(T).Assembly.GetType(child.DriveUCFullName);
            if (pageType == null)
            {
                return registerModel;
            }
            registerModel.UC_Resister = (UserControl)Activator.CreateInstance(pageType);
            registerModel.Init();
            var values = Register.Count == 0
                ? CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups.Select(g => new Register { R = g.Red, G = g.Green, B = g.Blue, V = g.VRed })
                : Register[Register.Count - 1].Registers.Select(r => new Register { R = r.R, G = r.G, B = r.B, V = r.V });
            foreach (var register in values.ToList())
            {
                register.Index = registerModel.Registers.Count + 1;
                register.IndexMsg = register.Index.ToString();
                register.IsScan02Reg = true;
                registerModel.AddRegister(register);
            }
            ((IUCPropertyNotify)registerModel.UC_Resister.DataContext).SetAllRegisterToNormalMode(registerModel.Registers);
            return registerModel;
        }

        private void AddPreset(AddFrequencyModel addFrequencyModel, RegisterModel registers)
        {
            FrequencyDefaults.Add(addFrequencyModel);
            Register.Add(registers);
            SelectIndex = FrequencyDefaults.Count - 1;
            CardParam.Add(CreateCapability(SelectIndex));
        }

        /// <summary>
        /// The index of the preset an edit applies to: the selected one, which takes the edited
        /// frame rate; -1 when no preset is selected.
        /// </summary>
        protected int FindSelectedFrequencyIndex(AddFrequencyModel addFrequencyModel)
        {
            if (addFrequencyModel == null || SelectIndex < 0 || SelectIndex >= FrequencyDefaults.Count)
            {
                return -1;
            }
            FrequencyDefaults[SelectIndex] = addFrequencyModel;
            return SelectIndex;
        }

        private T CreateCapability(int index)
        {
            var capability = new T();
            capability.Init(this, Register[index].Registers, FrequencyDefaults[index]);
            return capability;
        }

        #endregion

        #region receiving card

        /// <summary>
        /// Writes a preset's registers (the selected one by default) into the card's chip registers.
        /// </summary>
        public virtual void SaveRegisterDataToReceiver(ReceiverCard receiverCard, int selectIndex = -1)
        {
            SyncRegisterDataToReceiver(receiverCard, selectIndex);
        }

        /// <summary>
        /// Copies a preset's registers (the selected one by default) into the card's chip registers,
        /// as far as both go.
        /// </summary>
        public void SyncRegisterDataToReceiver(ReceiverCard receiverCard, int selectIndex = -1)
        {
            int index = selectIndex < 0 ? SelectIndex : selectIndex;
            if (receiverCard != null)
            {
                Chip_CapabilityBase.CopyRegisters(Register.ElementAtOrDefault(index)?.Registers, receiverCard.ConstData);
            }
        }

        /// <summary>
        /// Takes the chip's data from parameters read back from a card: by default the registers
        /// go into the selected preset, as AnalysisChipRelatedDataV2_1 does.
        /// </summary>
        public virtual void AnalysisChipRelatedData(CabinetConvertHelper.RecviverCardReadParam readScanBoardParam, ref ReceiverCard card)
        {
            AnalysisChipRelatedDataV2_1(readScanBoardParam, ref card);
        }

        /// <summary>
        /// Takes the chip registers read back from a card into the selected preset's registers
        /// (frame-rate 2.x chips).
        /// </summary>
        protected void AnalysisChipRelatedDataV2_1(CabinetConvertHelper.RecviverCardReadParam readScanBoardParam, ref ReceiverCard card)
        {
            WriteRegisterHelper.SyncReceiverCardToRegisterData(card?.ConstData, Register, SelectIndex);
        }

        /// <summary>
        /// Patches the chip's bytes into the card's 02 parameter block.
        /// </summary>
        public virtual void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
        }

        /// <summary>
        /// Patches the chip's bytes into the card's 1K cbb block.
        /// </summary>
        public virtual void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
        }

        /// <summary>
        /// Patches the chip's bytes into the cbb block sent for bad-point detection.
        /// </summary>
        public virtual void IReplacecbbbadAddress(byte[] data, bool isSmartMode = false)
        {
        }

        /// <summary>
        /// The packets that send the selected preset's registers to the cards.
        /// </summary>
        public virtual List<TSource> GetPackages<TSource>()
        {
            var registers = Register.ElementAtOrDefault(SelectIndex)?.Registers;
            if (registers == null)
            {
                return new List<TSource>();
            }
            return ChipRegisterHelper.GetSpecialNormalGroupPackages(registers, this).OfType<TSource>().ToList();
        }

        /// <summary>
        /// Boxes the package so that it can be cast to the caller's generic TSource.
        /// </summary>
        protected object GetPackage<TSource>(TSource package)
        {
            return package;
        }

        /// <summary>
        /// A preset's registers as bytes: 8 a register, R, G, B and V low byte first.
        /// </summary>
        protected byte[] ChipRegValuesToBytes(List<Register> registers)
        {
            return ChipRegisterHelper.GetSpecialGroupBytes(registers);
        }

        /// <summary>
        /// The precise gray-scale coefficients of a preset: the red, green and blue tables (0x800
        /// bytes each) and the magnitudes of the card's entry for its frame rate; zeros where the
        /// card holds none.
        /// </summary>
        protected static void GetGrayCoef(AddFrequencyModel frequency, List<PreciseGrayscaleCoef> coefs, ref byte[] rCoef,
            ref byte[] gCoef, ref byte[] bCoef, ref byte[] magnitude)
        {
            PreciseGrayscaleCoef coef = coefs?.Find(c => c.FixedValue == frequency?.FixedValue);
            rCoef = GrayTable(coef?.RCoefData);
            gCoef = GrayTable(coef?.GCoefData);
            bCoef = GrayTable(coef?.BCoefData);
            magnitude = coef?.Magnitude ?? new byte[9];
        }

        private static byte[] GrayTable(byte[] data)
        {
            var table = new byte[0x800];
            if (data != null)
            {
                Array.Copy(data, table, Math.Min(table.Length, data.Length));
            }
            return table;
        }

        /// <summary>
        /// The packets sent when the cards enter point-by-point distribution.
        /// </summary>
        public virtual List<TSource> GetPackagesEnterDistributePoint<TSource>()
        {
            return GetPackages<TSource>();
        }

        public virtual void GetChannelColorSettingDataPackage(byte value)
        {
        }

        /// <summary>
        /// Recomputes the capability of the selected preset: param is the ReceiverCard and, when
        /// given, the frame rate (float) to compute at.
        /// </summary>
        public virtual object UpdateCapability<TChip>(params object[] param)
        {
            float vsfreq = param?.Length > 1 && param[1] is float rate ? rate : -1f;
            CardParam.ElementAtOrDefault(SelectIndex)?.UpdateCapability(vsfreq);
            return null;
        }

        public virtual void NotifyUpdateCapability(Register register)
        {
            CardParam.ElementAtOrDefault(SelectIndex)?.UpdateCapability();
        }

        /// <summary>
        /// Copies one parameter of the selected preset to every preset.
        /// </summary>
        public virtual void SynAllFreParam(ReceiverParamEnum paramEnum)
        {
        }

        public virtual void UpdateGrainSync()
        {
        }

        #endregion

        #region smart setting

        // The smart-setting steps: a plug-in runs the base step first and adds its own; the base
        // accepts every step.

        public virtual bool IsSupportScanType(AutoSetStepParam param)
        {
            return true;
        }

        public virtual bool FilledModuleInfoToScanBoardProperty()
        {
            return true;
        }

        public virtual bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            return true;
        }

        public virtual bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            return true;
        }

        public virtual void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
        }

        public virtual bool GetAutoStepRGBShowHeight(out int height)
        {
            height = 0;
            return false;
        }

        #endregion

        #region NCP

        public Dictionary<string, object> GetCurrentModelNCPParam()
        {
            return GetCurrentModelNCPParam(SelectIndex);
        }

        /// <summary>
        /// A preset's parameters for the NCP file: its frame rate and its registers.
        /// </summary>
        public virtual Dictionary<string, object> GetCurrentModelNCPParam(int index)
        {
            return new Dictionary<string, object>
            {
                { "Frequency", FrequencyDefaults.ElementAtOrDefault(index) },
                { "Registers", Register.ElementAtOrDefault(index)?.Registers }
            };
        }

        #endregion

        #region references

        public void ClearReference()
        {
            ClearCardParamReferences();
            ClearRegisterVMReferences();
            ClearReferences();
        }

        public void ClearCapabilityBase()
        {
            ClearCardParamReferences();
        }

        protected virtual void ClearCardParamReferences()
        {
            foreach (var capability in CardParam)
            {
                capability.ClearReference();
            }
            CardParam.Clear();
        }

        protected virtual void ClearRegisterVMReferences()
        {
            foreach (var register in Register)
            {
                register.ClearReference();
            }
        }

        protected virtual void ClearReferences()
        {
            MainWindow = null;
            AddFrequency = null;
        }

        #endregion
    }
}
