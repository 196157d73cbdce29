/*
 * Presents the frequency and clock settings of one driver-chip configuration as bindable
 * properties, and keeps them matched with the receiver card's CapabilityParam and with two copies
 * of the chip register groups: the _registers list and the card's ChipRegisterGroups. Each setter
 * stores its value and writes it to those targets through a Save method. Most setters then call
 * UpdateCapability, which runs the frequency calculator and refreshes the derived refresh rate,
 * brightness efficiency, Gclk clock and control error flags. Init and Update load in the other
 * direction, reading card and register values back into the properties through
 * UpdateReceiverCardToUIParam. The item lists must be built before that read-back, since the
 * Update methods select entries from them.
 */
using ChipCommon.Attributes;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Controls;
using Nova.DMLayer.Object.ScanBoard;
using Nova.SampleFrameWork.UI.Wpf.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CommonConstValue = Nova.DMLayer.Object.CommonConstValue;
namespace Chip_ICND1069L_Pro.SupportFrequency
{
    using Nova.PDLayer.Plugins.ChipCommon;
    using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
    using Nova.PDLayer.Plugins.ChipCommon.Helper;

    using ChipCommon.Enums;
    using Nova.DMLayer.Common;
    /// <summary>
    /// Links this capability class to the extension control named by the type string.
    /// </summary>
    [ChipChildAttribute("Chip_ICND1069L_Pro.ExtendProperties.UC_ICND1069L_Extend")]
    public class Chip_ICND1069L_Capability : Chip_CapabilityBase
    {
        /// <summary>
        /// One row of the Gclk multiplier table: the ratio R and the P, M and N values written for
        /// it. In every row R equals P divided by M.
        /// </summary>
        private class PMNRStruct
        {
            public float R;
            public byte P;
            public byte M;
            public byte N;
        }
        /// <summary>
        /// Local register copy handed in by Init. Save methods write the same bit fields here and
        /// into the receiver card's ChipRegisterGroups so the two copies agree.
        /// </summary>
        private List<Register> _registers = null;
        private Chip_ICND1069L Chip = null;
        private readonly bool _isInitial = false;
        /// <summary>
        /// Starts from the shared receiver card instance. ClearReferences sets it to null, and Init
        /// or Update fetch it again.
        /// </summary>
        private ReceiverCard receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
        /// <summary>
        /// Covers exactly the sixteen ratios InitPMNList offers (0.5 to 6 in halves, then 7 to 10),
        /// so SavePMN finds a row for every list item. N is 1 in each row.
        /// </summary>
        private readonly PMNRStruct[] PMNRStructData = new[]
        {
            new PMNRStruct(){R = 0.5f,P=1,M=2,N=1},
            new PMNRStruct(){R = 1,P=1,M=1,N=1},
            new PMNRStruct(){R = 1.5f,P=3,M=2,N=1},
            new PMNRStruct(){R = 2,P=2,M=1,N=1},
            new PMNRStruct(){R = 2.5f,P=5,M=2,N=1},
            new PMNRStruct(){R = 3,P=3,M=1,N=1},
            new PMNRStruct(){R = 3.5f,P=7,M=2,N=1},
            new PMNRStruct(){R = 4,P=4,M=1,N=1},
            new PMNRStruct(){R = 4.5f,P=9,M=2,N=1},
            new PMNRStruct(){R = 5,P=5,M=1,N=1},
            new PMNRStruct(){R = 5.5f,P=11,M=2,N=1},
            new PMNRStruct(){R = 6,P=6,M=1,N=1},
            new PMNRStruct(){R = 7,P=7,M=1,N=1},
            new PMNRStruct(){R = 8,P=8,M=1,N=1},
            new PMNRStruct(){R = 9,P=9,M=1,N=1},
            new PMNRStruct(){R = 10,P=10,M=1,N=1}
        };
        /// <summary>
        /// Its FixedValue is the V-sync frequency UpdateCapability uses by default, and the value
        /// RegisterUpdateCapability compares vsfreq against.
        /// </summary>
        public AddFrequencyModel FrequencyModel { get; set; }

        /// <summary>
        /// Drops the card, chip and model. Most methods then return early on the null card until
        /// Init or Update fetch it again.
        /// </summary>
        public void ClearReferences()
        {
            receiverCard = null;
            Chip = null;
            FrequencyModel = null;
        }

        #region 辅助列
        public int Line1Col4Empty { get; set; }
        public int Line2Col4Empty { get; set; }
        public int Line3Col4Empty { get; set; }
        #endregion

        #region Dclk时钟
        /// <summary>
        /// Phase used before any card value has been loaded.
        /// </summary>
        private int _dclkPhase = 2;
        private ObservableCollection<KeyAndValue> _dclkClock_ItemSourse;
        public ObservableCollection<KeyAndValue> DclkClock_ItemSourse
        {
            get { return _dclkClock_ItemSourse; }
            set
            {
                _dclkClock_ItemSourse = value;
                this.RaisePropertyChanged("DclkClock_ItemSourse");
            }
        }

        private KeyAndValue _dclkClock;
        /// <summary>
        /// Selected Dclk entry. Its Key is the Dclk unit cycle count, not the frequency.
        /// </summary>
        public KeyAndValue DclkClock
        {
            get { return _dclkClock; }
            set
            {
                // Ignores null, and ignores calls made before the item list exists.
                if (value == null || DclkClock_ItemSourse == null) return;
                // Stores the list's own item with the same key, so the combo box always holds an
                // instance from its source. A key that is not in the list leaves null.
                _dclkClock = DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("DclkClock");
                SaveDclkClock();
                // Gclk is the Dclk frequency times the PMN ratio, so it has to be recalculated
                // whenever the unit cycle changes.
                UpdateGclkClock();  //跟随Dclk时钟变化
                var numberFiled = ExpandHelper.FindFrequencyControl("DclkDuty", FreqyencyGroupEnum.Setting) as NovaNumberField;
                if (numberFiled != null)
                {
                    // The duty limits keep at least one unit cycle high and one low. With a unit
                    // cycle of 4, the allowed range is 25 to 75 percent.
                    NovaNumFiledControlOperation.SetControlMaxValue(numberFiled, (decimal)((receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1) * 100.0 / receiverCard.ConstData.CapabilityParam.DclkUnitCycle));
                    NovaNumFiledControlOperation.SetControlMinValue(numberFiled, (decimal)(100.0 / receiverCard.ConstData.CapabilityParam.DclkUnitCycle));
                }
                UpdateCapability();
            }
        }
        /// <summary>
        /// Builds the Dclk choices from 125 MHz divided by unit cycles 64 down to 4. Each entry is
        /// keyed by its cycle count, and the list runs from slowest to fastest.
        /// </summary>
        private void InitDclkClockItemSourse()
        {
            if (DclkClock_ItemSourse != null)
            {
                DclkClock_ItemSourse.Clear();
            }
            byte MinUnitCycle = 4, MaxUnitCycle = 64;
            float value;
            string valueStr;
            var result = new List<KeyAndValue>();
            var existsValue = new List<string>();
            for (int i = MaxUnitCycle; i >= MinUnitCycle; i--)
            {
                value = 125.0f / i;
                valueStr = value.ToString("f1");
                // Neighbouring cycle counts can round to the same one-decimal text, and only the
                // first one met (the largest cycle count) is kept. For example, 125/64, 125/63 and
                // 125/62 all show "2.0", so only key 64 is listed.
                if (!existsValue.Contains(valueStr))
                {
                    result.Add(new KeyAndValue() { Key = i, Value = valueStr, DispalyName = valueStr + " MHz" });
                    existsValue.Add(valueStr);
                }
            }
            // A new collection is assigned rather than refilled, so the binding receives a change
            // notification.
            DclkClock_ItemSourse = new ObservableCollection<KeyAndValue>(result);
        }
        /// <summary>
        /// Selects the list entry matching the card's stored unit cycle. Assigning through the
        /// setter also saves it, rebuilds the phase list and recalculates.
        /// </summary>
        private void UpdateDclkClock()
        {
            if (receiverCard == null)
                return;
            foreach (var clock in DclkClock_ItemSourse)
            {
                if (clock.Key == receiverCard.ConstData.CapabilityParam.DclkUnitCycle)
                {
                    DclkClock = clock;
                    break;
                }
            }
            // Falls back to the first entry, the largest unit cycle, only if no entry has been
            // selected now or earlier.
            if (DclkClock == null)
            {
                DclkClock = DclkClock_ItemSourse[0];
            }
            RaisePropertyChanged("DclkClock");
        }
        /// <summary>
        /// Writes the unit cycle to the card, then keeps the phase inside the new range of 0 to
        /// cycle minus 1.
        /// </summary>
        private void SaveDclkClock()
        {
            if (receiverCard == null || DclkClock == null)
                return;
            receiverCard.ConstData.CapabilityParam.DclkUnitCycle = (uint)DclkClock.Key;
            //当Dclk时钟改变时，DclkPhase的范围可能改变，需要同步更新DclkPhase
            int phase = DclkPhase;
            // The phase was read before this rebuild, because the new range decides whether it
            // still fits.
            InitDclkPhaseItemSourse();
            // Example of the correction: with a new cycle of 8 and a phase of 10, a stored card
            // phase of 3 is used, while a stored phase of 12 falls to the last item, 7.
            if (phase >= _receiverCard.ConstData.CapabilityParam.DclkUnitCycle)        //如果设置的DclkPhase位置大于了Dclk时钟单元数时，进行校正
            {
                if (_receiverCard.ConstData.CapabilityParam.DclkPhase < _receiverCard.ConstData.CapabilityParam.DclkUnitCycle)
                {
                    DclkPhase = (int)_receiverCard.ConstData.CapabilityParam.DclkPhase;
                }
                else
                {
                    DclkPhase = DclkPhase_ItemSourse[DclkPhase_ItemSourse.Count - 1];
                }
            }
            else
            {
                // The phase still fits. The setter returns at once for an unchanged value, so
                // nothing new is written.
                DclkPhase = phase;
            }
        }
        #endregion

        #region Dclk的Phase
        /// <summary>
        /// Every change is written to the card's DclkPhase, and assigning an equal value does
        /// nothing.
        /// </summary>
        public int DclkPhase
        {
            get { return _dclkPhase; }
            set
            {
                if (_dclkPhase == value)
                    return;
                _dclkPhase = value;
                RaisePropertyChanged("DclkPhase");
                SaveDclkPhase();
            }
        }

        private ObservableCollection<int> _dclkPhase_ItemSourse;
        public ObservableCollection<int> DclkPhase_ItemSourse
        {
            get { return _dclkPhase_ItemSourse; }
            set
            {
                _dclkPhase_ItemSourse = value;
                this.RaisePropertyChanged("DclkPhase_ItemSourse");
            }
        }
        /// <summary>
        /// Lists every phase from 0 to the unit cycle minus 1. A unit cycle of 0 gives an empty
        /// list.
        /// </summary>
        private void InitDclkPhaseItemSourse()
        {
            if (receiverCard == null)
                return;
            var result = new List<int>();
            for (int i = 0; i < receiverCard.ConstData.CapabilityParam.DclkUnitCycle; i++)
            {
                result.Add(i);
            }
            DclkPhase_ItemSourse = new ObservableCollection<int>(result);
        }
        #endregion

        #region PMN
        /// <summary>
        /// Builds the multiplier choices: keys 1 to 12 hold 0.5 to 6.0 in steps of 0.5, and keys 13
        /// to 16 hold 7 to 10. The list stays empty while no Dclk clock is selected, which is why
        /// UpdatePMN rebuilds it after UpdateDclkClock has run.
        /// </summary>
        private void InitPMNList()
        {
            var result = new List<KeyAndValue>();
            if (DclkClock != null)
            {
                float value;
                for (int i = 0; i < 12; i++)
                {
                    value = 0.5f * (i + 1);
                    result.Add(new KeyAndValue() { Key = i + 1, Value = value, DispalyName = value.ToString() });
                }

                for (int i = 0; i < 4; i++)
                {
                    value = 7 + i;
                    result.Add(new KeyAndValue() { Key = i + 13, Value = value, DispalyName = value.ToString() });
                }
            }
            PMN_ItemSourse = new ObservableCollection<KeyAndValue>(result);
        }
        /// <summary>
        /// Selects the phase equal to the card's stored value, or otherwise the highest phase in
        /// the list.
        /// </summary>
        private void UpdateDclkPhase()
        {
            if (receiverCard == null)
                return;
            bool isFoundValue = false;
            for (int i = 0; i < _dclkPhase_ItemSourse.Count; i++)
            {
                if (_dclkPhase_ItemSourse[i] == receiverCard.ConstData.CapabilityParam.DclkPhase)
                {
                    // Assigning through the setter also writes the phase back to the card.
                    DclkPhase = _dclkPhase_ItemSourse[i];
                    isFoundValue = true;
                    break;
                }
            }
            if (!isFoundValue)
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
        #endregion

        #region Dclk的占空比
        private int _dclkDuty = 50;
        public int DclkDuty
        {
            get { return _dclkDuty; }
            set
            {
                if (_dclkDuty == value)
                    return;
                _dclkDuty = value;
                RaisePropertyChanged("DclkDuty");
                SaveDclkDuty();
            }
        }
        private void UpdateDclkDuty()
        {
            if (receiverCard == null)
                return;
            // Loads the duty percentage from DclkHighRatio. The setter then derives DclkHigh from
            // it through SaveDclkDuty.
            DclkDuty = (int)receiverCard.ConstData.CapabilityParam.DclkHighRatio;
        }
        /// <summary>
        /// Stores the duty percentage and the number of unit cycles that are high.
        /// </summary>
        private void SaveDclkDuty()
        {
            if (receiverCard == null)
                return;
            receiverCard.ConstData.CapabilityParam.DclkHighRatio = (uint)DclkDuty;
            // Integer math truncates: duty 50 with a unit cycle of 10 gives 5 high cycles. Duty
            // 100 gives 10, which the next line clamps to 9 so at least one cycle stays low.
            var dclkHigh = Convert.ToByte(_dclkDuty * receiverCard.ConstData.CapabilityParam.DclkUnitCycle / 100);
            dclkHigh = (byte)Math.Min(dclkHigh, receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1);
            receiverCard.ConstData.CapabilityParam.DclkHigh = dclkHigh;
        }
        #endregion

        #region Gclk时钟
        private decimal _gclkClock = 0;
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
        /// Recomputes Gclk as the Dclk frequency times the selected PMN ratio, sets bit 0 of
        /// register group 2 according to its range, and stores the resulting Gclk unit cycle.
        /// </summary>
        private void UpdateGclkClock()
        {
            if (receiverCard == null || PMN == null)
                return;
            float baseClockValue = 125.0f / receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            // Example: a unit cycle of 5 gives a 25 MHz Dclk, and with PMN 2 the Gclk shown is
            // 50.0.
            GclkClock = decimal.Parse((baseClockValue * (float.Parse(PMN.Value.ToString()) * 1)).ToString("f1"));
            // Bit 0 is cleared strictly between 10 and 50 MHz and set strictly between 50 and 80
            // MHz. At exactly 50, or anywhere outside 10 to 80, the bit keeps its previous value.
            if (GclkClock > 10 && GclkClock < 50)
            {
                if (_registers != null && _registers.Count > 2)
                {
                    _registers[2].R = UIntOperation.SetBitsValue(_registers[2].R, 0, 0, 0);
                    _registers[2].G = UIntOperation.SetBitsValue(_registers[2].G, 0, 0, 0);
                    _registers[2].B = UIntOperation.SetBitsValue(_registers[2].B, 0, 0, 0);
                }

                _receiverCard.ConstData.ChipRegisterGroups[2].Red = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Red, 0, 0, 0);
                _receiverCard.ConstData.ChipRegisterGroups[2].Green = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Green, 0, 0, 0);
                _receiverCard.ConstData.ChipRegisterGroups[2].Blue = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Blue, 0, 0, 0);
            }

            if (GclkClock > 50 && GclkClock < 80)
            {
                if (_registers != null && _registers.Count > 2)
                {
                    _registers[2].R = UIntOperation.SetBitsValue(_registers[2].R, 0, 0, 1);
                    _registers[2].G = UIntOperation.SetBitsValue(_registers[2].G, 0, 0, 1);
                    _registers[2].B = UIntOperation.SetBitsValue(_registers[2].B, 0, 0, 1);
                }

                _receiverCard.ConstData.ChipRegisterGroups[2].Red = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Red, 0, 0, 1);
                _receiverCard.ConstData.ChipRegisterGroups[2].Green = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Green, 0, 0, 1);
                _receiverCard.ConstData.ChipRegisterGroups[2].Blue = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Blue, 0, 0, 1);
            }
            // Truncated to a whole cycle count, so 125 / 50 MHz = 2.5 gives 2.
            receiverCard.ConstData.CapabilityParam.GclkUnitCycle = (byte)(125.0f / (baseClockValue * float.Parse(PMN.Value.ToString())));
        }
        #endregion

        #region 刷新率
        private int _refreshRate = 720;
        public int RefreshRate
        {
            get { return _refreshRate; }
            set
            {
                _refreshRate = value;
                RaisePropertyChanged("RefreshRate");
            }
        }
        #endregion

        #region 亮度效率
        private decimal _brightEfficiency;
        public decimal BrightEfficiency
        {
            get { return _brightEfficiency; }
            set
            {
                // Rounds to two decimals through formatting, so 87.456 becomes 87.46.
                _brightEfficiency = (decimal)float.Parse(value.ToString("f2"));
                RaisePropertyChanged("BrightEfficiency");
            }
        }
        #endregion

        #region 显示灰度
        private int _grayDepth = 14;
        public int GrayDepth
        {
            get { return _grayDepth; }
            set
            {
                if (_grayDepth == value)
                    return;
                _grayDepth = value;
                // Saves before notifying, so listeners already see the card's GrayDepth updated.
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
        #endregion

        #region PMN
        private ObservableCollection<KeyAndValue> pMN_ItemSourse;
        public ObservableCollection<KeyAndValue> PMN_ItemSourse
        {
            get { return pMN_ItemSourse; }
            set
            {
                pMN_ItemSourse = value;
                this.RaisePropertyChanged("PMN_ItemSourse");
            }
        }
        private KeyAndValue pMN;
        /// <summary>
        /// Selected Gclk multiplier. Value holds the ratio as an object, which the code reads back
        /// with float.Parse on its text.
        /// </summary>
        public KeyAndValue PMN
        {
            get { return pMN; }
            set
            {
                if (value == null || PMN_ItemSourse == null) return;
                // Same lookup as DclkClock: the stored item is the list's own entry with the
                // matching key.
                pMN = PMN_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("PMN");
                SavePMN();
                UpdateCapability();
            }
        }

        /// <summary>
        /// Converts the selected ratio to P, M and N, and writes them to the card and into register
        /// group 2.
        /// </summary>
        private void SavePMN()
        {
            // Nothing is written while the card data, the selection or the local registers are
            // missing.
            if (_receiverCard.ConstData == null || _isInitial || PMN == null || _registers == null)
                return;
            byte clockP = 7;
            byte clockM = 1;
            byte clockN = 4;
            foreach (var item in PMNRStructData)
            {
                // Compares in thousandths rather than as exact floats. For PMN 2.5 this picks P 5
                // and M 2. With no match, P 7, M 1 and N 4 are used.
                if ((int)(item.R * 1000) == (int)(float.Parse(PMN.Value.ToString()) * 1000))
                {
                    clockP = item.P;
                    clockM = item.M;
                    clockN = item.N;
                }
            }
            _receiverCard.ConstData.CapabilityParam.GclkFreqP = clockP;
            _receiverCard.ConstData.CapabilityParam.GclkFreqM = clockM;
            _receiverCard.ConstData.CapabilityParam.GclkFreqN = clockN;
            // The local copy is written only when it has more than four registers, while the
            // card's groups below are written in every case.
            if (_registers != null && _registers.Count > 4)
            {
                // P goes into the 7..3 field and M into the 2..1 field of each colour channel. N
                // is kept only in CapabilityParam.
                _registers[2].R = UIntOperation.SetBitsValue(_registers[2].R, 7, 3, clockP);
                _registers[2].G = UIntOperation.SetBitsValue(_registers[2].G, 7, 3, clockP);
                _registers[2].B = UIntOperation.SetBitsValue(_registers[2].B, 7, 3, clockP);

                _registers[2].R = UIntOperation.SetBitsValue(_registers[2].R, 2, 1, clockM);
                _registers[2].G = UIntOperation.SetBitsValue(_registers[2].G, 2, 1, clockM);
                _registers[2].B = UIntOperation.SetBitsValue(_registers[2].B, 2, 1, clockM);
            }
            _receiverCard.ConstData.ChipRegisterGroups[2].Red = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Red, 7, 3, clockP);
            _receiverCard.ConstData.ChipRegisterGroups[2].Green = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Green, 7, 3, clockP);
            _receiverCard.ConstData.ChipRegisterGroups[2].Blue = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Blue, 7, 3, clockP);

            _receiverCard.ConstData.ChipRegisterGroups[2].Red = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Red, 2, 1, clockM);
            _receiverCard.ConstData.ChipRegisterGroups[2].Green = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Green, 2, 1, clockM);
            _receiverCard.ConstData.ChipRegisterGroups[2].Blue = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Blue, 2, 1, clockM);
        }

        /// <summary>
        /// Rebuilds the PMN list and selects the entry whose value equals P divided by M, as read
        /// from local register group 2.
        /// </summary>
        private void UpdatePMN()
        {
            if (_receiverCard == null)
                return;
            InitPMNList();
            if (PMN == null)
            {
                PMN = new KeyAndValue();
            }
            byte clockP = (byte)UIntOperation.GetBitsValue(_registers[2].R, 7, 3);
            // A zero field is read as 1, so the division never divides by zero. For example, P 7
            // with M 2 gives 3.5, which is key 7.
            clockP = clockP == 0 ? (byte)1 : clockP;
            byte clockM = (byte)UIntOperation.GetBitsValue(_registers[2].R, 2, 1);
            clockM = clockM == 0 ? (byte)1 : clockM;
            double value = (float)clockP / clockM;
            // List values are unique, so at most one entry matches.
            foreach (var pmn in PMN_ItemSourse)
            {
                if ((int)(float.Parse(pmn.Value.ToString()) * 1000) == (int)(value * 1000))
                {
                    PMN = pmn;
                }
            }
            // Falls back to the first entry, 0.5, only when no entry has been selected at all.
            if (PMN == null)
            {
                PMN = PMN_ItemSourse[0];
            }
        }
        #endregion

        #region 亮度优化
        /// <summary>
        /// Kept in bit 0 of register group 18. SetRefTo0x03 reads that same bit on the card to
        /// decide whether to halve the per-frame refresh count.
        /// </summary>
        private int photoOptimize;
        public int PhotoOptimize
        {
            get { return photoOptimize; }
            set
            {
                if (photoOptimize == value)
                    return;
                photoOptimize = value;
                SaveLowGrayOptime();
                UpdateCapability();
                RaisePropertyChanged("PhotoOptimize");
            }
        }

        private void SaveLowGrayOptime()
        {
            SaveValueToreceiverCardAndRegisters(18, 0, 0, (byte)PhotoOptimize);
        }
        #endregion

        #region Gamma
        /// <summary>
        /// Kept in bit 7 of register group 0.
        /// </summary>
        private bool _lowGrayHighRefEnable;
        public bool LowGrayHighRefEnable
        {
            get { return _lowGrayHighRefEnable; }
            set
            {
                if (_lowGrayHighRefEnable == value)
                    return;
                _lowGrayHighRefEnable = value;
                SaveLowGrayHighRefEnable();
                RaisePropertyChanged("LowGrayHighRefEnable");
                UpdateCapability();
            }
        }
        private void SaveLowGrayHighRefEnable()
        {
            SaveValueToreceiverCardAndRegisters(0, 7, 7, (byte)(LowGrayHighRefEnable ? 1 : 0));
        }
        private void UpdateLowGrayHighRefEn()
        {
            if (_registers == null || _registers.Count <= 0)
                return;
            LowGrayHighRefEnable = UIntOperation.GetBitsValue(_registers[0].R, 7, 7) == 1;
        }
        #endregion

        #region Frame渐变周期
        private ObservableCollection<int> _refreshNum_ItemSourse;

        /// <summary>
        /// Offers frame fade periods of 2, 4, 8, 16 and 32.
        /// </summary>
        private void InitRefreshNumItemSourse()
        {
            if (RefreshNum_ItemSourse != null)
            {
                RefreshNum_ItemSourse.Clear();
            }
            var result = new List<int>();
            result.Add(2);
            result.Add(4);
            result.Add(8);
            result.Add(16);
            result.Add(32);
            RefreshNum_ItemSourse = new ObservableCollection<int>(result);
        }
        public ObservableCollection<int> RefreshNum_ItemSourse
        {
            get { return _refreshNum_ItemSourse; }
            set
            {
                _refreshNum_ItemSourse = value;
                this.RaisePropertyChanged("RefreshNum_ItemSourse");
            }
        }
        private int _refreshNum = 0;
        public int RefreshNum
        {
            get { return _refreshNum; }
            set
            {
                if (_refreshNum == value)
                    return;
                _refreshNum = value;
                RaisePropertyChanged("RefreshNum");
                SaveRefreshNum();
                UpdateCapability();
            }
        }
        /// <summary>
        /// Encodes the period as a one-hot byte for register group 5, and also stores the raw count
        /// in Advance register 1.
        /// </summary>
        private void SaveRefreshNum()
        {
            byte refNum;
            switch (RefreshNum)
            {
                case 2:
                    refNum = 0x80;
                    break;
                case 4:
                    refNum = 0x40;
                    break;
                case 8:
                    refNum = 0x20;
                    break;
                case 16:
                    refNum = 0x10;
                    break;
                case 32:
                    refNum = 0x08;
                    break;
                // Any other value, including the initial 0, is encoded the same way as 8.
                default:
                    refNum = 0x20;
                    break;
            }
            // In manual mode, group 5 holds the row Gclk count from SaveRowGclkNum instead, so the
            // code is not written there.
            if (!ManualSetting)
            {
                SaveValueToreceiverCardAndRegisters(5, 7, 0, refNum);
            }
            // The raw count (for example 16) goes to bits 5..0 of Advance register 1, in both the
            // local list and the card, whatever the mode.
            WriteRegisterHelper.WriteRegister(_registers, RGBType.Advance, 1, 5, 0, (uint)RefreshNum);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.Advance, 1, 5, 0, (uint)RefreshNum);
        }
        /// <summary>
        /// Reads the raw count back from the V value of register 1 and selects it if it is one of
        /// the listed periods.
        /// </summary>
        private void UpdateRefreshNum()
        {
            if (receiverCard == null || _registers == null || _registers.Count <= 0)
                return;
            int rNum = (int)UIntOperation.GetBitsValue(_registers[1].V, 5, 0);
            foreach (int itemValue in RefreshNum_ItemSourse)
            {
                if (itemValue == rNum)
                {
                    RefreshNum = itemValue;
                    RaisePropertyChanged("RefreshNum");
                    break;
                }
            }
            // Only when no period has ever been set does it fall back to the third entry, 8.
            if (RefreshNum == 0)
            {
                RefreshNum = RefreshNum_ItemSourse[2];
                RaisePropertyChanged("RefreshNum");
            }
        }
        #endregion

        #region 是否手动设置每行Gclk数
        private bool manualSetting;

        /// <summary>
        /// Chooses what register group 5 holds: the automatic fade-period code or a manually
        /// entered row Gclk count. In manual mode the row field is enabled and the period combo box
        /// disabled, and the reverse otherwise.
        /// </summary>
        public bool ManualSetting
        {
            get
            {
                return manualSetting;
            }
            set
            {
                if (manualSetting == value)
                    return;
                manualSetting = value;
                NovaNumberField txt = ExpandHelper.FindFrequencyControl("RowGclkNum", FreqyencyGroupEnum.Setting) as NovaNumberField;
                if (txt != null)
                    NovaNumFiledControlOperation.SetControlEnableValue(txt, value);

                NovaComboBox cmbRefNum = ExpandHelper.FindFrequencyControl("RefreshNum", FreqyencyGroupEnum.Setting) as NovaComboBox;
                if (cmbRefNum != null)
                    ComboxControlOperation.SetControlEnableValue(cmbRefNum, !value);
                SaveManualSetting();
                // Re-saving the period writes its code into group 5 when leaving manual mode, and
                // skips that write when entering it.
                SaveRefreshNum();
                UpdateCapability();
                RaisePropertyChanged("ManualSetting");
            }
        }

        /// <summary>
        /// 保存手动设置每行Gclk选项
        /// </summary>
        private void SaveManualSetting()
        {
            if (receiverCard == null || _registers == null || _registers.Count <= 0)
                return;
            // The flag is kept in bit 1 of the card's group 0 VRed and of local register 0's V
            // value. The control enabling below repeats what the setter does.
            receiverCard.ConstData.ChipRegisterGroups[0].VRed = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].VRed, 1, 1, (uint)(manualSetting ? 1 : 0));
            _registers[0].V = UIntOperation.SetBitsValue(_registers[0].V, 1, 1, (uint)(manualSetting ? 1 : 0));

            NovaNumberField txt = ExpandHelper.FindFrequencyControl("RowGclkNum", FreqyencyGroupEnum.Setting) as NovaNumberField;
            if (txt != null)
                NovaNumFiledControlOperation.SetControlEnableValue(txt, manualSetting);

            NovaComboBox cmbRefNum = ExpandHelper.FindFrequencyControl("RefreshNum", FreqyencyGroupEnum.Setting) as NovaComboBox;
            if (cmbRefNum != null)
                ComboxControlOperation.SetControlEnableValue(cmbRefNum, !manualSetting);
        }

        /// <summary>
        /// Reads the manual flag back from bit 1 of local register 0's V value.
        /// </summary>
        private void UpdateManualSetting()
        {
            if (_registers == null || _registers.Count <= 0)
                return;
            ManualSetting = UIntOperation.GetBitsValue(_registers[0].V, 1, 1) == 1;
        }
        #endregion

        #region 手动设置每行Gclk数的值
        private int rowGclkNum;
        public int RowGclkNum
        {
            get { return rowGclkNum; }
            set
            {
                if (rowGclkNum == value)
                    return;
                rowGclkNum = value;
                SaveRowGclkNum();
                UpdateCapability();
                RaisePropertyChanged("RowGclkNum");
            }
        }

        /// <summary>
        /// Writes the count to bits 7..0 of register group 5, but only in manual mode, because
        /// otherwise that field holds the period code.
        /// </summary>
        private void SaveRowGclkNum()
        {
            if (receiverCard == null)
                return;
            if (ManualSetting)
            {
                SaveValueToreceiverCardAndRegisters(5, 7, 0, (byte)RowGclkNum);
            }
        }
        /// <summary>
        /// Reads bits 7..0 of register group 5. In automatic mode these hold the period code rather
        /// than a row count.
        /// </summary>
        private void UpdateRowGclkNum()
        {
            if (_registers == null || _registers.Count <= 0)
                return;
            RowGclkNum = (int)UIntOperation.GetBitsValue(_registers[5].R, 7, 0);
        }
        #endregion

        #region 低灰高刷值
        private int _refLowGrayHighRef;
        public int RefLowGrayHighRef
        {
            get { return _refLowGrayHighRef; }
            set
            {
                if (_refLowGrayHighRef == value)
                    return;
                _refLowGrayHighRef = value;
                SaveRefLowGrayHighRef();
                UpdateCapability();
            }
        }

        /// <summary>
        /// Stored in bits 7..6 of register group 3.
        /// </summary>
        private void SaveRefLowGrayHighRef()
        {
            SaveValueToreceiverCardAndRegisters(3, 7, 6, (byte)_refLowGrayHighRef);
        }
        #endregion

        #region 保存RGB数据接口
        /// <summary>
        /// Writes one bit field into the Red, Green and Blue values of card group index, and into
        /// R, G and B of the local register at the same index, so both copies agree. index1 and
        /// index2 are passed straight to UIntOperation as the field bounds.
        /// </summary>
        private void SaveValueToreceiverCardAndRegisters(int index, byte index1, byte index2, byte value)
        {
            if (receiverCard == null || _registers == null || _registers.Count <= 0)
                return;
            receiverCard.ConstData.ChipRegisterGroups[index].Red = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[index].Red, index1, index2, value);
            receiverCard.ConstData.ChipRegisterGroups[index].Green = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[index].Green, index1, index2, value);
            receiverCard.ConstData.ChipRegisterGroups[index].Blue = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[index].Blue, index1, index2, value);

            _registers[index].R = UIntOperation.SetBitsValue(_registers[index].R, index1, index2, value);
            _registers[index].G = UIntOperation.SetBitsValue(_registers[index].G, index1, index2, value);
            _registers[index].B = UIntOperation.SetBitsValue(_registers[index].B, index1, index2, value);
        }
        #endregion

        #region 检查数据
        /// <summary>
        /// Marks Gclk outside 10 to 80 MHz and brightness efficiency outside 0 to 100 as errors,
        /// reloads RowGclkNum from register group 5, and refreshes the Dclk duty limits and error
        /// state.
        /// </summary>
        private void CheckData()
        {
            NovaTextBlock brightEfficiency = ExpandHelper.FindFrequencyControl("BrightEfficiency", FreqyencyGroupEnum.Setting) as NovaTextBlock;
            NovaTextBlock gclkClock = ExpandHelper.FindFrequencyControl("GclkClock", FreqyencyGroupEnum.Setting) as NovaTextBlock;
            if (gclkClock != null)
            {
                gclkClock.IsError = GclkClock > 80 || GclkClock < 10;
            }
            if (brightEfficiency != null)
            {
                brightEfficiency.IsError = BrightEfficiency > 100 || BrightEfficiency < 0;
                this.RaisePropertyChanged("BrightEfficiency");
            }
            this.RaisePropertyChanged("GclkClock");
            this.RaisePropertyChanged("BrightEfficiency");
            if ((ManualSetting && _registers != null) || (_registers != null && _registers.Count >= 5))
            {
                // RowGclkNum's setter calls UpdateCapability, which comes back here. The loop
                // stops because the next assignment finds the same value and returns.
                RowGclkNum = (byte)UIntOperation.GetBitsValue(_registers[5].R, 7, 0);
            }
            NovaTextBlock grayDepth = ExpandHelper.FindFrequencyControl("GrayDepth", FreqyencyGroupEnum.Setting) as NovaTextBlock;
            // When the GrayDepth control is not found, the Dclk duty limits and the duty check
            // below are skipped as well.
            if (grayDepth == null)
                return;
            grayDepth.DescWidth = new System.Windows.GridLength(100);
            grayDepth.Unit = string.Format("Bit (GammaMax:{0})", receiverCard.ConstData.CapabilityParam.MaxGamma);

            NovaNumberField txt = ExpandHelper.FindFrequencyControl("DclkDuty", FreqyencyGroupEnum.Setting) as NovaNumberField;
            if (txt != null)
            {
                NovaNumFiledControlOperation.SetControlMaxValue(txt, (decimal)((receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1) * 100.0 / receiverCard.ConstData.CapabilityParam.DclkUnitCycle));
                NovaNumFiledControlOperation.SetControlMinValue(txt, (decimal)(100.0 / receiverCard.ConstData.CapabilityParam.DclkUnitCycle));
            }
            var tempDclkDuty = receiverCard.ConstData.CapabilityParam.DclkHighRatio;
            // The stored duty is valid from 100/cycle to (cycle-1)*100/cycle percent. With a unit
            // cycle of 8, that is 12.5 to 87.5.
            if (tempDclkDuty >= 100.0 / receiverCard.ConstData.CapabilityParam.DclkUnitCycle && tempDclkDuty <= (receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1) * 100.0 / receiverCard.ConstData.CapabilityParam.DclkUnitCycle)
            {
                NovaNumberField numField = ExpandHelper.FindFrequencyControl("DclkDuty", FreqyencyGroupEnum.Setting) as NovaNumberField;
                if (numField != null)
                {
                    numField.IsError = false;
                }
            }
            else
            {
                NovaNumberField numField = ExpandHelper.FindFrequencyControl("DclkDuty", FreqyencyGroupEnum.Setting) as NovaNumberField;
                if (numField != null)
                {
                    numField.IsError = true;
                }
            }
        }
        #endregion

        #region 因为各种频率对应刷新次数与驱动IC指定地址的数值不相同，需要根据当前频率进行指定地址数据的设置
        /// <summary>
        /// Writes the per-frame refresh count minus one into bits 6..0 of register group 1. The
        /// count is halved first when bit 0 of card group 18 is set.
        /// </summary>
        public void SetRefTo0x03()
        {
            if (receiverCard == null)
                return;
            bool refLowGrayHighRefEnable = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[18].Red, 0, 0) == 1;
            uint refNumPerVs = receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            if (refLowGrayHighRefEnable)
            {
                // Example: with RefNumPerVs 16, this writes 7, while the other branch writes 15.
                SaveValueToreceiverCardAndRegisters(1, 6, 0, (byte)(refNumPerVs / 2 - 1));
            }
            else
            {
                SaveValueToreceiverCardAndRegisters(1, 6, 0, (byte)(refNumPerVs - 1));
            }
        }
        #endregion

        #region 重写虚方法
        /// <summary>
        /// Takes the registers, chip and model, builds the item lists only on the first call, then
        /// loads the card and register values into the properties and recalculates.
        /// </summary>
        public override void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            this._registers = regs;
            this.Chip = (Chip_ICND1069L)chipTemp;
            this.FrequencyModel = frequencyModel;
            if (receiverCard == null)
                receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
            if (isFirst)
            {
                // The lists must exist before the read-back, because the Update methods pick
                // entries from them. The PMN list built here stays empty until a Dclk clock is
                // selected.
                InitDclkClockItemSourse();
                InitDclkPhaseItemSourse();
                InitPMNList();
                InitRefreshNumItemSourse();
            }
            UpdateReceiverCardToUIParam();
            UpdateCapability();
        }
        /// <summary>
        /// Binds to the currently selected chip and the given model, then reloads and recalculates
        /// as Init does, without rebuilding the lists.
        /// </summary>
        public void Update(ReceiverCard receiver, AddFrequencyModel model)
        {
            this.Chip = (Chip_ICND1069L)ChipCommon.ConstValue.NowSelectChipCommon;
            this.FrequencyModel = model;
            if (receiverCard == null)
                receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
            UpdateReceiverCardToUIParam();
            UpdateCapability();
        }
        /// <summary>
        /// 将receiver以及寄存器值更新到界面的参数中
        /// </summary>
        public override void UpdateReceiverCardToUIParam()
        {
            base.UpdateReceiverCardToUIParam();
            // Order matters here. The Dclk clock sets the unit cycle and rebuilds the phase list
            // before a phase is chosen, and PMN needs a selected clock before Gclk is derived from
            // both. Many of the setters reached here also save and recalculate as they go.
            UpdateDclkClock();
            UpdateDclkPhase();
            UpdateDclkDuty();
            UpdateRefreshNum();
            UpdateManualSetting();
            UpdateRowGclkNum();
            UpdatePMN();
            UpdateGclkClock();
            UpdateLowGrayHighRefEn();
            GrayDepth = (int)receiverCard.ConstData.CapabilityParam.GrayDepth;
            if (_registers != null && _registers.Count > 1)
            {
                // PhotoOptimize comes from bit 0 of local register group 18.
                PhotoOptimize = (int)UIntOperation.GetBitsValue(_registers[18].R, 0, 0);
            }
        }

        /// <summary>
        /// 将界面上的参数值更新到receiver中
        /// </summary>
        public override void SaveUIParamToReceiverCard()
        {
            base.SaveUIParamToReceiverCard();
            // The period is saved before the manual flag and the row count, so in manual mode
            // register group 5 ends up holding the row count.
            SaveDclkClock();
            SaveDclkDuty();
            SaveDclkPhase();
            SaveRefreshNum();
            SavePMN();
            SaveLowGrayHighRefEnable();
            SaveLowGrayOptime();
            SaveManualSetting();
            SaveRowGclkNum();
            SaveGrayDepth();
        }
        /// <summary>
        /// 根据当前选中的芯片与参数配置索引返回该参数配置对应的频率模型
        /// </summary>
        /// <returns></returns>
        public override AddFrequencyModel GetFrequencyModel()
        {
            // The model is taken from the same position in the selected chip's FrequencyDefaults
            // as this object holds in its CardParam. Returns null if this object is not in
            // CardParam.
            Chip_ICND1069L curChip = (Chip_ICND1069L)ChipCommon.ConstValue.NowSelectChipCommon;
            int index = curChip.CardParam.IndexOf(this);
            if (index < 0)
                return null;
            return curChip.FrequencyDefaults[index];
        }
        /// <summary>
        /// 设置每个寄存器组的扫描方式
        /// </summary>
        /// <param name="registers"></param>
        /// <param name="index"></param>
        /// <param name="startBit"></param>
        /// <param name="endBit"></param>
        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            if (registers == null || registers.Count < 1)
                return;
            // Writes the module scan type minus one (15 for a scan type of 16) into bits 5..0 of
            // Config register 0.
            int scanCount = (byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleScanType - 1;
            WriteRegisterHelper.SaveRegister(_receiverCard, registers, RGBType.Config, 0, 5, 0, (uint)scanCount);
        }
        /// <summary>
        /// 更新单卡能力值
        /// </summary>
        public override void UpdateCapability(float vsfreq = -1f)
        {
            // The V-sync frequency defaults to 60, then takes the model's FixedValue, and a
            // positive vsfreq argument overrides both.
            float vsFreqValue = 60f;
            if (FrequencyModel != null)
            {
                vsFreqValue = FrequencyModel.FixedValue;
            }
            if (receiverCard == null)
                return;
            if (vsfreq > 0f)
            {
                vsFreqValue = vsfreq;
            }
            //频率计算
            Chip_ICND1069L_Pro.SupportFrequency2_1.Chip_ICND1069L_Caculator calculator = new Chip_ICND1069L_Pro.SupportFrequency2_1.Chip_ICND1069L_Caculator();
            // The calculator is given 60 when no chip is set, while RefreshRate below still uses
            // vsFreqValue.
            float vsFreqUIShow = Chip == null ? 60f : vsFreqValue;
            calculator.UpdateCapability<ModuleChipType>(receiverCard, vsFreqUIShow, false);
            SetRefTo0x03();    //因为从Capcaculator设置完频率后从RefNumPerVs获得指定地址数值时有可能是错误的,重新设置一次

            calculator.UpdateCapability<ModuleChipType>(receiverCard, vsFreqUIShow, false);    //Gclk需求的频率在上一次刷新率计算之后才计算出来，重新计算一次

            // Same Gclk recalculation as UpdateGclkClock, repeated after the calculator has run.
            if (PMN != null)
            {
                float baseClockValue = 125.0f / receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
                GclkClock = decimal.Parse((baseClockValue * (float.Parse(PMN.Value.ToString()) * 1)).ToString("f1"));
                if (GclkClock > 10 && GclkClock < 50)
                {
                    if (_registers != null && _registers.Count > 2)
                    {
                        _registers[2].R = UIntOperation.SetBitsValue(_registers[2].R, 0, 0, 0);
                        _registers[2].G = UIntOperation.SetBitsValue(_registers[2].G, 0, 0, 0);
                        _registers[2].B = UIntOperation.SetBitsValue(_registers[2].B, 0, 0, 0);
                    }
                    _receiverCard.ConstData.ChipRegisterGroups[2].Red = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Red, 0, 0, 0);
                    _receiverCard.ConstData.ChipRegisterGroups[2].Green = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Green, 0, 0, 0);
                    _receiverCard.ConstData.ChipRegisterGroups[2].Blue = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Blue, 0, 0, 0);
                }

                if (GclkClock > 50 && GclkClock < 80)
                {
                    if (_registers != null && _registers.Count > 2)
                    {
                        _registers[2].R = UIntOperation.SetBitsValue(_registers[2].R, 0, 0, 1);
                        _registers[2].G = UIntOperation.SetBitsValue(_registers[2].G, 0, 0, 1);
                        _registers[2].B = UIntOperation.SetBitsValue(_registers[2].B, 0, 0, 1);
                    }
                    _receiverCard.ConstData.ChipRegisterGroups[2].Red = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Red, 0, 0, 1);
                    _receiverCard.ConstData.ChipRegisterGroups[2].Green = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Green, 0, 0, 1);
                    _receiverCard.ConstData.ChipRegisterGroups[2].Blue = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Blue, 0, 0, 1);
                }
                receiverCard.ConstData.CapabilityParam.GclkUnitCycle = (byte)(125.0f / (baseClockValue * float.Parse(PMN.Value.ToString())));
            }

            // While sending, the card and register values are updated, but the displayed values
            // and checks are left as they are.
            if (CommonConstValue.Instance.IsSending)
                return;

            // Example: 12 refreshes per frame at 60 Hz gives 720.
            RefreshRate = (int)(receiverCard.ConstData.CapabilityParam.RefNumPerVs * vsFreqValue);
            //亮度效率
            BrightEfficiency = (decimal)(receiverCard.ConstData.CapabilityParam.BrightEfficiency * 100);
            GrayDepth = (int)receiverCard.ConstData.CapabilityParam.GrayDepth;
            //---------------检查数据----------------
            CheckData();
        }

        /// <summary>
        /// 设置响应控件的状态
        /// </summary>
        public override void SetControlStatus()
        {
            CheckData();
        }
        /// <summary>
        /// 更新HUB4行参数变化而需要变化的界面
        /// </summary>
        public void UpdatePartNumPerRefUIShow()
        {
            // Applies the same enabling rule as ManualSetting: in manual mode the row Gclk field
            // is on and the period combo box is off.
            NovaNumberField val = ExpandHelper.FindFrequencyControl("RowGclkNum", FreqyencyGroupEnum.Setting) as NovaNumberField;
            if (val != null)
                NovaNumFiledControlOperation.SetControlEnableValue(val, ManualSetting);

            NovaComboBox comboBoxValue = ExpandHelper.FindFrequencyControl("RefreshNum", FreqyencyGroupEnum.Setting) as NovaComboBox;
            if (comboBoxValue == null)
                return;
            ComboxControlOperation.SetControlEnableValue(comboBoxValue, !ManualSetting);
        }

        public override void RegisterUpdateCapability(float vsfreq = -1f)
        {
            // Recalculates only when the cabinet and module data exist and vsfreq equals the
            // model's FixedValue exactly.
            if (_receiverCard.ConstData.CabinetConstructionInfo != null && FrequencyModel != null && vsfreq == FrequencyModel.FixedValue && _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos != null)
            {
                // A null ChipList gives null here, which skips the update.
                IChipCommon selectedChip = _receiverCard.ChipList?[_receiverCard.SelectChipModelIndex] as IChipCommon;
                IChipCommon curChip = this.Chip;
                // The card's selected chip must have the same ModeName as this chip. Register data
                // is then synced before UpdateCapability runs with the model's own frequency.
                if (selectedChip != null && curChip != null && selectedChip.ModeName == curChip.ModeName)
                {
                    SyncRegisterData();
                    UpdateCapability();
                }
            }
        }
        #endregion
    }
}
