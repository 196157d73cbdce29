/*
 * Binds one receiver card's chip clock, phase, duty, gray-depth, sub-field and mixing settings to
 * WPF controls, and keeps the card's capability parameters, its chip register groups and an
 * optional separate register list in step. Init or Update reads register and capability values
 * into the properties. Each property setter writes its value back through a matching Save method
 * and then reruns UpdateCapability. UpdateCapability passes the card and a frequency to the
 * calculator, copies refresh rate, gray depth and brightness efficiency back, and then flags or
 * enables controls it finds by name. Register writes go through bit-range helpers that rewrite
 * only the given bits of a numbered register group.
 */
using ChipCommon;
using ChipCommon.Attributes;
using ChipCommon.Converter;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Chip_CFD455C_ND_Pro.SupportFrequency2_1;
using Common.Log;
using Controls.MessageBox;
using GalaSoft.MvvmLight;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.SampleFrameWork.UI.Wpf.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Chip_CFD455C_ND_Pro.SupportFrequency
{
    /// <summary>
    /// Capability panel for this chip; the attribute names a view-model type by string, and
    /// _receiverCard together with the base save, update and sync methods are inherited from
    /// Chip_CapabilityBase.
    /// </summary>
    [ChipChildAttribute("Chip_CFD455C_ND_Pro.ViewModel.UC_CFD455C_ND_Extend")]
    public class Chip_CFD455C_ND_Capability : Chip_CapabilityBase
    {
        /// <summary>
        /// Fills the card's CapabilityParam in UpdateCapability, and gives the minimum DCLK
        /// frequency used by SetControlRed.
        /// </summary>
        private readonly Chip_CFD455C_ND_Caculator _caculator = new Chip_CFD455C_ND_Caculator();

        private ObservableCollection<KeyAndValue> _dclkClock_ItemSourse;
        private ObservableCollection<KeyAndValue> _gclkClock_ItemSourse;
        /// <summary>
        /// Taken once from the shared ReceiverCardInstance when this object is built, while most
        /// methods below read the inherited _receiverCard instead.
        /// </summary>
        private readonly ReceiverCard _receiver = CommonConstValue.Instance.ReceiverCardInstance;
        private readonly ReceiverCardConstData _receiverConstData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;
        private ObservableCollection<int> _dclkPhase_ItemSourse = new ObservableCollection<int>();
        private int _refreshRate = 720;
        private int _grayDepth = 14;
        private float _brightEfficiency;
        private KeyAndValue _dclkClock;
        private int _dclkPhase = 2;
        private int _dclkDuty = 50;
        private KeyAndValue _gclkClock;
        private int _gclkPhase = 5;
        private int _gclkDuty = 50;
        private KeyAndValue _partNumPerRef;
        private ObservableCollection<KeyAndValue> _partNumPerRef_ItemSourse = new ObservableCollection<KeyAndValue>();
        private bool _lowGrayOptimize;
        private int _multiplier;
        private int _mixing;
        private object Chip = null;
        private bool _isInitial = false;
        /// <summary>
        /// Register list handed in by Init; when it is set, register writes are mirrored into it as
        /// well as into the card's ChipRegisterGroups.
        /// </summary>
        private List<Register> Registers = null;

        public AddFrequencyModel FrequencyModel { get; set; }

        public Chip_CFD455C_ND_Capability()
        {
        }

        public void ClearReferences()
        {
            Chip = null;
            FrequencyModel = null;
        }

        public ObservableCollection<KeyAndValue> DclkClock_ItemSourse
        {
            get => _dclkClock_ItemSourse;
            set
            {
                _dclkClock_ItemSourse = value;
                RaisePropertyChanged("DclkClock_ItemSourse");
            }
        }

        public ObservableCollection<int> DclkPhase_ItemSourse
        {
            get => _dclkPhase_ItemSourse;
            set
            {
                _dclkPhase_ItemSourse = value;
                RaisePropertyChanged("DclkPhase_ItemSourse");
            }
        }

        public ObservableCollection<KeyAndValue> GclkClock_ItemSourse
        {
            get => _gclkClock_ItemSourse;
            set
            {
                _gclkClock_ItemSourse = value;
                RaisePropertyChanged("GclkClock_ItemSourse");
            }
        }

        public ObservableCollection<KeyAndValue> PartNumPerRef_ItemSourse
        {
            get => _partNumPerRef_ItemSourse;
            set
            {
                _partNumPerRef_ItemSourse = value;
                RaisePropertyChanged("PartNumPerRef_ItemSourse");
            }
        }

        public int RefreshRate
        {
            get => _refreshRate;
            set
            {
                _refreshRate = value;
                RaisePropertyChanged("RefreshRate");
            }
        }

        public int GrayDepth
        {
            get => _grayDepth;
            set
            {
                _grayDepth = value;
                RaisePropertyChanged("GrayDepth");
                // Each assignment, including the one made inside UpdateCapability, writes the
                // depth straight back to the card and its register bits.
                SaveGrayDepth();
            }
        }

        public float BrightEfficiency
        {
            get => _brightEfficiency;
            set
            {
                // Rounds to two decimals by formatting with "f2" and parsing back, so 85.6749 is
                // stored as 85.67.
                _brightEfficiency = float.Parse(value.ToString("f2"));
                RaisePropertyChanged("BrightEfficiency");
            }
        }

        public int Line1Col4Empty { get; set; }

        public KeyAndValue DclkClock
        {
            get => _dclkClock;
            set
            {
                // A null value or list is ignored, so the selection can't be cleared this way; the
                // stored item is the list's own entry with the same Key, or null if no entry has
                // that Key.
                if (value == null || DclkClock_ItemSourse == null) return;
                _dclkClock = DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("DclkClock");
                SaveDclkClock();
                // Unlike the phase and duty setters, there is no equality check, so every
                // assignment saves, resyncs the GCLK selection from the card's GclkUnitCycle and
                // recalculates.
                UpdateGclkClock();
                UpdateCapability();
            }
        }

        public int DclkPhase
        {
            get => _dclkPhase;
            set
            {
                // An equal value returns early, so reassigning the same phase neither writes the
                // card nor recalculates; the other int and bool setters follow the same rule.
                if (_dclkPhase == value) return;
                _dclkPhase = value;
                RaisePropertyChanged("DclkPhase");
                SaveDclkPhase();
                UpdateCapability();
            }
        }

        public int DclkDuty
        {
            get => _dclkDuty;
            set
            {
                if (_dclkDuty == value) return;
                _dclkDuty = value;
                RaisePropertyChanged("DclkDuty");
                SaveDclkDuty();
                UpdateCapability();
            }
        }

        public int Line2Col4Empty { get; set; }

        public KeyAndValue GclkClock
        {
            get => _gclkClock;
            set
            {
                if (value == null || GclkClock_ItemSourse == null) return;
                _gclkClock = GclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("GclkClock");
                SaveGclkClock();
                UpdateCapability();
            }
        }

        public int GclkPhase
        {
            get => _gclkPhase;
            set
            {
                if (_gclkPhase == value) return;
                _gclkPhase = value;
                RaisePropertyChanged("GclkPhase");
                SaveGclkPhase();
                UpdateCapability();
            }
        }

        public int GclkDuty
        {
            get => _gclkDuty;
            set
            {
                if (_gclkDuty == value) return;
                _gclkDuty = value;
                RaisePropertyChanged("GclkDuty");
                SaveGclkDuty();
                UpdateCapability();
            }
        }

        public int Line3Col4Empty { get; set; }

        public KeyAndValue PartNumPerRef
        {
            get => _partNumPerRef;
            set
            {
                if (value == null || PartNumPerRef_ItemSourse == null) return;
                _partNumPerRef = PartNumPerRef_ItemSourse.FirstOrDefault(x => x.Key == value.Key);
                RaisePropertyChanged("PartNumPerRef");
                SavePartNumPerRef();
                UpdateCapability();
            }
        }

        public bool LowGrayOptimize
        {
            get => _lowGrayOptimize;
            set
            {
                if (_lowGrayOptimize == value) return;
                _lowGrayOptimize = value;
                RaisePropertyChanged("LowGrayOptimize");
                SaveLowGrayOptimize();
                UpdateCapability();
            }
        }

        public int Multiplier
        {
            get => _multiplier;
            set
            {
                if (_multiplier == value) return;
                _multiplier = value;
                RaisePropertyChanged("Multiplier");
                SaveMultiplier();
                UpdateCapability();
            }
        }

        public int Mixing
        {
            get => _mixing;
            set
            {
                if (_mixing == value) return;
                _mixing = value;
                RaisePropertyChanged("Mixing");
                SaveMixing();
                UpdateCapability();
            }
        }


        public override void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            // Every reference is stored before anything is read, because the Update and Save
            // methods below depend on Registers and FrequencyModel.
            Registers = regs;
            Chip = chipTemp;
            FrequencyModel = frequencyModel;
            _isInitial = true;
            // Item lists are built before the register values are loaded, because the selection
            // setters look values up in those lists and ignore the assignment while a list is
            // null.
            if (isFirst)
            {
                InitDclkClockItemSourse();
                InitDclkPhaseItemSourse();
                InitPartNumPerRefItemSourse();
                UpdateReceiverCardToUIParam();
            }
            _isInitial = false;
            UpdateCapability();
        }

        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5,
            byte endBit = 0)
        {
            // Whatever index and bits are passed, the scan count is forwarded to the base for
            // register group 0, bits 11 to 6.
            base.SetScanCountToRegister(registers, 0, 11, 6);
        }

        public override AddFrequencyModel GetFrequencyModel()
        {
            // This object's position in the selected chip's CardParam list picks its default model
            // from FrequencyDefaults; the cast throws InvalidCastException if another chip type is
            // selected.
            var chip = (Chip_CFD455C_ND)ConstValue.NowSelectChipCommon;
            int index = chip.CardParam.IndexOf(this);

            // 索引有效且在范围内，返回对应频率模型，否则返回null
            return (index >= 0 && index < chip.FrequencyDefaults.Count) ? chip.FrequencyDefaults[index] : null;
        }

        public override void SaveUIParamToReceiverCard()
        {
            // Nothing is saved when the shared receiver card instance is absent; otherwise the
            // base values are saved first, then each chip-specific value.
            if (_receiver == null) return;
            base.SaveUIParamToReceiverCard();
            SaveRowBlankingTime();
            SaveCtrEndPoint();
            SaveRowChangPoint();
            SaveDclkClock();
            SaveDclkPhase();
            SaveDclkDuty();
            SaveGclkClock();
            SaveGclkDuty();
            SaveGclkPhase();
            SaveGrayDepth();
            SaveLowGrayOptimize();
            SavePartNumPerRef();
        }

        /// <summary>
        /// Writes the same value into bits startBit to endBit of the Red, Green and Blue words of
        /// one register group, leaving the other bits unchanged.
        /// </summary>
        private void SaveChipRegister(byte index, byte startBit, byte endBit, uint value)
        {
            // Returns when there is no card or the card has no register groups at all.
            if (_receiverCard == null || !_receiverCard.ConstData.ChipRegisterGroups.Any())
                return;
            _receiverCard.ConstData.ChipRegisterGroups[index].Red =
                UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[index].Red, startBit, endBit,
                    value);
            _receiverCard.ConstData.ChipRegisterGroups[index].Green =
                UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[index].Green, startBit, endBit,
                    value);
            _receiverCard.ConstData.ChipRegisterGroups[index].Blue =
                UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[index].Blue, startBit, endBit,
                    value);

            // The separate register list is optional; it is updated only when it holds entries.
            if (Registers != null && Registers.Count > 0)
            {
                Registers[index].R = UIntOperation.SetBitsValue(Registers[index].R, startBit, endBit, value);
                Registers[index].G = UIntOperation.SetBitsValue(Registers[index].G, startBit, endBit, value);
                Registers[index].B = UIntOperation.SetBitsValue(Registers[index].B, startBit, endBit, value);
            }
        }

        public override void UpdateReceiverCardToUIParam()
        {
            // The clock is loaded before the duty, because saving the duty derives DclkHigh from
            // the card's current DclkUnitCycle.
            UpdateDclkClock();
            UpdateDclkPhase();
            UpdateDclkDuty();
            UpdateGclkClock();
            UpdateGclkPhase();
            UpdatePartNumPerRef();
            UpdateLowGrayOptimize();

            UpdateMultiplier();
            UpdateMixing();
            // Runs after both Multiplier and Mixing are loaded, because the enable rule reads both
            // fields.
            UpdateMultiplieAndMixingControl();
            base.UpdateReceiverCardToUIParam();
        }

        /// <summary>
        /// The frequency comes from FrequencyModel.FixedValue, or 60 when no model is set; any
        /// vsfreq other than -1 overrides both.
        /// </summary>
        public override void UpdateCapability(float vsfreq = -1f)
        {
            float frequency = 60;
            if (FrequencyModel != null)
            {
                frequency = FrequencyModel.FixedValue;
            }
            if (_receiverCard == null) return;
            if (vsfreq != -1f)
                frequency = vsfreq;

            // The calculator fills _receiverCard.ConstData.CapabilityParam, which the lines below
            // read.
            _caculator.UpdateCapability<ModuleChipType>(new object[] { _receiverCard, frequency, false });
            try
            {
                // The refresh rate is RefNumPerVs times the frequency, truncated: 12 at 60 gives
                // 720.
                RefreshRate = (int)(_receiverCard.ConstData.CapabilityParam.RefNumPerVs * frequency);
                GrayDepth = (int)_receiverCard.ConstData.CapabilityParam.GrayDepth;
                // Efficiency is shown as a percentage with two decimals, so 0.85674 becomes 85.67;
                // a value of zero or less keeps the previous display.
                if (_receiverConstData.CapabilityParam.BrightEfficiency > 0)
                    BrightEfficiency = (float)Math.Round(_receiverConstData.CapabilityParam.BrightEfficiency * 100d, 2);
            }
            catch (DivideByZeroException ex)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "计算参数错误",
                    Content = "Function = UpdateCapability, Exception=" + ex.StackTrace,
                    ErrLevel = ErrLevel.Exception
                });
            }

            // Saving again here also writes the gray depth when the recalculated depth equals the
            // current one, since the GrayDepth setter has no equality check.
            SaveGrayDepth();
            SetControlStatus();
        }

        public override void SetControlStatus()
        {
            SetControlRed();
            UpdateMultiplieAndMixingControl();
        }

        /// <summary>
        /// One entry per cycle count from 64 down to 4, so frequencies rise down the list; the
        /// display name is 125 divided by the count to one decimal place, and the Key and Value
        /// hold the count itself.
        /// </summary>
        private void InitDclkClockItemSourse()
        {
            byte minCycle = 4;
            byte maxCycle = 0x40;
            var items = new List<KeyAndValue>();
            var disNameContaine = new List<string>();
            for (int i = maxCycle; i >= minCycle; i--)
            {
                var x = (125f / i).ToString("f1") + "MHz";
                byte v = (byte)i;
                // Counts whose rounded name is already listed are skipped: 64 gives "2.0MHz", so
                // 63, 62 and 61, which also round to 2.0, are dropped and 60 adds "2.1MHz".
                if (disNameContaine.Contains(x)) continue;
                items.Add(new KeyAndValue
                {
                    Key = v,
                    Value = (uint)v,
                    DispalyName = x
                });
                disNameContaine.Add(x);
            }
            // Both lists wrap the same item objects, so DCLK and GCLK offer identical choices.
            DclkClock_ItemSourse = new ObservableCollection<KeyAndValue>(items);
            GclkClock_ItemSourse = new ObservableCollection<KeyAndValue>(items);
        }

        /// <summary>
        /// Phase choices run from 0 to DclkUnitCycle minus 1, so a unit cycle of 10 gives 0 to 9,
        /// and a unit cycle of 0 gives an empty list.
        /// </summary>
        private void InitDclkPhaseItemSourse()
        {
            if (_receiverCard == null) return;
            var items = new List<int>();
            for (int i = 0; i < _receiverCard.ConstData.CapabilityParam.DclkUnitCycle; i++)
            {
                items.Add(i);
            }
            DclkPhase_ItemSourse = new ObservableCollection<int>(items);
        }

        /// <summary>
        /// Key is the two-bit register code and Value/DispalyName the part count, so code n stands
        /// for 2 to the power n.
        /// </summary>
        private void InitPartNumPerRefItemSourse()
        {
            PartNumPerRef_ItemSourse = new ObservableCollection<KeyAndValue>
            {
                new KeyAndValue
                {
                    Key = 0,
                    Value = 1,
                    DispalyName = "1"
                },
                new KeyAndValue
                {
                    Key = 1,
                    Value = 2,
                    DispalyName = "2"
                },
                new KeyAndValue
                {
                    Key = 2,
                    Value = 4,
                    DispalyName = "4"
                },
                new KeyAndValue
                {
                    Key = 3,
                    Value = 8,
                    DispalyName = "8"
                }
            };
        }

        private void UpdatePartNumPerRef()
        {
            if (_receiverCard == null) return;
            if (_receiverCard.ConstData.CapabilityParam != null && PartNumPerRef_ItemSourse?.Count > 0)
            {
                // Reads the code from bits 13 to 12 of group 0 Red on the shared _receiver
                // instance.
                int partNumPerRefReg =
                    (int)
                        UIntOperation.GetBitsValue(_receiver.ConstData.ChipRegisterGroups[0].Red, 13, 12);

                PartNumPerRef =
                    PartNumPerRef_ItemSourse.FirstOrDefault(x => x.Key == partNumPerRefReg);
            }
            // The fallback takes effect only when no entry was selected before, because the setter
            // ignores a null lookup result and keeps the previous entry.
            if (PartNumPerRef == null)
                PartNumPerRef = PartNumPerRef_ItemSourse[0];
        }

        private void UpdateDclkClock()
        {
            if (_receiverCard == null || DclkClock_ItemSourse == null) return;
            // The list entry whose cycle count equals the card's DclkUnitCycle is chosen; when
            // there is no match, the setter keeps the earlier selection.
            DclkClock =
                DclkClock_ItemSourse.FirstOrDefault(
                    r => r.Key == _receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            RaisePropertyChanged("DclkClock");
            // Falls back to the first entry, the 64-cycle item, only when nothing is selected yet.
            if (DclkClock == null)
            {
                DclkClock = DclkClock_ItemSourse[0];
                RaisePropertyChanged("DclkClock");
            }
        }

        private void UpdateGclkClock()
        {
            if (_receiverCard == null || GclkClock_ItemSourse == null) return;
            GclkClock =
                GclkClock_ItemSourse.FirstOrDefault(
                    r => r.Key == _receiverCard.ConstData.CapabilityParam.GclkUnitCycle);
            // Without a match and an earlier selection, the eleventh entry of the shared list is
            // used.
            if (GclkClock == null)
                GclkClock = GclkClock_ItemSourse[10];
        }

        private void UpdateDclkPhase()
        {
            if (_receiverCard == null || DclkPhase_ItemSourse == null) return;
            // An int lookup yields 0 when the card's phase is not in the list, so an out-of-range
            // phase shows as 0.
            DclkPhase =
                DclkPhase_ItemSourse.FirstOrDefault(item => item == (_receiverCard.ConstData.CapabilityParam.DclkPhase));
        }

        private void UpdateGclkPhase()
        {
            if (_receiverCard == null) return;
            var reg = (int)_receiverCard.ConstData.CapabilityParam.GclkPhase;
            // A stored phase outside 0 to 9 is replaced by 5, the field's default, before it is
            // assigned and saved back.
            if (reg < 0 || reg > 9) reg = 5;
            GclkPhase = reg;

            // The duty is read from the low 16 bits of group 3 VRed.
            GclkDuty =
                (int)
                    UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[3].VRed, 15, 0);
        }

        private void UpdateDclkDuty()
        {
            if (_receiverCard == null) return;

            // The duty is read from the low 16 bits of group 2 VRed.
            DclkDuty =
                (int)
                    UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].VRed, 15, 0);
        }

        private void UpdateLowGrayOptimize()
        {
            if (_receiverCard == null)
                return;
            // Bit 0 of group 1 VRed holds the flag; only the value 1 counts as on.
            LowGrayOptimize =
                UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[1].VRed, 0, 0) == 1;
        }

        private void UpdateMultiplier()
        {
            if (_receiverCard == null) return;

            // Multiplier is bit 2 and Mixing bit 15 of group 2 Red, each 0 or 1.
            Multiplier =
                (int)
                    UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Red, 2, 2);
        }

        private void UpdateMixing()
        {
            if (_receiverCard == null) return;

            Mixing =
                (int)
                    UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Red, 15, 15);
        }

        private void SaveDclkClock()
        {
            if (_receiverCard == null || DclkClock == null) return;
            _receiverCard.ConstData.CapabilityParam.DclkUnitCycle = (uint)DclkClock.Key;
        }

        private void SaveDclkPhase()
        {
            if (_receiverCard == null) return;
            _receiverCard.ConstData.CapabilityParam.DclkPhase = (uint)DclkPhase;
        }

        private void SaveDclkDuty()
        {
            if (_receiverCard == null) return;
            _receiverCard.ConstData.CapabilityParam.DclkHighRatio = (uint)DclkDuty;
            // The high time is the duty percentage of the unit cycle in integer math, capped at
            // one cycle below it: 50% of 10 gives 5, and 100% of 10 gives 10, capped to 9;
            // Convert.ToByte throws OverflowException above 255.
            byte dclkHigh = Convert.ToByte(_dclkDuty * _receiverCard.ConstData.CapabilityParam.DclkUnitCycle / 100);
            dclkHigh = (byte)Math.Min(dclkHigh, _receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1);
            _receiverCard.ConstData.CapabilityParam.DclkHigh = (uint)dclkHigh;
            // The duty percentage itself goes to the low 16 bits of group 2 on the GreenEven
            // channel.
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.GreenEven, 2, 15, 0, (uint)DclkDuty);
            if (Registers == null)
                return;
            WriteRegisterHelper.WriteRegister(Registers, RGBType.GreenEven, 2, 15, 0, (uint)DclkDuty);
        }

        private void SaveGclkClock()
        {
            if (_receiverCard == null || GclkClock == null) return;
            _receiverCard.ConstData.CapabilityParam.GclkUnitCycle = (uint)GclkClock.Key;
        }

        private void SaveGclkPhase()
        {
            if (_receiverCard == null) return;
            _receiverCard.ConstData.CapabilityParam.GclkPhase = (uint)GclkPhase;
        }

        private void SaveGclkDuty()
        {
            if (_receiverCard == null) return;
            // Same rule as the DCLK duty, using GclkUnitCycle; the percentage is written to group
            // 3.
            byte gclkHigh = Convert.ToByte(GclkDuty * _receiverCard.ConstData.CapabilityParam.GclkUnitCycle / 100);
            gclkHigh = (byte)Math.Min(gclkHigh, _receiverCard.ConstData.CapabilityParam.GclkUnitCycle - 1);
            _receiverCard.ConstData.CapabilityParam.GclkHigh = (uint)gclkHigh;
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.GreenEven, 3, 15, 0, (uint)GclkDuty);
            if (Registers != null)
            {
            WriteRegisterHelper.WriteRegister(Registers, RGBType.GreenEven, 3, 15, 0, (uint)GclkDuty);
            }
        }

        private void SaveLowGrayOptimize()
        {
            if (_receiverCard == null || !_receiverCard.ConstData.ChipRegisterGroups.Any())
                return;
            // One bit, bit 0 of group 1, on the GreenEven channel: 1 when on, 0 when off.
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.GreenEven, 1, 0, 0, (uint)(LowGrayOptimize ? 1 : 0));
            if (Registers == null)
                return;
            WriteRegisterHelper.WriteRegister(Registers, RGBType.GreenEven, 1, 0, 0, (uint)(LowGrayOptimize ? 1 : 0));
        }
      
        private void SaveMultiplier()
        {
            // Control enabling is refreshed straight after the bit is written, so the two check
            // boxes reflect the new state even before UpdateCapability runs.
            SaveChipRegister(2, 2, 2, (uint)Multiplier);
            UpdateMultiplieAndMixingControl();
        }

        private void SaveMixing()
        {
            SaveChipRegister(2, 15, 15, (uint)Mixing);
            UpdateMultiplieAndMixingControl();
        }

        private void SavePartNumPerRef()
        {
            if (_receiverCard == null || PartNumPerRef == null)
                return;
            // SubFields gets the part count parsed from the display text, while the register gets
            // the code: choosing "4" stores 4 and writes 2 into bits 13 to 12.
            _receiverCard.ConstData.CapabilityParam.SubFields = uint.Parse(PartNumPerRef.DispalyName);
            SaveChipRegister(0, 13, 12, (byte)PartNumPerRef.Key);
        }

        private void SaveGrayDepth()
        {
            if (_receiverCard == null) return;
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)GrayDepth;
            // Bits 3 to 2 of group 1 hold 16 minus the depth, so a depth of 14 writes 2, and the
            // two bits cover depths 13 to 16.
            SaveChipRegister(1, 3, 2, (uint)(16 - GrayDepth));
        }

        public void UpdateMultiplieAndMixingControl()
        {
            var MultiplierCheckBox = ExpandHelper.FindFrequencyControl("Multiplier", FreqyencyGroupEnum.AdvancedParameters) as NovaCheckBox;
            var MixingCheckBox = ExpandHelper.FindFrequencyControl("Mixing", FreqyencyGroupEnum.AdvancedParameters) as NovaCheckBox;
            if (_receiverCard == null || MultiplierCheckBox == null || MixingCheckBox == null) return;
            // Multiplier and Mixing are kept exclusive by disabling the other box; when both flags
            // are 1, Multiplier takes priority and Mixing is disabled.
            if (_multiplier == 1)
            {
                MixingCheckBox.IsEnabled = false;
                MultiplierCheckBox.IsEnabled = true;
            }
            else if (_mixing == 1)
            {

                MultiplierCheckBox.IsEnabled = false;
                MixingCheckBox.IsEnabled = true;
            }
            else
            {
                MixingCheckBox.IsEnabled = true;
                MultiplierCheckBox.IsEnabled = true;
            }
        }

        public void SetControlRed()
        {
            var brightEfficiencyCt = ExpandHelper.FindFrequencyControl("BrightEfficiency",
                FreqyencyGroupEnum.AdvancedParameters) as NovaTextBlock;
            var dclkClockTb = ExpandHelper.FindFrequencyControl("DclkClock",
                FreqyencyGroupEnum.AdvancedParameters) as NovaComboBox;
            if (brightEfficiencyCt != null)
            {
                // The text block is flagged as an error when the efficiency exceeds 100 percent.
                brightEfficiencyCt.IsError = BrightEfficiency > 100;
                RaisePropertyChanged("BrightEfficiency");
            }
            if (dclkClockTb != null && dclkClockTb != null && FrequencyModel != null)
            {
                // The DCLK combo box is flagged when the selected frequency, 125 divided by the
                // cycle count, is below the calculator's minimum for the fixed frequency.
                var FixedValue = _caculator.GetDclkFreMin(FrequencyModel.FixedValue);
                dclkClockTb.IsError = (125f / DclkClock.Key) < FixedValue;
            }
        }


        public void Update(ReceiverCard receiver, AddFrequencyModel model)
        {
            // The chip reference is refreshed from the current selection, and then values are
            // reloaded from the card and recalculated, as Init does on a first call.
            Chip = ConstValue.NowSelectChipCommon;
            FrequencyModel = model;
            UpdateReceiverCardToUIParam();
            UpdateCapability();
        }

        public override void RegisterUpdateCapability(float vsfreq = -1f)
        {
            // Recalculates only when the cabinet has module info and vsfreq exactly equals the
            // model's FixedValue; this is a float equality test.
            if (_receiverCard.ConstData.CabinetConstructionInfo == null ||
                _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos == null || FrequencyModel == null
                || vsfreq != FrequencyModel.FixedValue)
            {
                return;
            }
            // Register data is synchronised first so that UpdateCapability, which is called
            // without a frequency and so uses FixedValue, works from current values.
            SyncRegisterData();
            UpdateCapability();
        }
    }
}
