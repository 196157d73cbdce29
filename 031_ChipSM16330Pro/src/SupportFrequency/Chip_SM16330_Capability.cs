/*
 * Binds a set of SM16330 frequency settings to a receiver card's CapabilityParam and chip register
 * groups. Each property setter writes its value into the card, and into bit fields of the selected
 * chip's register copy, then recomputes the derived figures. Init or Update fetches the card and
 * chip, loads current values through UpdateReceiverCardToUIParam, then runs UpdateCapability.
 * UpdateCapability runs the chip calculator, derives refresh rates, brightness efficiency and a
 * recommended DCLK frequency, and ends with CheckData marking out-of-range controls. Settings are
 * coupled: the DCLK divisor drives the phase list, duty limits and GCLK clock, and the refresh
 * count drives the low-gray option list and RefLowGrayHighRef.
 */
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Controls;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Caculator;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.SampleFrameWork.UI.Wpf.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using Chip_SM16330_Pro.SupportFrequency2_1;
using ChipCommon.Genericity;
namespace Chip_SM16330_Pro.SupportFrequency
{
    [ChipChild("Chip_SM16330_Pro.ExtendProperties.UC_SM16330_Extend")]
    public  class Chip_SM16330_Capability : Chip_CapabilityBase
    {
        /// <summary>
        /// Supplies the frame frequency (FixedValue) used by UpdateCapability; while it is null, 60
        /// is used.
        /// </summary>
        public AddFrequencyModel FrequencyModel { get; set; }
       

        public Chip_SM16330_Capability()
        {
        }

        /// <summary>
        /// Drops the card, chip and model references. Init and Update fetch the card again from
        /// CommonConstValue when it is null. Chip stays null until one of them runs, so register
        /// mirroring and chip-register reads are skipped meanwhile.
        /// </summary>
        public void ClearReferences()
        {
            receiverCard = null;
            Chip = null;
            FrequencyModel = null;
        }


        private Chip_SM16330 Chip = null;
        /// <summary>
        /// Card whose ConstData every Save method writes; some methods read _receiverCard instead
        /// of this field.
        /// </summary>
        private ReceiverCard receiverCard =CommonConstValue.Instance. ReceiverCardInstance;

        /// <summary>
        /// Entries are keyed by the DCLK divisor and show 125 divided by it; built by
        /// InitDclkClockItemSourse.
        /// </summary>
        private ObservableCollection<KeyAndValue> _dclkClock_ItemSourse;
        public ObservableCollection<KeyAndValue> DclkClock_ItemSourse
        {
            get { return _dclkClock_ItemSourse; }
            set
            {
                _dclkClock_ItemSourse = value;
                RaisePropertyChanged("DclkClock_ItemSourse");
            }
        }

        private KeyAndValue _dclkClock;
        public KeyAndValue DclkClock
        {
            get
            {
                return _dclkClock;
            }
            set
            {
                // A null value is ignored. The stored item is the list entry with the same Key,
                // not the passed object; if no Key matches, the clock becomes null and
                // SaveDclkClock then does nothing.
                if (value == null || DclkClock_ItemSourse == null) return;
                _dclkClock = DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("DclkClock");
                // Order matters: SaveDclkClock stores the new DclkUnitCycle first, because
                // UpdateGclkClock, the duty limits below and UpdateCapability all divide by it.
                SaveDclkClock();
                UpdateGclkClock();

                // Duty limits keep at least one cycle high and one low: max is (U-1)*100/U and min
                // is 100/U, both truncated. With U = 8 that gives 87 and 12.
                var control = ExpandHelper.FindFrequencyControl("DclkDuty", FreqyencyGroupEnum.Local) as NovaNumberField;
                if (control != null)
                {
                    NovaNumFiledControlOperation.SetControlMaxValue(control,(decimal)
                        (int)((receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1d) * 100d / receiverCard.ConstData.CapabilityParam.DclkUnitCycle));

                    NovaNumFiledControlOperation.SetControlMinValue(control, (decimal)
                       (int)((100d) / receiverCard.ConstData.CapabilityParam.DclkUnitCycle));
                }
                UpdateCapability();
            }
        }

        /// <summary>
        /// Lists DCLK frequencies as 125 divided by divisors 64 down to 4, so entries run from low
        /// to high frequency and the first entry is divisor 64. For example, 125/8 = 15.625 shows
        /// as 15.6 MHz.
        /// </summary>
        private void InitDclkClockItemSourse()
        {
            if (DclkClock_ItemSourse != null)
            {
                DclkClock_ItemSourse.Clear();
            }
            var minValue = 4;
            var maxValue = 64;

            var listKeyValues = new List<KeyAndValue>();
            var listVaue = new List<string>();
            for (int i = maxValue; i >= minValue; i--)
            {
                var value = (float)125 / i;
                var valueString = value.ToString("f1");
                // A divisor whose one-decimal text repeats an earlier one is skipped. 125/64 and
                // 125/63 both give 2.0, so only key 64 is kept for that text.
                if (!listVaue.Contains(valueString))
                {
                    listKeyValues.Add(new KeyAndValue { Key = i, Value = valueString, DispalyName = valueString + " MHz" });
                    listVaue.Add(valueString);
                }
            }
            DclkClock_ItemSourse = new ObservableCollection<KeyAndValue>(listKeyValues);
        }

        /// <summary>
        /// Selects the entry whose Key equals the card's DclkUnitCycle. The assignment runs the
        /// DclkClock setter, which writes the divisor back and refreshes the phase, GCLK clock and
        /// capability. The list must already exist.
        /// </summary>
        private void UpdateDclkClock()
        {
            if (receiverCard == null)
                return;
            foreach (KeyAndValue item in DclkClock_ItemSourse)
            {
                if (item.Key == receiverCard.ConstData.CapabilityParam.DclkUnitCycle)
                {
                    DclkClock = item;
                    RaisePropertyChanged("DclkClock");
                    break;
                }
            }
            // Falls back to the first entry only when no clock has been chosen yet; an earlier
            // selection is kept when the card's divisor is not in the list.
            if (DclkClock == null)
            {
                DclkClock = DclkClock_ItemSourse[0];
                RaisePropertyChanged("DclkClock");
            }
        }

        /// <summary>
        /// Writes the divisor, rebuilds the phase list to 0..U-1, then reconciles the phase with
        /// that new range.
        /// </summary>
        private void SaveDclkClock()
        {
            if (receiverCard == null||DclkClock == null) 
                return;
            receiverCard.ConstData.CapabilityParam.DclkUnitCycle = (uint)DclkClock.Key;
            InitDclkPhaseItemSourse();
            var isFindDclkPhase = false;
            for (int i = 0; i < _dclkPhase_ItemSourse.Count; i++)
            {
                if (_dclkPhase_ItemSourse[i] == receiverCard.ConstData.CapabilityParam.DclkPhase)
                {
                    DclkPhase = _dclkPhase_ItemSourse[i];
                    RaisePropertyChanged("DclkPhase");
                    isFindDclkPhase = true;
                    break;
                }
            }
            // A stored phase that no longer fits is replaced by the last phase, U-1. It is set on
            // the field, so the setter's save and recalculation do not run. For example, phase 12
            // with a new divisor of 8 becomes 7. The line after this block writes the phase to the
            // card in either case.
            if (!isFindDclkPhase)
            {
                _dclkPhase = _dclkPhase_ItemSourse[_dclkPhase_ItemSourse.Count - 1];
                RaisePropertyChanged("DclkPhase");
            }
            receiverCard.ConstData.CapabilityParam.DclkPhase = (uint)DclkPhase;
        }

        private decimal _recommendedDclkFrequency;
        public decimal RecommendedDclkFrequency
        {
            get { return _recommendedDclkFrequency; }
            set
            {
                // Rounds to one decimal by formatting and reparsing, so 4.0177 becomes 4.0.
                _recommendedDclkFrequency = (decimal)(float.Parse(value.ToString("f1")));
                RaisePropertyChanged("RecommendedDclkFrequency");
            }
        }

        private int _dclkPhase = 2;
        public int DclkPhase
        {
            get
            {
                return _dclkPhase;
            }
            set
            {
                if (_dclkPhase == value)
                    return;
                _dclkPhase = value;
                RaisePropertyChanged("DclkPhase");
                SaveDclkPhase();
                UpdateCapability();
            }
        }

        private ObservableCollection<int> _dclkPhase_ItemSourse;
        public ObservableCollection<int> DclkPhase_ItemSourse
        {
            get
            {
                return _dclkPhase_ItemSourse;
            }
            set
            {
                _dclkPhase_ItemSourse = value;
                RaisePropertyChanged("DclkPhase_ItemSourse");
            }
        }

        /// <summary>
        /// Phase options are 0 through DclkUnitCycle-1; a divisor of 8 gives 0..7.
        /// </summary>
        private void InitDclkPhaseItemSourse()
        {
            if (receiverCard == null)
                return;
            var listSource = new List<int>();
            for (int i = 0; i < receiverCard.ConstData.CapabilityParam.DclkUnitCycle; i++)
            {
                listSource.Add(i);
            }
            DclkPhase_ItemSourse = new ObservableCollection<int>(listSource);
        }

        /// <summary>
        /// Picks the card's stored phase if the list holds it, else the last entry. The setter
        /// saves and recalculates only when the value differs from the current one.
        /// </summary>
        private void UpdateDclkPhase()
        {
            if (receiverCard == null) 
                return;
            var isFindDclkPhase = false;
            for (int i = 0; i < _dclkPhase_ItemSourse.Count; i++)
            {
                if (_dclkPhase_ItemSourse[i] == receiverCard.ConstData.CapabilityParam.DclkPhase)
                {
                    DclkPhase = _dclkPhase_ItemSourse[i];
                    isFindDclkPhase = true;
                    break;
                }
            }
            if (!isFindDclkPhase)
            {
                DclkPhase = _dclkPhase_ItemSourse[_dclkPhase_ItemSourse.Count - 1];
            }
        }

        private void SaveDclkPhase()
        {
            if (receiverCard == null)
                return;
            receiverCard.ConstData.CapabilityParam.DclkPhase = (uint)DclkPhase;
        }


        private int _dclkDuty = 50;
        public int DclkDuty
        {
            get
            {
                return _dclkDuty;
            }
            set
            {
                if (_dclkDuty == value)
                    return;
                _dclkDuty = value;
                RaisePropertyChanged("DclkDuty");
                SaveDclkDuty();
                UpdateCapability();
            }
        }

        /// <summary>
        /// Loads DclkHighRatio through the setter; an unchanged value writes nothing.
        /// </summary>
        private void UpdateDclkDuty()
        {
            if (receiverCard == null)
                return;
            DclkDuty = (int)receiverCard.ConstData.CapabilityParam.DclkHighRatio;
        }

        /// <summary>
        /// Stores the duty percent, then converts it to a count of high cycles: duty*U/100,
        /// truncated and capped at U-1. Duty 50 with U = 8 gives 4; duty 99 with U = 8 gives 7.
        /// </summary>
        private void SaveDclkDuty()
        {
            if (receiverCard == null) 
                return;
            receiverCard.ConstData.CapabilityParam.DclkHighRatio = (uint)DclkDuty;
            var tempValue = Convert.ToByte(_dclkDuty * receiverCard.ConstData.CapabilityParam.DclkUnitCycle / 100);
            tempValue = (byte)Math.Min((uint)tempValue, receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1);
            receiverCard.ConstData.CapabilityParam.DclkHigh = tempValue;
        }

        private decimal _brightEfficiency;
        public decimal BrightEfficiency
        {
            get { return _brightEfficiency; }
            set
            {
                // Rounded to two decimals. UpdateCapability fills it with
                // CapabilityParam.BrightEfficiency times 100, and CheckData flags values outside 0
                // to 100.
                _brightEfficiency = (decimal)(float.Parse(value.ToString("f2")));
                RaisePropertyChanged("BrightEfficiency");
            }
        }

        /// <summary>
        /// UpdateCapability reloads this from CapabilityParam each time, so a value the calculator
        /// changes replaces the one set here.
        /// </summary>
        private int _grayDepth = 14;
        public int GrayDepth
        {
            get
            {
                return _grayDepth;
            }
            set
            {
                if (_grayDepth == value)
                    return;
                _grayDepth = value;
                SaveGrayDepth();
                RaisePropertyChanged("GrayDepth");
            }
        }

        private void SaveGrayDepth()
        {
            if (receiverCard == null)
                return;
            receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)_grayDepth;
        }

        private int photoOptimize;
        public int PhotoOptimize
        {
            get { return photoOptimize; }
            set
            {
                if (photoOptimize == value) return;
                photoOptimize = value;
                SaveLowGrayOptime();
                // Turning optimisation on (1) also forces LowGrayHighRefEnable on, whose setter
                // writes bit 3 of the same register group 19 that holds this flag in bit 5.
                if (photoOptimize == 1)
                {
                    LowGrayHighRefEnable = true;
                }
                UpdateCapability();
                RaisePropertyChanged("PhotoOptimize");
            }
        }

        /// <summary>
        /// Bit 5 of group 19; UpdateCapability reads this bit to choose how RefreshRate is
        /// computed.
        /// </summary>
        private void SaveLowGrayOptime()
        {
            SaveValueToreceiverCardAndRegisters(19, 5, 5, (byte)PhotoOptimize);
        }

        private int _startRefresh;
        /// <summary>
        /// Derived in UpdateCapability for display; nothing here writes it to the card.
        /// </summary>
        public int StartRefresh
        {
            get
            {
                return _startRefresh;
            }
            set
            {
                if (_startRefresh == value)
                    return;
                _startRefresh = value;
                RaisePropertyChanged("StartRefresh");
            }
        }

        /// <summary>
        /// Set by UpdateCapability from RefreshNum or RefNumPerVs; it is not saved to the card.
        /// </summary>
        private int _refreshRate = 720;
        public int RefreshRate
        {
            get
            {
                return _refreshRate;
            }
            set
            {
                _refreshRate = value;
                RaisePropertyChanged("RefreshRate");
            }
        }

        /// <summary>
        /// Written whole into bits 7..0 of group 9, and read back from the chip's register 9 in
        /// UpdateReceiverCardToUIParam.
        /// </summary>
        private byte _gclkNumLines = 0;
        public byte GclkNumLines
        {
            get { return _gclkNumLines; }
            set
            {
                if (_gclkNumLines == value)
                    return;
                _gclkNumLines = value;
                RaisePropertyChanged("GclkNumLines");
                SaveLineGclkTime();
                UpdateCapability();
            }
        }

        private void SaveLineGclkTime()
        {
            SaveValueToreceiverCardAndRegisters(9, 7, 0, _gclkNumLines);
        }

        private decimal _gclkClock;
        public decimal GclkClock
        {
            get { return _gclkClock; }
            set
            {
                _gclkClock = value;
                RaisePropertyChanged("GclkClock");
            }
        }

        /// <summary>
        /// The GCLK clock is the DCLK clock times FreqDivFactorP, shown to one decimal.
        /// GclkUnitCycle is 125 over that, truncated, which equals the divisor divided by P. With U
        /// = 8 and P = 5: 15.625 * 5 = 78.125 shows as 78.1, and GclkUnitCycle is 1.
        /// </summary>
        private void UpdateGclkClock()
        {
            if (receiverCard == null) 
                return;
            var dClockValue = (float)125 / receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            GclkClock = decimal.Parse((dClockValue * FreqDivFactorP).ToString("f1"));
            receiverCard.ConstData.CapabilityParam.GclkUnitCycle = (byte)((float)125 / (dClockValue * FreqDivFactorP));
        }

        private ObservableCollection<int> _freqDivFactorP_ItemSourse;
        /// <summary>
        /// Divide-factor choices 1 to 8.
        /// </summary>
        private void InitFreqDivFactorPItemSourse()
        {
            if (FreqDivFactorP_ItemSourse != null)
            {
                FreqDivFactorP_ItemSourse.Clear();
            }
            var listSource = new List<int>();
            for (int i = 1; i <= 8; i++)
            {
                listSource.Add(i);
            }
            FreqDivFactorP_ItemSourse = new ObservableCollection<int>(listSource);
        }
        public ObservableCollection<int> FreqDivFactorP_ItemSourse
        {
            get
            {
                return _freqDivFactorP_ItemSourse;
            }
            set
            {
                _freqDivFactorP_ItemSourse = value;
                RaisePropertyChanged("FreqDivFactorP_ItemSourse");
            }
        }

        private int _freqDivFactorP = 5;
        public int FreqDivFactorP
        {
            get
            {
                return _freqDivFactorP;
            }
            set
            {
                if (_freqDivFactorP == value)
                    return;
                _freqDivFactorP = value;
                RaisePropertyChanged("FreqDivFactorP");
                SavePLLN();
                UpdateGclkClock();
                UpdateCapability();
            }
        }

        /// <summary>
        /// Bits 7..5 of group 7 hold the factor minus one, so factors 1..8 map to codes 0..7;
        /// UpdateFreqDivFactorP adds the one back.
        /// </summary>
        private void SavePLLN()
        {
            SaveValueToreceiverCardAndRegisters(7, 7, 5, (byte)(FreqDivFactorP - 1));
        }

        /// <summary>
        /// Reads the code from the red channel of group 7 and selects the matching factor. The
        /// setter saves it and recomputes the GCLK clock and capability when it changes.
        /// </summary>
        private void UpdateFreqDivFactorP()
        {
            if (receiverCard == null)
                return;
            foreach (int item in FreqDivFactorP_ItemSourse)
            {
                if (item == (UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[7].Red, 7, 5) + 1))
                {
                    FreqDivFactorP = item;
                    RaisePropertyChanged("FreqDivFactorP");
                    break;
                }
            }
            if (FreqDivFactorP == 0)
            {
                FreqDivFactorP = FreqDivFactorP_ItemSourse[0];
                RaisePropertyChanged("FreqDivFactorP");
            }
        }

        ObservableCollection<int> _lowGrayHighRefLab_ItemSourse;
        /// <summary>
        /// Options depend on the refresh code in bits 7..6 of group 32 (red channel). Code 0
        /// (RefreshNum 64) allows 1 and 2; code 2 (RefreshNum 32) allows only 1; any other code
        /// allows 1, 2 and 4. Returns without building a list when _receiverCard or its ConstData
        /// is null.
        /// </summary>
        private void InitLowGrayHighRefItemSourse()
        {
            if (_receiverCard == null || _receiverCard.ConstData == null)
                return;
            if (LowGrayHighRefLab_ItemSourse != null)
            {
                LowGrayHighRefLab_ItemSourse.Clear();
            }

            var listSours = new List<int>();
            switch ((int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[32].Red, 7, 6))
            {
                case 0:
                    listSours.Add(1); listSours.Add(2);
                    break;
                case 2:
                    listSours.Add(1);
                    break;
                default:
                    listSours.Add(1); listSours.Add(2); listSours.Add(4);
                    break;
            }
            LowGrayHighRefLab_ItemSourse = new ObservableCollection<int>(listSours);
        }
        public ObservableCollection<int> LowGrayHighRefLab_ItemSourse
        {
            get
            {
                return _lowGrayHighRefLab_ItemSourse;
            }
            set
            {
                _lowGrayHighRefLab_ItemSourse = value;
                RaisePropertyChanged("LowGrayHighRefLab_ItemSourse");
            }
        }


        private int _lowGrayHighRefLab;
        public int LowGrayHighRefLab
        {
            get
            {
                return _lowGrayHighRefLab;
            }
            set
            {
                if (_lowGrayHighRefLab == value)
                    return;
                _lowGrayHighRefLab = value;
                RaisePropertyChanged("LowGrayHighRefLab");
                // Saving writes group 34 and recomputes RefLowGrayHighRef before the GCLK clock
                // and capability figures are refreshed; StartRefresh scales with this multiplier.
                SaveLowGrayHighRef();
                UpdateGclkClock();
                UpdateCapability();
            }
        }

        /// <summary>
        /// Writes the multiplier to bits 2..0 of group 34, then derives RefLowGrayHighRef from the
        /// refresh code and the multiplier. RefreshNum 32 gives 2. RefreshNum 64 gives 2 for
        /// multiplier 2 and 0 otherwise. RefreshNum 128 gives 3 for 1, 0 for 2, and 2 for 4. For
        /// example, 128 with multiplier 1 yields 3.
        /// </summary>
        private void SaveLowGrayHighRef()
        {
            SaveValueToreceiverCardAndRegisters(34, 2, 0, (byte)LowGrayHighRefLab);
            byte v3;
            switch (RefreshNum)
            {
                case 32:
                    v3 = 2; break;
                case 64:
                    v3 = 0; break;
                default:
                    v3 = 3; break;
            }
            if (v3 == 2)
            {
                RefLowGrayHighRef = 2;
            }
            else if (v3 == 0)
            {
                RefLowGrayHighRef = LowGrayHighRefLab == 2 ? 2 : 0;
            }
            else
            {
                switch (LowGrayHighRefLab)
                {
                    case 1:
                        RefLowGrayHighRef = 3; break;
                    case 2:
                        RefLowGrayHighRef = 0; break;
                    default:
                        RefLowGrayHighRef = 2; break;
                }
            }
        }

        /// <summary>
        /// Decodes group 34 bits 2..0: 2 and 4 map to themselves, anything else to 1. It selects
        /// that value if the current list holds it, else the first option, which is 1 in every list
        /// built here. So after RefreshNum drops to 32, a stored 4 falls back to 1.
        /// </summary>
        private void UpdateLowGrayHighRefLab()
        {
            if (receiverCard == null) 
                return;
            var isFindLowGrayHighRef = false;
            foreach (var item in LowGrayHighRefLab_ItemSourse)
            {
                int value;
                switch ((int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[34].Red, 2, 0))
                {
                    case 2:
                        value = 2; break;
                    case 4:
                        value = 4; break;
                    default:
                        value = 1; break;
                }

                if (item == value)
                {
                    isFindLowGrayHighRef = true;
                    LowGrayHighRefLab =item;
                    RaisePropertyChanged("LowGrayHighRefLab");
                    break;
                }
            }
            if (!isFindLowGrayHighRef)
            {
                LowGrayHighRefLab = LowGrayHighRefLab_ItemSourse[0];
                RaisePropertyChanged("LowGrayHighRefLab");
            }
        }

        private bool _lowGrayHighRefEnable;
        public bool LowGrayHighRefEnable
        {
            get
            {
                return _lowGrayHighRefEnable;
            }
            set
            {
                if (_lowGrayHighRefEnable == value)
                    return;
                _lowGrayHighRefEnable = value;
                SaveLowGrayHighRefEnable();
                // Disabling forces the multiplier back to 1 through its setter, so group 34 and
                // RefLowGrayHighRef are rewritten as well.
                if (!_lowGrayHighRefEnable)
                {
                    LowGrayHighRefLab = 1;
                }
                RaisePropertyChanged("LowGrayHighRefEnable");
                UpdateCapability();
            }
        }

        /// <summary>
        /// Bit 3 of group 19, written on all three channels.
        /// </summary>
        private void SaveLowGrayHighRefEnable()
        {
            SaveValueToreceiverCardAndRegisters(19, 3, 3, (byte)(LowGrayHighRefEnable ? 1 : 0));
        }

        /// <summary>
        /// Reads bit 3 from the blue channel of group 19 of _receiverCard.
        /// </summary>
        private void UpdateLowGrayHighRefEn()
        {
            if (_receiverCard == null || _receiverCard.ConstData == null)
                return;
            LowGrayHighRefEnable = UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[19].Blue, 3, 3) == 1;
        }

        ObservableCollection<int> _refreshNum_ItemSourse;
        /// <summary>
        /// RefreshNum choices 32, 64 and 128; SaveRefreshNum and UpdateRefreshNum map them to and
        /// from a two-bit code.
        /// </summary>
        private void InitRefreshNumItemSourse()
        {
            if (RefreshNum_ItemSourse != null)
            {
                RefreshNum_ItemSourse.Clear();
            }
            var listSource = new List<int>();
            listSource.Add(32);
            listSource.Add(64);
            listSource.Add(128);
            RefreshNum_ItemSourse = new ObservableCollection<int>(listSource);
        }
        public ObservableCollection<int> RefreshNum_ItemSourse
        {
            get
            {
                return _refreshNum_ItemSourse;
            }
            set
            {
                _refreshNum_ItemSourse = value;
                RaisePropertyChanged("RefreshNum_ItemSourse");
            }
        }

        private int _refreshNum;
        public int RefreshNum
        {
            get
            {
                return _refreshNum;
            }
            set
            {
                if (_refreshNum == value)
                    return;
                _refreshNum = value;
                RaisePropertyChanged("RefreshNum");
                // Order matters: the new code must be in group 32 before
                // InitLowGrayHighRefItemSourse reads it to rebuild the options.
                // UpdateLowGrayHighRefLab then moves the multiplier to an option the new list
                // still holds.
                SaveRefreshNum();
                InitLowGrayHighRefItemSourse();
                UpdateLowGrayHighRefLab();
                UpdateCapability();
            }
        }

        /// <summary>
        /// Encodes 32 as 2, 64 as 0 and anything else as 3 into bits 7..6 of group 32. It then
        /// recomputes RefLowGrayHighRef with the same table as SaveLowGrayHighRef.
        /// </summary>
        private void SaveRefreshNum()
        {
            byte v3;
            switch (RefreshNum)
            {
                case 32:
                    v3 = 2; break;
                case 64:
                    v3 = 0; break;
                default:
                    v3 = 3; break;
            }
            SaveValueToreceiverCardAndRegisters(32, 7, 6, v3);
            if (v3 == 2)
            {
                RefLowGrayHighRef = 2;
            }
            else if (v3 == 0)
            {
                RefLowGrayHighRef = LowGrayHighRefLab == 2 ? 2 : 0;
            }
            else
            {
                switch (LowGrayHighRefLab)
                {
                    case 1:
                        RefLowGrayHighRef = 3; break;
                    case 2:
                        RefLowGrayHighRef = 0; break;
                    default:
                        RefLowGrayHighRef = 2; break;
                }
            }
        }

        /// <summary>
        /// Decodes the other way: 0 is 64, 2 is 32, and both 1 and 3 read as 128.
        /// </summary>
        private void UpdateRefreshNum()
        {
            if (receiverCard == null) 
                return;
            int tempRefreshNum;
            switch (UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[32].Red, 7, 6))
            {
                case 0:
                    tempRefreshNum = 64; break;
                case 2:
                    tempRefreshNum = 32; break;
                default:
                    tempRefreshNum = 128; break;
            }
            foreach (var item in RefreshNum_ItemSourse)
            {
                if (item == tempRefreshNum)
                {
                    RefreshNum = item;
                    RaisePropertyChanged("RefreshNum");
                    break;
                }
            }
            // Falls back to the first choice, 32, only when nothing has been selected yet.
            if (RefreshNum == 0)
            {
                RefreshNum = RefreshNum_ItemSourse[0];
                RaisePropertyChanged("RefreshNum");
            }
        }

        /// <summary>
        /// Set by SaveLowGrayHighRef and SaveRefLowGrayHighRef's callers to 0, 2 or 3, and written
        /// to bits 7..6 of group 3; its setter raises no property change.
        /// </summary>
        private int _refLowGrayHighRef;
        public int RefLowGrayHighRef
        {
            get
            {
                return _refLowGrayHighRef;
            }
            set
            {
                if (_refLowGrayHighRef == value)
                    return;
                _refLowGrayHighRef = value;
                SaveRefLowGrayHighRef();
                UpdateCapability();
            }
        }

        private void SaveRefLowGrayHighRef()
        {
            SaveValueToreceiverCardAndRegisters(3, 7, 6, (byte)_refLowGrayHighRef);
        }

        /// <summary>
        /// Writes value into one bit range, given high bit then low bit (for example 7 and 5), of
        /// all three channels of card register group index. It then mirrors the value into the
        /// selected chip's register list so both copies agree. With no card nothing is written;
        /// with no chip or an empty register list, only the card copy changes.
        /// </summary>
        private void SaveValueToreceiverCardAndRegisters(int index, byte index1, byte index2, byte value)
        {
            if (receiverCard == null)
                return;
            receiverCard.ConstData.ChipRegisterGroups[index].Red = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[index].Red, index1, index2, value);
            receiverCard.ConstData.ChipRegisterGroups[index].Green = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[index].Green, index1, index2, value);
            receiverCard.ConstData.ChipRegisterGroups[index].Blue = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[index].Blue, index1, index2, value);

            if (Chip == null)
                return;
            // The switch has only a default branch, so every SelectIndex takes the same path.
            switch (Chip.SelectIndex)
            {
                default:
                    if (Chip.Register[Chip.SelectIndex].Registers == null || Chip.Register[Chip.SelectIndex].Registers.Count <= 0)
                        return;
                    Chip.Register[Chip.SelectIndex].Registers[index].R = UIntOperation.SetBitsValue(Chip.Register[Chip.SelectIndex].Registers[index].R, index1, index2, value);
                    Chip.Register[Chip.SelectIndex].Registers[index].G = UIntOperation.SetBitsValue(Chip.Register[Chip.SelectIndex].Registers[index].G, index1, index2, value);
                    Chip.Register[Chip.SelectIndex].Registers[index].B = UIntOperation.SetBitsValue(Chip.Register[Chip.SelectIndex].Registers[index].B, index1, index2, value);
                    break;
            }
        }

        /// <summary>
        /// Marks controls as in error rather than rejecting values. It flags a GCLK clock above
        /// 200, fewer total GCLK units per scan than GclkCountPerScan, brightness efficiency
        /// outside 0 to 100, and a duty ratio outside the DclkDuty limits.
        /// </summary>
        private void CheckData()
        {
            NovaTextBlock control = ExpandHelper.FindFrequencyControl("BrightEfficiency", FreqyencyGroupEnum.Local) as NovaTextBlock;
            NovaTextBlock dataControl = ExpandHelper.FindFrequencyControl("GclkClock", FreqyencyGroupEnum.Local) as NovaTextBlock;
            if (dataControl != null)
            {
                dataControl.IsError = GclkClock > 200;
            }
            // Both branches set the error state explicitly, so the mark is cleared once the counts
            // fit again.
            if (_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan < _receiverCard.ConstData.CapabilityParam.GclkCountPerScan)
            {
                NovaComboBox freqDivFactorP = ExpandHelper.FindFrequencyControl("FreqDivFactorP", FreqyencyGroupEnum.Local) as NovaComboBox;
                if (freqDivFactorP != null)
                {
                    freqDivFactorP.IsError = true;
                }

                NovaNumberField gclkNumLines = ExpandHelper.FindFrequencyControl("GclkNumLines", FreqyencyGroupEnum.Local) as NovaNumberField;
                if (gclkNumLines != null)
                { gclkNumLines.IsError = true; }
            }
            else
            {
                NovaComboBox freqDivFactorP = ExpandHelper.FindFrequencyControl("FreqDivFactorP", FreqyencyGroupEnum.Local) as NovaComboBox;
                if (freqDivFactorP != null)
                {
                    freqDivFactorP.IsError = false;
                }

                NovaNumberField gclkNumLines = ExpandHelper.FindFrequencyControl("GclkNumLines", FreqyencyGroupEnum.Local) as NovaNumberField;
                if (gclkNumLines != null)
                { gclkNumLines.IsError = false; }
            }
            if (control != null)
            {
                control.IsError = BrightEfficiency > 100 || BrightEfficiency < 0;
                RaisePropertyChanged("BrightEfficiency");
            }
            RaisePropertyChanged("GclkClock");
            RaisePropertyChanged("BrightEfficiency");
            // The gray-depth unit shows MaxGamma+1. The duty limits and the duty check below run
            // only when the GrayDepth control is found.
            NovaTextBlock GrayDepthControl = ExpandHelper.FindFrequencyControl("GrayDepth", FreqyencyGroupEnum.Local) as NovaTextBlock;
            if(GrayDepthControl != null)
            {
              GrayDepthControl.DescWidth = new GridLength(100);
              GrayDepthControl.Unit = string.Format("Bit (GammaMax:{0})", receiverCard.ConstData.CapabilityParam.MaxGamma + 1);
              NovaNumberField DclkDuty = ExpandHelper.FindFrequencyControl("DclkDuty", FreqyencyGroupEnum.Local) as NovaNumberField;
              if (DclkDuty != null)
              {
                  NovaNumFiledControlOperation.SetControlMaxValue(DclkDuty, (decimal)
                                          (int)((receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1d) * 100d / receiverCard.ConstData.CapabilityParam.DclkUnitCycle));

                  NovaNumFiledControlOperation.SetControlMinValue(DclkDuty, (decimal)
                     (int)((100d) / receiverCard.ConstData.CapabilityParam.DclkUnitCycle));
              }
              uint dclkHighRatio = receiverCard.ConstData.CapabilityParam.DclkHighRatio;
              // A valid duty lies between 100/U and (U-1)*100/U. With U = 8 that is 12.5 to 87.5,
              // so 13 through 87 pass and 12 is flagged.
              if (dclkHighRatio >= 100d / receiverCard.ConstData.CapabilityParam.DclkUnitCycle && dclkHighRatio <= (receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1d) * 100d / receiverCard.ConstData.CapabilityParam.DclkUnitCycle)
              {
                  var dclkDuty = ExpandHelper.FindFrequencyControl("DclkDuty", FreqyencyGroupEnum.Local) as NovaNumberField;
                  if (dclkDuty != null)
                  {
                      dclkDuty.IsError = false;
                  }
              }
              else
              {
                  var dclkDuty = ExpandHelper.FindFrequencyControl("DclkDuty", FreqyencyGroupEnum.Local) as NovaNumberField;
                  if (dclkDuty != null)
                  {
                      dclkDuty.IsError = true;
                  }
              }
            }
        }

        /// <summary>
        /// The option lists are built only when isFirst is true, and the methods in
        /// UpdateReceiverCardToUIParam iterate and index them. The first call therefore needs
        /// isFirst true. Values loaded through setters can be written back to the card and chip,
        /// and UpdateCapability then recomputes the derived figures.
        /// </summary>
        public override void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            Chip = (Chip_SM16330)chipTemp;
            FrequencyModel = frequencyModel;
            if (receiverCard == null)
                receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
            if (isFirst)
            {
                InitDclkClockItemSourse();
                InitDclkPhaseItemSourse();
                InitFreqDivFactorPItemSourse();
                InitLowGrayHighRefItemSourse();
                InitRefreshNumItemSourse();
            }
            UpdateReceiverCardToUIParam();
            UpdateCapability();
        }

        /// <summary>
        /// Runs the same load as Init, but takes the chip from
        /// ChipCommon.ConstValue.NowSelectChipCommon and reuses the existing option lists.
        /// </summary>
        public void Update(ReceiverCard receiver, AddFrequencyModel model)
        {
            Chip = (Chip_SM16330)(object)ChipCommon.ConstValue.NowSelectChipCommon;
            FrequencyModel = model;
            if (receiverCard == null)
                receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
            UpdateReceiverCardToUIParam();
            UpdateCapability();
        }
        /// <summary>
        /// Order matters. The clock comes first because the phase list and duty limits depend on
        /// its divisor. Low-gray options are rebuilt before the multiplier is matched to them.
        /// UpdateRefreshNum follows and rebuilds that list again through its setter if the count
        /// changed. Each changed value is saved and triggers UpdateCapability.
        /// </summary>
        public override void UpdateReceiverCardToUIParam()
        {
            base.UpdateReceiverCardToUIParam();
            UpdateDclkClock();
            UpdateDclkPhase();
            UpdateDclkDuty();
            InitLowGrayHighRefItemSourse();
            UpdateLowGrayHighRefLab();
            UpdateRefreshNum();
            UpdateFreqDivFactorP();
            UpdateGclkClock();
            UpdateLowGrayHighRefEn();
            GrayDepth = (int)receiverCard.ConstData.CapabilityParam.GrayDepth;

            // Photo optimisation and lines per GCLK are read from the red channel of the chip's
            // registers 19 and 9, not from the card's groups.
            if (Chip != null && Chip.Register[Chip.SelectIndex].Registers != null &&
                   Chip.Register[Chip.SelectIndex].Registers.Count > 1)
            {
                PhotoOptimize = (int)UIntOperation.GetBitsValue(Chip.Register[Chip.SelectIndex].Registers[19].R, 5, 5);
                GclkNumLines = (byte)UIntOperation.GetBitsValue(Chip.Register[Chip.SelectIndex].Registers[9].R, 7, 0);
            }

        }

        /// <summary>
        /// Rewrites every setting from the current properties; SaveDclkClock also writes the phase.
        /// SaveLowGrayHighRef and SaveRefreshNum compute RefLowGrayHighRef from the same inputs, so
        /// the order between them does not change the result.
        /// </summary>
        public override void SaveUIParamToReceiverCard()
        {
            base.SaveUIParamToReceiverCard();
            SaveDclkClock();
            SaveDclkDuty();
            SaveLowGrayHighRef();
            SaveRefreshNum();
            SavePLLN();
            SaveLowGrayHighRefEnable();
            SaveLowGrayOptime();
            SaveLineGclkTime();
            SaveGrayDepth();
        }

        /// <summary>
        /// Finds this object's position in the selected chip's CardParam and returns the
        /// FrequencyDefaults entry at that same position. Returns null when this object is not in
        /// CardParam.
        /// </summary>
        public AddFrequencyModel GetFrequencyModel()
        {
            Chip_SM16330 chip = (Chip_SM16330)(object)ChipCommon.ConstValue.NowSelectChipCommon;
            var _item = chip.CardParam;
            int index = _item.IndexOf(this);
            if (index < 0)
            {
                return null;
            }
            var tempFreq = chip.FrequencyDefaults[index];
            return tempFreq;
        }

        /// <summary>
        /// Writes ModuleScanType minus one into bits 5..0 of the blue channel of register 2 via
        /// WriteRegisterHelper; scan type 16 stores 15. Nothing is written when the list is null or
        /// empty.
        /// </summary>
        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            if (registers == null || registers.Count < 1) return;
            int tempValue = (byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleScanType - 1;

            WriteRegisterHelper.SaveRegister(_receiverCard, registers, RGBType.Blue, 2, 5, 0, (uint)tempValue);
        }

        /// <summary>
        /// Frame frequency is 60 unless FrequencyModel supplies FixedValue, and a positive vsfreq
        /// overrides both. The calculator and the base class still receive 60 whenever no chip is
        /// set.
        /// </summary>
        public override void UpdateCapability(float vsfreq = -1)
        {
            var freqValue = 60f;

            if (FrequencyModel != null)
            {
                freqValue = FrequencyModel.FixedValue;
            }
            if (receiverCard == null)
                return;
            if (vsfreq > 0)
            {
                freqValue = vsfreq;
            }
            Chip_SM16330_Caculator caculator = new Chip_SM16330_Caculator();

            var tempValue = (Chip == null ? 60f : freqValue);

            caculator.UpdateCapability<ModuleChipType>(receiverCard, tempValue, false);

            // StartRefresh is frequency times (1 plus bits 2..0 of group 19) times the low-gray
            // multiplier. At 60 Hz, with bits 1 and multiplier 2, that gives 240.
            StartRefresh = (int)((float)(freqValue * (1 + UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[19].Red, 2, 0)) * (
            LowGrayHighRefLab
            )));

            // With photo optimisation off (group 19 bit 5 clear), RefreshRate is RefreshNum times
            // frequency, for example 64 * 60 = 3840. Otherwise it uses RefNumPerVs.
            if (UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[19].Red, 5, 5) == 0)
            {
                RefreshRate = (int)(RefreshNum * freqValue);
            }
            else
            {
                RefreshRate = (int)(_receiverCard.ConstData.CapabilityParam.RefNumPerVs * freqValue);
            }

            BrightEfficiency = (decimal)(receiverCard.ConstData.CapabilityParam.BrightEfficiency * 100f);
            GrayDepth = (int)receiverCard.ConstData.CapabilityParam.GrayDepth;

            

            int blankOptPreSet = (int)_receiverCard.ConstData.CapabilityParam.BlankOptPreSet;
            int refNumPerVs = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            int scanType = (int)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            int gCountPerScan = (int)_receiverCard.ConstData.CapabilityParam.GclkCountPerScan;

            // Blank time converted to DCLK cycles, rounded up.
            int blanking = (int)Math.Ceiling(_receiverCard.ConstData.DecodeParamCBB.BlankTime / (double)(_receiverCard.ConstData.CapabilityParam.DclkUnitCycle));

            // Frame time 1000/f, minus the preset blank and 0.1, is split over refreshes per frame
            // and scan lines, times 1000, then over GCLK count plus blanking; the reciprocal is
            // the result. With f = 60, preset 0, 32 refreshes, 16 scans, 128 GCLKs and blanking 2:
            // 16.567/32/16*1000 = 32.36, divided by 130 = 0.2489, reciprocal 4.0.
            RecommendedDclkFrequency = (decimal)(1 / ((1000 / freqValue - blankOptPreSet * 0.001f - 0.1f) / refNumPerVs / scanType * 1000 / (gCountPerScan + blanking)));

            // CheckData runs only after the figures it tests have been refreshed.
            CheckData();
            base.UpdateCapability(tempValue);
        }

        /// <summary>
        /// Re-applies the error marks and control limits without recalculating anything.
        /// </summary>
        public override void SetControlStatus()
        {
            CheckData();
        }
    }
}
