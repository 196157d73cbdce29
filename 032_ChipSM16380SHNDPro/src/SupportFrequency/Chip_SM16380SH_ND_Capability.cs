/*
 * Presents one LED driver chip's clock and refresh settings as bindable properties and keeps them
 * in step with the receiver card's capability parameters and its per-channel register groups. Most
 * property setters write their value into a register bit field, refresh any values that depend on
 * it (option lists, Gclk frequency, phase or duty limits), then call UpdateCapability.
 * UpdateCapability runs the chip calculator over the card and derives the refresh rate, brightness
 * efficiency, recommended Dclk frequency and control error flags. Init with isFirst builds the
 * option lists, and these must exist before UpdateReceiverCardToUIParam reads the registers back
 * into the properties. SaveUIParamToReceiverCard writes every property back to the card.
 */
using ChipCommon;
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Controls;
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

namespace Chip_SM16380SH_ND_Pro.SupportFrequency
{
    /// <summary>
    /// The fields start at chip defaults (14-bit gray depth, divider P of 5, 64 refresh lines, 32
    /// Gclk per line, 50% duty). They stay in place until UpdateReceiverCardToUIParam overwrites
    /// them from the registers.
    /// </summary>
    [ChipChild("Chip_SM16380SH_ND_Pro.ExtendProperties.UC_SM16380SH_ND_Extend")]
    public class Chip_SM16380SH_ND_Capability : Chip_CapabilityBase
    {
        /// <summary>
        /// Set by Init or Update. While it is null, register writes reach only the receiver card,
        /// and UpdateCapability hands 60 Hz to the calculator.
        /// </summary>
        private Chip_SM16380SH_ND Chip = null;

        /// <summary>
        /// Taken from the shared instance at construction. ClearReferences nulls it, and Init and
        /// Update fetch it again only when it is null. Every Save and Update method returns early
        /// while it is null.
        /// </summary>
        private ReceiverCard receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
        /// <summary>
        /// 频率模型
        /// </summary>
        public AddFrequencyModel FrequencyModel { get; set; }
        /// <summary>
        /// 寄存器
        /// </summary>
        public List<Register> Registers { get; set; }

        /// <summary>
        /// Display only. UpdateCapability sets it to RefNumPerVs times the frame rate, so 12
        /// refreshes per frame at 60 Hz gives the default of 720.
        /// </summary>
        private int _refreshRate = 720;

        private decimal _brightEfficiency;

        private int _grayDepth = 14;


        /// <summary>
        /// Options keyed by Dclk cycle length in 125 MHz units. Built once by
        /// InitDclkClockItemSourse.
        /// </summary>
        private ObservableCollection<KeyAndValue> _dclkClock_ItemSourse;

        private KeyAndValue _dclkClock;

        /// <summary>
        /// Must stay below the current DclkUnitCycle, because the phase list only holds 0 to cycle
        /// minus one.
        /// </summary>
        private int _dclkPhase = 2;

        private ObservableCollection<int> _dclkPhase_ItemSourse;

        private int _dclkDuty = 50;

        private decimal _recommendedDclkFrequency;

        private decimal _gclkClock;

        private ObservableCollection<int> _freqDivFactorP_ItemSourse;

        /// <summary>
        /// Valid range is 1 to 8. It is stored as P minus one in the three-bit field, bits 7..5 of
        /// group 5.
        /// </summary>
        private int _freqDivFactorP = 5;

        private bool _lowGrayHighRefEnable;

        private ObservableCollection<int> _refreshNum_ItemSourse;

        /// <summary>
        /// Stored as a two-bit code: 32 lines becomes 2, 64 becomes 0, and any other value becomes
        /// 3.
        /// </summary>
        private int _refreshNum = 64;

        private byte _gclkNumLines = 32;

        private ObservableCollection<int> _lowGrayHighRefLab_ItemSourse;

        /// <summary>
        /// Starts at 0, which is not an option. The first readback therefore always counts as a
        /// change and saves the ratio.
        /// </summary>
        private int _lowGrayHighRefLab;

        /// <summary>
        /// 去掉引用,防止大量对象无法释放
        /// </summary>
        public void ClearReferences()
        {
            // After this call the setters still change their fields, but they stop writing to the
            // card until Init or Update fetches the card again.
            receiverCard = null;
            Chip = null;
            FrequencyModel = null;
        }

        public Chip_SM16380SH_ND_Capability()
        {
        }

        /// <summary>
        /// 刷新率
        /// </summary>
        public int RefreshRate
        {
            get
            {
                return this._refreshRate;
            }
            set
            {
                this._refreshRate = value;
                RaisePropertyChanged("RefreshRate");
            }
        }

        /// <summary>
        /// 灰度
        /// </summary>
        public int GrayDepth
        {
            get
            {
                return _grayDepth;
            }
            set
            {
                // The guard matters because UpdateCapability assigns GrayDepth from the card after
                // every recalculation. An unchanged value then skips the write-back.
                if (_grayDepth == value)
                    return;

                _grayDepth = value;
                SaveGrayDepth();
                RaisePropertyChanged("GrayDepth");
            }
        }

        /// <summary>
        /// 保存灰度
        /// </summary>
        private void SaveGrayDepth()
        {
            if (receiverCard == null)
                return;

            // Cast to uint, so a negative value would wrap rather than be rejected.
            receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)_grayDepth;
        }

        /// <summary>
        /// 亮效
        /// </summary>
        public decimal BrightEfficiency
        {
            get
            {
                return this._brightEfficiency;
            }
            set
            {
                // Rounds to two decimals by formatting and parsing again through float. For
                // example, 87.456 becomes "87.46" and then 87.46. There is no equality guard, so
                // every assignment raises the change.
                this._brightEfficiency = (decimal)float.Parse(value.ToString("f2"));
                RaisePropertyChanged("BrightEfficiency");
            }
        }

        public int Line2Col4Empty { get; set; }

        /// <summary>
        /// Dclk频率
        /// </summary>
        public ObservableCollection<KeyAndValue> DclkClock_ItemSourse
        {
            get
            {
                return this._dclkClock_ItemSourse;
            }
            set
            {
                this._dclkClock_ItemSourse = value;
                RaisePropertyChanged("DclkClock_ItemSourse");
            }
        }

        /// <summary>
        /// Dclk频率
        /// </summary>
        public KeyAndValue DclkClock
        {
            get
            {
                return this._dclkClock;
            }
            set
            {
                // The item is looked up by Key, so the stored instance always comes from the
                // current list. A key that is not in the list leaves _dclkClock null.
                if (value == null || DclkClock_ItemSourse == null) return;
                _dclkClock = DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("DclkClock");
                // SaveDclkClock must run first: it writes DclkUnitCycle, which the Gclk update and
                // the duty limits below read.
                SaveDclkClock();
                UpdateGclkClock();

                NovaNumberField contro = ExpandHelper.FindFrequencyControl("DclkDuty", FreqyencyGroupEnum.LedSetAndRgb0) as NovaNumberField;
                if (contro != null)
                {
                    // The duty limits keep at least one cycle high and one cycle low. With a
                    // 10-cycle Dclk, the maximum is (10-1)*100/10 = 90 and the minimum is 100/10 =
                    // 10.
                    NovaNumFiledControlOperation.SetControlMaxValue(contro, (decimal)(int)((receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1d) * 100d / receiverCard.ConstData.CapabilityParam.DclkUnitCycle));
                    NovaNumFiledControlOperation.SetControlMinValue(contro, (decimal)((int)(100d / receiverCard.ConstData.CapabilityParam.DclkUnitCycle)));
                }
                // There is no equality guard, so choosing the same item again still saves,
                // rebuilds the phase list and recalculates.
                UpdateCapability();
            }
        }
        /// <summary>
        /// 初始化Dclk频率集合
        /// </summary>
        private void InitDclkClockItemSourse()
        {
            if (DclkClock_ItemSourse != null)
            {
                DclkClock_ItemSourse.Clear();
            }

            // Key:Dclk一个周期时间（单位：32ns）；值：对应频率
            byte minValue = 4;// Dclk一个周期最小时间：4(32), 125 / 4 = 31.25MHz
            byte maxValue = 64;// Dclk一个周期最大时间：64(32), 125 / 64 = 1.953125MHz
            List<KeyAndValue> keys = new List<KeyAndValue>();
            List<string> strKeySource = new List<string>();
            // Walks from 64 cycles down to 4, so the list rises in frequency. When two cycle
            // counts round to the same one-decimal label, only the first is kept. For example, 64
            // gives 1.953 shown as "2.0", and 63 gives 1.984, also "2.0", so 63 is skipped.
            for (int i = maxValue; i >= minValue; i--)
            {
                float dfFrequency = 125.0f / i;
                string strKey = dfFrequency.ToString("f1");
                if (!strKeySource.Contains(strKey))
                {
                    keys.Add(new KeyAndValue() { Key = i, Value = strKey, DispalyName = strKey + " MHz" });
                    strKeySource.Add(strKey);
                }
            }

            // The list is replaced by a new collection. The Clear above only empties the old
            // collection still held by any binding.
            DclkClock_ItemSourse = new ObservableCollection<KeyAndValue>(keys);
        }
        /// <summary>
        /// 更新Dclk频率
        /// </summary>
        private void UpdateDclkClock()
        {
            if (receiverCard == null)
                return;

            // A cycle count whose label was dropped as a duplicate in the list finds no match
            // here. If an item was already selected, it then stays selected.
            foreach (KeyAndValue kvp in DclkClock_ItemSourse)
            {
                if (kvp.Key == receiverCard.ConstData.CapabilityParam.DclkUnitCycle)
                {
                    DclkClock = kvp;
                    RaisePropertyChanged("DclkClock");
                    break;
                }
            }

            if (DclkClock == null)
            {
                // Index 0 is the 64-cycle (slowest) entry, because the list is built from the
                // longest cycle down.
                DclkClock = DclkClock_ItemSourse[0];
                RaisePropertyChanged("DclkClock");
            }
        }
        /// <summary>
        /// 保存Dckl频率
        /// </summary>
        private void SaveDclkClock()
        {
            if (receiverCard == null || DclkClock == null)
                return;

            receiverCard.ConstData.CapabilityParam.DclkUnitCycle = (uint)DclkClock.Key;

            // Rebuilds the phase list for the new cycle length. It keeps the old phase if it still
            // fits, otherwise the card's phase if that fits, otherwise the last valid phase. For
            // example, phase 7 with a new 4-cycle Dclk leads to phase 3 once the card's stored
            // phase is also out of range.
            int tempDclkPhase = DclkPhase;
            InitDclkPhaseItemSourse();
            if (tempDclkPhase < _receiverCard.ConstData.CapabilityParam.DclkUnitCycle)
            {
                DclkPhase = tempDclkPhase;
            }
            else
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
        }

        /// <summary>
        /// Dclk相位
        /// </summary>
        public int DclkPhase
        {
            get
            {
                return this._dclkPhase;
            }
            set
            {
                if (this._dclkPhase == value)
                    return;

                this._dclkPhase = value;
                RaisePropertyChanged("DclkPhase");
                SaveDclkPhase();
                // Every change of phase recalculates the capability through the calculator.
                UpdateCapability();
            }
        }

        /// <summary>
        /// Dclk相位集合
        /// </summary>
        public ObservableCollection<int> DclkPhase_ItemSourse
        {
            get
            {
                return this._dclkPhase_ItemSourse;
            }
            set
            {
                this._dclkPhase_ItemSourse = value;
                RaisePropertyChanged("DclkPhase_ItemSourse");
            }
        }
        /// <summary>
        /// 初始化Dclk相位
        /// </summary>
        private void InitDclkPhaseItemSourse()
        {
            if (receiverCard == null)
                return;

            List<int> keys = new List<int>();
            // One entry per Dclk cycle. For example, a cycle length of 8 gives phases 0 to 7.
            for (int i = 0; i < receiverCard.ConstData.CapabilityParam.DclkUnitCycle; i++)
            {
                keys.Add(i);
            }

            DclkPhase_ItemSourse = new ObservableCollection<int>(keys);
        }
        /// <summary>
        /// 更新Dclk相位
        /// </summary>
        private void UpdateDclkPhase()
        {
            if (receiverCard == null)
                return;

            bool isMatchDclkPhase = false;
            // Selects the card's phase if the list contains it. Otherwise it falls back to the
            // last, highest phase.
            for (int i = 0; i < _dclkPhase_ItemSourse.Count; i++)
            {
                if (_dclkPhase_ItemSourse[i] == receiverCard.ConstData.CapabilityParam.DclkPhase)
                {
                    DclkPhase = _dclkPhase_ItemSourse[i];
                    isMatchDclkPhase = true;
                    break;
                }
            }

            if (!isMatchDclkPhase)
            {
                DclkPhase = _dclkPhase_ItemSourse[_dclkPhase_ItemSourse.Count - 1];
            }
        }
        /// <summary>
        /// 保存Dclk相位
        /// </summary>
        private void SaveDclkPhase()
        {
            if (receiverCard == null)
                return;

            receiverCard.ConstData.CapabilityParam.DclkPhase = (uint)DclkPhase;
        }

        /// <summary>
        /// Dclk占空比
        /// </summary>
        public int DclkDuty
        {
            get
            {
                return this._dclkDuty;
            }
            set
            {
                if (this._dclkDuty == value)
                    return;

                this._dclkDuty = value;
                RaisePropertyChanged("DclkDuty");
                SaveDclkDuty();
                UpdateCapability();
            }
        }
        /// <summary>
        /// 更新Dclk占空比
        /// </summary>
        private void UpdateDclkDuty()
        {
            if (receiverCard == null)
                return;

            // Duty is read from bits 6..0 of the V channel of group 0, so it lies between 0 and
            // 127.
            DclkDuty = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].VRed, 6, 0);
        }
        /// <summary>
        /// 保存Dclk占空比
        /// </summary>
        private void SaveDclkDuty()
        {
            if (receiverCard == null)
                return;

            // The duty goes into the V-channel register only. The high-cycle count derived from it
            // is clamped to one below the cycle length. For example, 50% of 10 cycles gives 5, and
            // 100% of 4 cycles gives 4, which is clamped to 3.
            SaveValueToReceiverAndRegisterVs(0, 6, 0, (byte)DclkDuty);

            receiverCard.ConstData.CapabilityParam.DclkHighRatio = (uint)DclkDuty;
            byte DclkHigh = Convert.ToByte(_dclkDuty * receiverCard.ConstData.CapabilityParam.DclkUnitCycle / 100);
            DclkHigh = (byte)Math.Min((uint)DclkHigh, receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1);
            receiverCard.ConstData.CapabilityParam.DclkHigh = (uint)DclkHigh;
        }

        /// <summary>
        /// 推荐Dclk频率
        /// </summary>
        public decimal RecommendedDclkFrequency
        {
            get
            {
                return this._recommendedDclkFrequency;
            }
            set
            {
                // Rounded to one decimal through a float string round trip. CheckData compares
                // against this rounded value.
                this._recommendedDclkFrequency = (decimal)float.Parse(value.ToString("f1"));
                RaisePropertyChanged("RecommendedDclkFrequency");
            }
        }

        /// <summary>
        /// Gclk频率
        /// </summary>
        public decimal GclkClock
        {
            get
            {
                return this._gclkClock;
            }
            set
            {
                this._gclkClock = value;
                RaisePropertyChanged("GclkClock");
            }
        }
        /// <summary>
        /// 更新Gclk频率
        /// </summary>
        private void UpdateGclkClock()
        {
            if (receiverCard == null)
                return;

            // This is the Dclk frequency in MHz (125 divided by the cycle count), not a period.
            // Gclk equals Dclk times P. For example, 10 cycles and P 5 give 12.5 × 5 = 62.5 MHz,
            // and GclkUnitCycle 125/62.5 = 2. The byte cast truncates, so 10 cycles with P 3 gives
            // 3.33, stored as 3.
            float Dclkperiod = 125.0f / receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            GclkClock = decimal.Parse((Dclkperiod * (FreqDivFactorP * 1.0f)).ToString("f1"));
            receiverCard.ConstData.CapabilityParam.GclkUnitCycle = (byte)(125.0f / (Dclkperiod * FreqDivFactorP));
        }

        /// <summary>
        /// 初始化分频系数P
        /// </summary>
        private void InitFreqDivFactorPItemSourse()
        {
            if (FreqDivFactorP_ItemSourse != null)
            {
                FreqDivFactorP_ItemSourse.Clear();
            }

            List<int> keys = new List<int>();
            // The values 1 to 8 map onto 0 to 7, which fits the three-bit register field.
            for (int i = 1; i <= 8; i++)
            {
                keys.Add(i);
            }

            FreqDivFactorP_ItemSourse = new ObservableCollection<int>(keys);
        }

        /// <summary>
        /// 分频系数P
        /// </summary>
        public ObservableCollection<int> FreqDivFactorP_ItemSourse
        {
            get
            {
                return this._freqDivFactorP_ItemSourse;
            }
            set
            {
                this._freqDivFactorP_ItemSourse = value;
                RaisePropertyChanged("FreqDivFactorP_ItemSourse");
            }
        }
        /// <summary>
        /// 分频系数P
        /// </summary>
        public int FreqDivFactorP
        {
            get
            {
                return this._freqDivFactorP;
            }
            set
            {
                if (this._freqDivFactorP == value)
                    return;

                this._freqDivFactorP = value;
                RaisePropertyChanged("FreqDivFactorP");
                // The register is written before the Gclk recalculation, and both happen before
                // the capability update.
                SavePLLN();
                UpdateGclkClock();
                UpdateCapability();
            }
        }
        /// <summary>
        /// 保存分频系数P
        /// </summary>
        private void SavePLLN()
        {
            SaveValueToreceiverCardAndRegisters(5, 7, 5, (byte)(FreqDivFactorP - 1));
        }
        /// <summary>
        /// 更新分频系数P
        /// </summary>
        private void UpdateFreqDivFactorP()
        {
            if (receiverCard == null)
                return;

            foreach (int i in FreqDivFactorP_ItemSourse)
            {
                // The field is three bits, so its value plus one always falls within 1 to 8 and
                // matches an option. The zero fallback below is only reached if the property had
                // been set to 0.
                if (i == UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 5) + 1)
                {
                    FreqDivFactorP = i;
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

        /// <summary>
        /// 低灰高刷使能
        /// </summary>
        public bool LowGrayHighRefEnable
        {
            get
            {
                return this._lowGrayHighRefEnable;
            }
            set
            {
                if (this._lowGrayHighRefEnable == value)
                    return;

                this._lowGrayHighRefEnable = value;
                SaveLowGrayHighRefEnable();
                // Disabling the feature forces the ratio to 1. That runs the ratio's own save and
                // capability update before the one at the end of this setter.
                if (!_lowGrayHighRefEnable)
                {
                    LowGrayHighRefLab = 1;
                }
                RaisePropertyChanged("LowGrayHighRefEnable");
                UpdateCapability();
            }
        }
        /// <summary>
        /// 保存低灰高刷使能
        /// </summary>
        private void SaveLowGrayHighRefEnable()
        {
            // Uses bit 3 of group 17 in all three colour channels.
            SaveValueToreceiverCardAndRegisters(17, 3, 3, (byte)(LowGrayHighRefEnable ? 1 : 0));
        }
        /// <summary>
        /// 更新低灰高刷使能
        /// </summary>
        private void UpdateLowGrayHighRefEn()
        {
            if (_receiverCard == null || _receiverCard.ConstData == null)
                return;

            // Reads the Blue channel. The save path writes the same bit to Red, Green and Blue.
            LowGrayHighRefEnable = UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[17].Blue, 3, 3) == 1;
        }

        public int Line3Col4Empty { get; set; }

        /// <summary>
        /// 初始化刷新行数Item源
        /// </summary>
        private void InitRefreshNumItemSourse()
        {
            if (RefreshNum_ItemSourse != null)
            {
                RefreshNum_ItemSourse.Clear();
            }

            List<int> keys = new List<int>();
            // Only these three line counts can be selected. They match the codes handled in
            // SaveRefreshNum and UpdateRefreshNum.
            keys.Add(32);
            keys.Add(64);
            keys.Add(128);

            RefreshNum_ItemSourse = new ObservableCollection<int>(keys);
        }

        /// <summary>
        /// 刷新行数
        /// </summary>
        public ObservableCollection<int> RefreshNum_ItemSourse
        {
            get
            {
                return this._refreshNum_ItemSourse;
            }
            set
            {
                this._refreshNum_ItemSourse = value;
                RaisePropertyChanged("RefreshNum_ItemSourse");
            }
        }
        /// <summary>
        /// 刷新行数
        /// </summary>
        public int RefreshNum
        {
            get
            {
                return this._refreshNum;
            }
            set
            {
                if (this._refreshNum == value)
                    return;

                this._refreshNum = value;
                RaisePropertyChanged("RefreshNum");
                // The order matters. The refresh-number code must reach group 30 before
                // InitLowGrayHighRefItemSourse reads it to choose the allowed ratios, and only
                // then is the ratio re-read and snapped to a valid option.
                SaveRefreshNum();
                InitLowGrayHighRefItemSourse();
                UpdateLowGrayHighRefLab();
                UpdateCapability();
            }
        }
        /// <summary>
        /// 保存刷新行数
        /// </summary>
        private void SaveRefreshNum()
        {
            // The reference value depends on both the line count and the ratio. For 32 lines it is
            // 2. For 64 lines it is 2 when the ratio is 2, otherwise 0. For 128 lines a ratio of 1
            // gives 3, a ratio of 2 gives 0, and any other ratio (4) gives 2. SaveLowGrayHighRef
            // repeats this rule.
            byte value;
            switch (RefreshNum)
            {
                case 32:
                    value = 2;
                    break;
                case 64:
                    value = 0;
                    break;
                default:
                    value = 3;
                    break;
            }

            SaveValueToreceiverCardAndRegisters(30, 7, 6, value);

            if (value == 2)
            {
                RefLowGrayHighRef = 2;
            }
            else if (value == 0)
            {
                RefLowGrayHighRef = LowGrayHighRefLab == 2 ? 2 : 0;
            }
            else
            {
                switch (LowGrayHighRefLab)
                {
                    case 1:
                        RefLowGrayHighRef = 3;
                        break;
                    case 2:
                        RefLowGrayHighRef = 0;
                        break;
                    default:
                        RefLowGrayHighRef = 2;
                        break;
                }
            }
        }
        /// <summary>
        /// 更新刷新行数
        /// </summary>
        private void UpdateRefreshNum()
        {
            if (receiverCard == null)
                return;

            int refreshNum;
            // Codes 1 and 3 both read back as 128 lines.
            switch (UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[30].Red, 7, 6))
            {
                case 0:
                    refreshNum = 64;
                    break;
                case 2:
                    refreshNum = 32;
                    break;
                default:
                    refreshNum = 128;
                    break;
            }
            foreach (int value in RefreshNum_ItemSourse)
            {
                if (value == refreshNum)
                {
                    RefreshNum = value;
                    RaisePropertyChanged("RefreshNum");
                    break;
                }
            }

            // RefreshNum starts at 64, so this fallback runs only if the property had been set to
            // 0.
            if (RefreshNum == 0)
            {
                RefreshNum = RefreshNum_ItemSourse[0];
                RaisePropertyChanged("RefreshNum");
            }
        }

        /// <summary>
        /// 保持Gclk个数
        /// </summary>
        public byte GclkNumLines
        {
            get
            {
                return this._gclkNumLines;
            }
            set
            {
                if (this._gclkNumLines == value)
                    return;

                this._gclkNumLines = value;
                RaisePropertyChanged("GclkNumLines");
                SaveLineGclkTime();
                UpdateCapability();
            }
        }
        /// <summary>
        /// 保存Gclk个数
        /// </summary>
        private void SaveLineGclkTime()
        {
            // The full count goes into group 28, bits 7..0, and a range code goes into group 5,
            // bits 4..3. A count of 17–32 gives 1, 33–64 gives 2, 65–128 gives 3, and anything
            // else gives 0. For example, 48 gives 2 and 16 gives 0.
            SaveValueToreceiverCardAndRegisters(28, 7, 0, _gclkNumLines);

            byte value;
            if (_gclkNumLines >= 17 && _gclkNumLines <= 32)
            {
                value = 1;
            }
            else if (_gclkNumLines >= 33 && _gclkNumLines <= 64)
            {
                value = 2;
            }
            else if (_gclkNumLines >= 65 && _gclkNumLines <= 128)
            {
                value = 3;
            }
            else
            {
                value = 0;
            }
            SaveValueToreceiverCardAndRegisters(5, 4, 3, value);
        }

        /// <summary>
        /// 初始化低灰高刷比例Item源
        /// </summary>
        private void InitLowGrayHighRefItemSourse()
        {
            // Without a card, the existing list is left unchanged.
            if (_receiverCard == null || _receiverCard.ConstData == null)
                return;

            if (LowGrayHighRefLab_ItemSourse != null)
            {
                LowGrayHighRefLab_ItemSourse.Clear();
            }

            List<int> keys = new List<int>();
            // The choice is driven by the register code, not by the RefreshNum property. Code 0
            // (64 lines) allows ratios 1 and 2, code 2 (32 lines) allows only 1, and any other
            // code allows 1, 2 and 4.
            switch (UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[30].Red, 7, 6))
            {
                case 0:
                    keys.Add(1);
                    keys.Add(2);
                    break;
                case 2:
                    keys.Add(1);
                    break;
                default:
                    keys.Add(1);
                    keys.Add(2);
                    keys.Add(4);
                    break;
            }

            LowGrayHighRefLab_ItemSourse = new ObservableCollection<int>(keys);
        }

        /// <summary>
        /// 低灰高刷比例
        /// </summary>
        public ObservableCollection<int> LowGrayHighRefLab_ItemSourse
        {
            get
            {
                return this._lowGrayHighRefLab_ItemSourse;
            }
            set
            {
                this._lowGrayHighRefLab_ItemSourse = value;
                RaisePropertyChanged("LowGrayHighRefLab_ItemSourse");
            }
        }
        /// <summary>
        /// 低灰高刷比例
        /// </summary>
        public int LowGrayHighRefLab
        {
            get
            {
                return this._lowGrayHighRefLab;
            }
            set
            {
                if (this._lowGrayHighRefLab == value)
                    return;

                this._lowGrayHighRefLab = value;
                RaisePropertyChanged("LowGrayHighRefLab");
                SaveLowGrayHighRef();
                UpdateGclkClock();
                UpdateCapability();
            }
        }
        /// <summary>
        /// 保存低灰高刷比例
        /// </summary>
        private void SaveLowGrayHighRef()
        {
            // The ratio is written into group 31, bits 2..0, before the reference value is
            // derived. The derivation follows the same table as SaveRefreshNum.
            SaveValueToreceiverCardAndRegisters(31, 2, 0, (byte)LowGrayHighRefLab);

            byte value;
            switch (RefreshNum)
            {
                case 32:
                    value = 2;
                    break;
                case 64:
                    value = 0;
                    break;
                default:
                    value = 3;
                    break;
            }

            if (value == 2)
            {
                RefLowGrayHighRef = 2;
            }
            else if (value == 0)
            {
                RefLowGrayHighRef = LowGrayHighRefLab == 2 ? 2 : 0;
            }
            else
            {
                switch (LowGrayHighRefLab)
                {
                    case 1:
                        RefLowGrayHighRef = 3;
                        break;
                    case 2:
                        RefLowGrayHighRef = 0;
                        break;
                    default:
                        RefLowGrayHighRef = 2;
                        break;
                }
            }
        }
        /// <summary>
        /// 更新低灰高刷比例
        /// </summary>
        private void UpdateLowGrayHighRefLab()
        {
            if (receiverCard == null)
                return;

            // Rebuilds the options from the current refresh-number code before matching, so a
            // ratio no longer allowed is replaced.
            InitLowGrayHighRefItemSourse();
            bool IsMatch = false;
            foreach (int i in LowGrayHighRefLab_ItemSourse)
            {
                int val;
                // Register value 2 gives ratio 2 and 4 gives ratio 4. Any other value counts as 1.
                // If the result is not among the options, the first option is used.
                switch (UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[31].Red, 2, 0))
                {
                    case 2:
                        val = 2;
                        break;
                    case 4:
                        val = 4;
                        break;
                    default:
                        val = 1;
                        break;
                }

                if (i == val)
                {
                    IsMatch = true;
                    LowGrayHighRefLab = i;
                    RaisePropertyChanged("LowGrayHighRefLab");
                    break;
                }
            }
            if (!IsMatch)
            {
                LowGrayHighRefLab = LowGrayHighRefLab_ItemSourse[0];
                RaisePropertyChanged("LowGrayHighRefLab");
            }
        }

        private int photoOptimize;
        /// <summary>
        /// 拍照优化
        /// </summary>
        public int PhotoOptimize
        {
            get
            {
                return this.photoOptimize;
            }
            set
            {
                if (this.photoOptimize == value)
                    return;

                this.photoOptimize = value;
                SaveLowGrayOptime();
                // Turning photo optimisation on (value 1) also enables low-gray high refresh.
                // Turning it off leaves that setting as it was.
                if (photoOptimize == 1)
                {
                    LowGrayHighRefEnable = true;
                }
                UpdateCapability();
                RaisePropertyChanged("PhotoOptimize");
            }
        }

        private void SaveLowGrayOptime()
        {
            // Photo optimisation is bit 4 of group 17.
            SaveValueToreceiverCardAndRegisters(17, 4, 4, (byte)PhotoOptimize);
        }

        private int _refLowGrayHighRef;

        /// <summary>
        /// 低灰高刷参考值
        /// </summary>
        public int RefLowGrayHighRef
        {
            get
            {
                return this._refLowGrayHighRef;
            }
            set
            {
                // Set only from the two Save methods that derive it. A change writes group 1, bits
                // 7..6, whose values 0, 2 and 3 fit the two-bit field, and then recalculates.
                if (this._refLowGrayHighRef == value)
                    return;

                this._refLowGrayHighRef = value;
                SaveRefLowGrayHighRef();
                UpdateCapability();
            }
        }
        /// <summary>
        /// 保存低灰高刷参考值
        /// </summary>
        private void SaveRefLowGrayHighRef()
        {
            SaveValueToreceiverCardAndRegisters(1, 7, 6, (byte)_refLowGrayHighRef);
        }


        /// <summary>
        /// 和寄存器对应的参数
        /// </summary>
        /// <param name="index"></param>
        /// <param name="index1"></param>
        /// <param name="index2"></param>
        /// <param name="value"></param>
        private void SaveValueToreceiverCardAndRegisters(int index, byte index1, byte index2, byte value)
        {
            if (receiverCard == null)
                return;

            receiverCard.ConstData.ChipRegisterGroups[index].Red = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[index].Red, index1, index2, value);
            receiverCard.ConstData.ChipRegisterGroups[index].Green = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[index].Green, index1, index2, value);
            receiverCard.ConstData.ChipRegisterGroups[index].Blue = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[index].Blue, index1, index2, value);

            if (Chip == null)
                return;

            if (Chip.Register[Chip.SelectIndex].Registers != null && Chip.Register[Chip.SelectIndex].Registers.Count>0)
            {
                Chip.Register[Chip.SelectIndex].Registers[index].R = UIntOperation.SetBitsValue(Chip.Register[Chip.SelectIndex].Registers[index].R, index1, index2, value);
                Chip.Register[Chip.SelectIndex].Registers[index].G = UIntOperation.SetBitsValue(Chip.Register[Chip.SelectIndex].Registers[index].G, index1, index2, value);
                Chip.Register[Chip.SelectIndex].Registers[index].B = UIntOperation.SetBitsValue(Chip.Register[Chip.SelectIndex].Registers[index].B, index1, index2, value);
            }

           
        }

        /// <summary>
        /// 根据参数检验映射控件错误状态
        /// </summary>
        private void CheckData()
        {
            // Flags Gclk when the total Gclk units per scan fall below the Gclk count needed, and
            // flags brightness efficiency outside 0 to 100.
            NovaTextBlock BrightEfficiencycontro = ExpandHelper.FindFrequencyControl("BrightEfficiency", FreqyencyGroupEnum.LedSetAndRgb0) as NovaTextBlock;
            NovaTextBlock GclkClockcontro = ExpandHelper.FindFrequencyControl("GclkClock", FreqyencyGroupEnum.LedSetAndRgb0) as NovaTextBlock;
            if (GclkClockcontro != null)
            {
                if (_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan < _receiverCard.ConstData.CapabilityParam.GclkCountPerScan)
                {
                    GclkClockcontro.IsError = true;
                }
                else
                {
                    GclkClockcontro.IsError = false;
                }
            }

            if (BrightEfficiencycontro != null)
            {
                BrightEfficiencycontro.IsError = BrightEfficiency > 100M || BrightEfficiency < 0M;
                RaisePropertyChanged("BrightEfficiency");
            }

            RaisePropertyChanged("GclkClock");
            RaisePropertyChanged("BrightEfficiency");

            NovaComboBox DclkClockcontro = ExpandHelper.FindFrequencyControl("DclkClock", FreqyencyGroupEnum.LedSetAndRgb0) as NovaComboBox;
            if (DclkClockcontro != null)
            {
                // Flags a Dclk slower than the recommendation. For example, a key of 10 gives 12.5
                // MHz, which is flagged when 13.0 MHz is recommended.
                if (125.0f / DclkClock.Key < (float)RecommendedDclkFrequency)
                {
                    DclkClockcontro.IsError = true;
                }
                else
                {
                    DclkClockcontro.IsError = false;
                }
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="chipTemp">芯片对象</param>
        /// <param name="regs">寄存器信息</param>
        /// <param name="frequencyModel">频率模型</param>
        /// <param name="isFirst">是否正在初始化</param>
        public override void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            // The cast throws if chipTemp is not this chip type. Option lists are rebuilt only
            // when isFirst is set, and the card is then read into the properties and recalculated.
            Chip = (Chip_SM16380SH_ND)chipTemp;
            Registers = regs;
            FrequencyModel = frequencyModel;
            if (receiverCard == null)
                receiverCard = CommonConstValue.Instance.ReceiverCardInstance;

            if (isFirst)
            {
                InitDclkClockItemSourse();// Dclk频率
                InitDclkPhaseItemSourse();// Dclk相位
                InitFreqDivFactorPItemSourse();// 分频系数P
                // Runs before the refresh-number list because it reads the refresh code straight
                // from register group 30.
                InitLowGrayHighRefItemSourse();// 低灰高刷比例
                InitRefreshNumItemSourse();// 刷新行数
            }

            UpdateReceiverCardToUIParam();
            UpdateCapability();
        }

        /// <summary>
        /// Re-reads the card for the currently selected chip without rebuilding the option lists.
        /// Init with isFirst must already have run, or the Dclk lookup has no list to search.
        /// </summary>
        public void Update(ReceiverCard receiver, AddFrequencyModel model)
        {
            Chip = (Chip_SM16380SH_ND)ConstValue.NowSelectChipCommon;
            FrequencyModel = model;
            if (receiverCard == null)
                receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
            UpdateReceiverCardToUIParam();
            UpdateCapability();
        }

        /// <summary>
        /// 根据回读参数更新UI显示
        /// </summary>
        public override void UpdateReceiverCardToUIParam()
        {
            // The Dclk clock comes first because its setter writes DclkUnitCycle and rebuilds the
            // phase list, which the phase, duty and Gclk steps depend on. Each setter that sees a
            // change writes the value back and recalculates, so a readback can trigger several
            // saves and capability updates.
            base.UpdateReceiverCardToUIParam();

            UpdateDclkClock();// Dclk频率、Dclk相位集合、生成集合
            UpdateDclkPhase();// Dclk相位
            UpdateDclkDuty();// Dclk占空比
            UpdateLowGrayHighRefLab();// 低灰高刷比例集合
            UpdateRefreshNum();// 刷新行数
            UpdateFreqDivFactorP();// 分频系数P
            UpdateGclkClock();// Gclk频率
            UpdateLowGrayHighRefEn();// 低灰高刷使能
            GrayDepth = (int)receiverCard.ConstData.CapabilityParam.GrayDepth;
            PhotoOptimize = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[17].Red, 4, 4);
            GclkNumLines = (byte)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[28].Red, 7, 0);
        }

        /// <summary>
        /// 保存UI参数
        /// </summary>
        public override void SaveUIParamToReceiverCard()
        {
            // Both SaveLowGrayHighRef and SaveRefreshNum derive the reference value from the same
            // current line count and ratio. Calling both gives the same result as calling either
            // one.
            base.SaveUIParamToReceiverCard();

            SaveDclkClock();// Dclk频率
            SaveDclkPhase();// Dclk相位
            SaveDclkDuty();// Dclk占空比
            SaveLowGrayHighRef();// 低灰高刷比例
            SaveRefreshNum();// 刷新行数
            SavePLLN();// 分频系数P
            SaveLowGrayHighRefEnable();// 低灰高刷使能
            SaveLowGrayOptime();
            SaveLineGclkTime();
            SaveGrayDepth();
        }

        /// <summary>
        /// 获取频率模型
        /// </summary>
        /// <returns></returns>
        public AddFrequencyModel GetFrequencyModel()
        {
            // Finds this instance's position in the selected chip's CardParam and returns the
            // default model at the same position. It returns null if the instance is not listed.
            Chip_SM16380SH_ND chip = (Chip_SM16380SH_ND)ConstValue.NowSelectChipCommon;
            int index = chip.CardParam.IndexOf(this);
            if (index < 0)
            {
                return null;
            }

            return chip.FrequencyDefaults[index];
        }


        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            if (registers == null || registers.Count < 1)
            {
                return;
            }

            // Stores the module scan type minus one. For example, a scan type of 32 is written as
            // 31.
            int scanTypeBitValue = (byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleScanType - 1;
            WriteRegisterHelper.SaveRegister(_receiverCard, registers, (RGBType)6, 0, 5, 0, (uint)scanTypeBitValue);
        }

        public override void UpdateCapability(float vsfreq = -1)
        {
            // The frame rate is 60 by default, replaced by the model's fixed value, and replaced
            // again by any positive argument. The calculator still receives 60 while Chip is null.
            float vsFreq = 60;
            if (FrequencyModel != null)
            {
                vsFreq = FrequencyModel.FixedValue;
            }

            if (receiverCard == null)
                return;

            if (vsfreq > 0)
                vsFreq = vsfreq;

            SupportFrequency2_1.Chip_SM16380SH_ND_Caculator cal = new SupportFrequency2_1.Chip_SM16380SH_ND_Caculator();
            float _currentVsFreq = Chip == null ? 60 : vsFreq;
            cal.UpdateCapability<ModuleChipType>(receiverCard, _currentVsFreq, false);

            RefreshRate = (int)(receiverCard.ConstData.CapabilityParam.RefNumPerVs * vsFreq);
            BrightEfficiency = (decimal)(receiverCard.ConstData.CapabilityParam.BrightEfficiency * 100.0f);
            GrayDepth = (int)(receiverCard.ConstData.CapabilityParam.GrayDepth);

            int blankOptPreStep1 = (int)_receiverCard.ConstData.CapabilityParam.BlankOptPreSet;
            uint shiftUnitCount = _receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            int scanType = (int)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            // Frame time in ns (1000/vsFreq ms × 1e6), less BlankOptPreSet × 1000, is divided by
            // the clocks per frame: 20 + 6·shift + 16·scan·shift + 2·scan + 2. The inverse, times
            // 1000, gives MHz. At 60 Hz, blank 0, shift 10 and scan 32, that is 5266 clocks, about
            // 3165 ns each, or about 0.3 MHz.
            RecommendedDclkFrequency = (decimal)(1.0f / ((1000.0f / vsFreq * 1000000.0f - blankOptPreStep1 * 1000) / (20 + shiftUnitCount * 6 + (16 * scanType) * shiftUnitCount + scanType * 2 + 2)) * 1000.0f);
            CheckData();

            // The base class receives the same frame rate that the calculator used.
            base.UpdateCapability(_currentVsFreq);
        }

        public override void SetControlStatus()
        {
            CheckData();
        }

        /// <summary>
        /// Variant for the V channel. It writes only VRed of the card group and V of the register
        /// list passed to Init, not the chip's register lists.
        /// </summary>
        public void SaveValueToReceiverAndRegisterVs(int index, byte index1, byte index2, byte value)
        {
            if (_receiverCard == null)
                return;

            _receiverCard.ConstData.ChipRegisterGroups[index].VRed = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[index].VRed, index1, index2, value);

            if (Registers != null && Registers.Count > 0)
            {
                Registers[index].V = UIntOperation.SetBitsValue(Registers[index].V, index1, index2, value);
            }
        }

        public override void RegisterUpdateCapability(float vsfreq = -1)
        {
            if (_receiverCard.ConstData.CabinetConstructionInfo == null || _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos == null)
                return;

            // Proceeds only for the model's own frame rate, and only when the card's selected chip
            // model has the same ModeName as Chip. It then syncs register data and recalculates.
            if (FrequencyModel == null || vsfreq != FrequencyModel.FixedValue)
            {
                return;
            }

            IChipCommon _multiReceiveCard = _receiverCard.ChipList?[_receiverCard.SelectChipModelIndex] as IChipCommon;
            IChipCommon _singleMoudel = Chip as IChipCommon;
            if (_multiReceiveCard == null || _singleMoudel == null || _multiReceiveCard.ModeName != _singleMoudel.ModeName)
            {
                return;
            }

            SyncRegisterData();
            UpdateCapability();
        }
    }
}
