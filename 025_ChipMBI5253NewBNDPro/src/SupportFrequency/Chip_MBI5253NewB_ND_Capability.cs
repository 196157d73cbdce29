/*
 * Holds the chip timing settings for one receiver card: the Dclk and Gclk clock, phase and duty
 * values, gray depth, refresh multiplier, three 8-bit extension values and a high-gray coupling
 * level. It reads each setting from the receiver card's CapabilityParam or from bit fields of the
 * shared Registers list. Init builds the option lists, then UpdateReceiverCardToUIParam pulls the
 * current values in through the property setters. Each setter writes its value back to Registers,
 * to the receiver card, or to both, and most then call UpdateCapability. UpdateCapability reruns
 * the calculator, refreshes RefreshRate and BrightEfficiency, and flags invalid clock combo boxes
 * through SetControlRed.
 */
using ChipCommon;
using ChipCommon.Attributes;
using ChipCommon.Helper;
using ChipCommon.Model;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.PDLayer.Plugins.ChipCommon.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Chip_MBI5253NewB_ND_Pro.SupportFrequency2_1;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;

namespace Chip_MBI5253NewB_ND_Pro.SupportFrequency
{
    /// <summary>
    /// GetFrequencyModel finds an instance by reference in the selected chip's CardParam list, so
    /// each instance stands for one card slot.
    /// </summary>
    [ChipChild("Chip_MBI5253NewB_ND_Pro.UC_MBI5253NewB_NDDrive")]
    public class Chip_MBI5253NewB_ND_Capability : Chip_CapabilityBase
    {
        /// <summary>
        /// Captured once, at construction, from the shared singleton; UpdateCapability reads it
        /// only as the guard for BrightEfficiency.
        /// </summary>
        private readonly ReceiverCardConstData _receiverConstData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;
        /// <summary>
        /// Fills the receiver card's CapabilityParam in UpdateCapability and gives the minimum Dclk
        /// frequency used by SetControlRed.
        /// </summary>
        private readonly Chip_MBI5253NewB_ND_Caculator _caculator = new Chip_MBI5253NewB_ND_Caculator();

        /// <summary>
        /// Option sources start empty; Init fills them when isFirst is true, and several setters
        /// rebuild a source on demand when it is still empty.
        /// </summary>
        private ObservableCollection<KeyAndValue> _refershMult_ItemSourse = new ObservableCollection<KeyAndValue>();

        private ObservableCollection<KeyAndValue> _grayDepth_ItemSourse = new ObservableCollection<KeyAndValue>();

        private ObservableCollection<KeyAndValue> _dclkClock_ItemSourse = new ObservableCollection<KeyAndValue>();
        /// <summary>
        /// Phase options are plain integers 0 to unit cycle minus one, rebuilt whenever the
        /// matching clock changes.
        /// </summary>
        private ObservableCollection<int> _dclkPhase_ItemSourse = new ObservableCollection<int>();

        private ObservableCollection<KeyAndValue> _gclkFreq_ItemSourse = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<int> _gclkPhase_ItemSourse = new ObservableCollection<int>();

        public AddFrequencyModel FrequencyModel { get; set; }

        #region V2.3 TaskItem
        /// <summary>
        /// Stored by Init and only ever tested for null; while it is null, UpdateCapability does
        /// nothing.
        /// </summary>
        private object Chip = null;
        /// <summary>
        /// Indexes 0 to 4 are read and written; the value fields are read through .V and the flag
        /// fields through .R.
        /// </summary>
        public List<Register> Registers { get; set; }
        /// <summary>
        /// Nulling Chip and FrequencyModel makes UpdateCapability and SetControlRed return early
        /// from then on.
        /// </summary>
        public void ClearReferences()
        {
            Chip = null;
            FrequencyModel = null;
        }
        #endregion

        /// <summary>
        /// 刷新倍率
        /// </summary>
        public ObservableCollection<KeyAndValue> RefershMult1_ItemSourse
        {
            get { return _refershMult_ItemSourse; }
            set
            {
                _refershMult_ItemSourse = value;
                RaisePropertyChanged("RefershMult1_ItemSourse");
            }
        }

        /// <summary>
        /// 灰阶位深
        /// </summary>
        public ObservableCollection<KeyAndValue> GrayDepth_ItemSourse
        {
            get { return _grayDepth_ItemSourse; }
            set
            {
                _grayDepth_ItemSourse = value;
                RaisePropertyChanged("GrayDepth_ItemSourse");
            }
        }


        /// <summary>
        /// Json.NET builds a new collection on deserialization instead of adding items into the one
        /// already created by the field initializer.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public ObservableCollection<KeyAndValue> DclkClock_ItemSourse
        {
            get { return _dclkClock_ItemSourse; }
            set
            {
                _dclkClock_ItemSourse = value;
                RaisePropertyChanged("DclkClock_ItemSourse");
            }
        }

        public ObservableCollection<int> DclkPhase_ItemSourse
        {
            get { return _dclkPhase_ItemSourse; }
            set
            {
                _dclkPhase_ItemSourse = value;
                RaisePropertyChanged("DclkPhase_ItemSourse");
            }
        }

        public ObservableCollection<KeyAndValue> GclkFreq_ItemSourse
        {
            get { return _gclkFreq_ItemSourse; }
            set
            {
                _gclkFreq_ItemSourse = value;
                RaisePropertyChanged("GclkFreq_ItemSourse");
            }
        }
        public ObservableCollection<int> GclkPhase_ItemSourse
        {
            get { return _gclkPhase_ItemSourse; }
            set
            {
                _gclkPhase_ItemSourse = value;
                RaisePropertyChanged("GclkPhase_ItemSourse");
            }
        }

        /// <summary>
        /// Initial shown value, 60 × 12 = 720, until the first UpdateCapability replaces it with
        /// RefNumPerVs × frame frequency.
        /// </summary>
        private int _refreshRate = 60 * 12;

        public int RefreshRate
        {
            get { return _refreshRate; }
            set
            {
                _refreshRate = value;
                RaisePropertyChanged("RefreshRate");
            }
        }
        private KeyAndValue _grayDepth;

        public KeyAndValue GrayDepth
        {
            get { return _grayDepth; }
            set
            {
                // Skips when the same instance is assigned again, or when the value or the source
                // is null.
                if (_grayDepth == value || GrayDepth_ItemSourse == null || value == null)
                    return;
                if (IsItemSourceNullOrEmpty(GrayDepth_ItemSourse))
                    InitGrayDepthList();
                // Stores the list's own item whose Key matches, not the passed instance, so the
                // combo box selection resolves by reference; if no Key matches, the field becomes
                // null.
                _grayDepth = GrayDepth_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("GrayDepth");

                // Saving runs before recalculation because the calculator reads the gray depth
                // from the receiver card.
                SaveGrayDepth();
                //更新能力值
                UpdateCapability();
            }
        }
        private decimal _brightEfficiency;

        public decimal BrightEfficiency
        {
            get { return _brightEfficiency; }
            set
            {
                // Rounds to two decimals through a string round trip, e.g. 85.678 becomes "85.68"
                // and then 85.68.
                _brightEfficiency = Convert.ToDecimal(float.Parse(value.ToString("f2")));
                RaisePropertyChanged("BrightEfficiency");
            }
        }
        private KeyAndValue _refershMult;

        public KeyAndValue RefershMult1
        {
            get { return _refershMult; }
            set
            {
                // Same pattern as GrayDepth: lookup by Key, then save bit 10 of register 1, then
                // recalculate.
                if (_refershMult == value || RefershMult1_ItemSourse == null || value == null)
                    return;
                if (IsItemSourceNullOrEmpty(RefershMult1_ItemSourse))
                    InitPartNumPerRefList();
                _refershMult = RefershMult1_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("RefershMult1");

                SaveRefershMult();
                //更新能力值
                UpdateCapability();
            }
        }

        private KeyAndValue _dclkClock;

        public KeyAndValue DclkClock
        {
            get { return _dclkClock; }
            set
            {
                // There is no equality check, so reassigning the same item still saves, rebuilds
                // the phase list and recalculates.
                if (value == null || DclkClock_ItemSourse == null)
                    return;
                if (IsItemSourceNullOrEmpty(DclkClock_ItemSourse))
                    InitDclkItemList();
                _dclkClock = DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("DclkClock");

                SaveDclkFreq();
                // The phase range depends on the new DclkUnitCycle that SaveDclkFreq just wrote,
                // so the list must be rebuilt after the save.
                InitDclkPhaseItemList();
                //更新能力值
                UpdateCapability(-1);
            }
        }
        private int _dclkPhase = 0;

        public int DclkPhase
        {
            get { return _dclkPhase; }
            set
            {
                // No range check here; UpdateDclkPhase and InitDclkPhaseItemList clamp the value
                // to the last list entry before it arrives.
                if (_dclkPhase == value || DclkPhase_ItemSourse == null)
                    return;
                _dclkPhase = value;
                RaisePropertyChanged("DclkPhase");

                SaveDclkPhase();
            }
        }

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

                SaveDclkHighRatio();
            }
        }

        private KeyAndValue _gclkFreq;

        public KeyAndValue GclkFreq
        {
            get { return _gclkFreq; }
            set
            {
                if (value == null || GclkFreq_ItemSourse == null)
                    return;
                if (IsItemSourceNullOrEmpty(GclkFreq_ItemSourse))
                    InitGclkItemList();
                // Gclk counterpart of DclkClock: it saves GclkUnitCycle, then rebuilds the Gclk
                // phase range from it, then recalculates.
                if (value != null)
                {
                    _gclkFreq = GclkFreq_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                }
                RaisePropertyChanged("GclkFreq");

                SaveGclkFreq();
                //Gclk相位根据其数值初始化响应的
                InitGclkPhaseItemList();
                //更新能力值
                UpdateCapability(-1);
            }
        }

        private int _gclkPhase = 0;

        public int GclkPhase
        {
            get { return _gclkPhase; }
            set
            {
                if (_gclkPhase == value || GclkPhase_ItemSourse == null)
                    return;
                // Rebuilding here may itself assign GclkPhase through InitGclkPhaseItemList before
                // this assignment overwrites it.
                if (IsItemSourceNullOrEmpty(GclkPhase_ItemSourse))
                    InitGclkPhaseItemList();
                _gclkPhase = value;
                RaisePropertyChanged("GclkPhase");

                SaveGclkPhase();
            }
        }

        private int _gclkDuty = 50;

        public int GclkDuty
        {
            get { return _gclkDuty; }
            set
            {
                if (_gclkDuty == value)
                    return;
                _gclkDuty = value;
                RaisePropertyChanged("GclkDuty");

                SaveGclkDuty();
            }
        }

        /// <summary>
        /// Mirrors bit 6 of register 0's .R field, as 1 for true and 0 for false.
        /// </summary>
        private bool _gclkMutiplier = true;

        public bool GclkMutiplier
        {
            get { return _gclkMutiplier; }
            set
            {
                if (_gclkMutiplier == value)
                    return;
                _gclkMutiplier = value;
                RaisePropertyChanged("GclkMutiplier");

                SaveGclkMutiplier();
                //更新能力值
                UpdateCapability(-1);
            }
        }

        private uint _tGclkExtendCycleNum = 64;

        public uint TGclkExtendCycleNum
        {
            get { return _tGclkExtendCycleNum; }
            set
            {
                // Notifies before the equality check, so bindings refresh even when the value is
                // unchanged.
                RaisePropertyChanged("TGclkExtendCycleNum");
                if (_tGclkExtendCycleNum == value)
                    return;
                _tGclkExtendCycleNum = value;

                SaveTGclkExtendCycleNum();
                //更新能力值
                UpdateCapability(-1);
            }
        }

        private uint _tGclkExTendSequece = 64;

        public uint TGclkExTendSequece
        {
            get { return _tGclkExTendSequece; }
            set
            {
                if (_tGclkExTendSequece == value)
                    return;
                _tGclkExTendSequece = value;
                RaisePropertyChanged("TGclkExTendSequece");

                SaveTGclkExTendSequece();
                //更新能力值
                UpdateCapability(-1);
            }
        }

        /// <summary>
        /// Stored in bits 6 down to 0 of register 4 and copied to
        /// CapabilityParam.LowAshCompensationOne.
        /// </summary>
        private uint _tMBI515xDhT = 64;

        public uint TMBI515xDhT
        {
            get { return _tMBI515xDhT; }
            set
            {
                if (_tMBI515xDhT == value)
                    return;
                _tMBI515xDhT = value;
                RaisePropertyChanged("TMBI515xDhT");

                SaveTMBI515xDhT();
                //更新能力值
                UpdateCapability(-1);
            }
        }
        public int Line2Col4Empty { get; set; }

        #region 255MBI5253NewB 相比之前多出来的属性
        /// <summary>
        /// Keys 0 to 7 map to displayed values 0, 4, 8 … 28 (see InitAddedGclkNum).
        /// </summary>
        private ObservableCollection<KeyAndValue> highGrayCouplingLevel_ItemSourse;
        public ObservableCollection<KeyAndValue> HighGrayCouplingLevel_ItemSourse
        {
            get { return highGrayCouplingLevel_ItemSourse; }
            set
            {
                highGrayCouplingLevel_ItemSourse = value;
                RaisePropertyChanged("HighGrayCouplingLevel_ItemSourse");
            }
        }

        private KeyAndValue highGrayCouplingLevel;
        public KeyAndValue HighGrayCouplingLevel
        {
            get { return highGrayCouplingLevel; }
            set
            {
                // Unlike GrayDepth, the passed instance is stored as is, without a lookup in the
                // list; the key goes to bits 11 to 9 of register 4.
                if (highGrayCouplingLevel == value || value == null)
                    return;
                highGrayCouplingLevel = value;
                SaveHighGrayCouplingLevel();
                RaisePropertyChanged("HighGrayCouplingLevel");
                UpdateCapability();
            }
        }
        #endregion

        /// <summary>
        /// The order matters: each clock is set before its phase, because the clock setter rebuilds
        /// the phase list that the phase update clamps against. Every setter reached from here also
        /// writes its value back and may recalculate.
        /// </summary>
        public override void UpdateReceiverCardToUIParam()
        {
            base.UpdateReceiverCardToUIParam();
            #region 255MBI5253NewB_ND 相比之前多出来的模块
            UpdateDclkClock();
            UpdateDclkPhase();
            UpdateDclkDuty();

            UpdateGclkClock();
            UpdateGclkPhase();
            UpdateGclkDuty();

            UpdateGrayDepth();
            UpdateRefershMult();

            UpdateGclkMutiplier();

            UpdateTGclkExtendCycleNum();
            UpdateTGclkExTendSequece();
            UpdateTMBI515xDhT();
            UpdateHighGrayCouplingLevel();
            #endregion
        }
        #region 255MBI5253NewB 相比之前多出来的模块

        private void UpdateDclkClock()
        {
            // Selects the option whose Key equals the stored DclkUnitCycle divider, e.g. divider 8
            // gives the "15.63 MHz" item.
            if (_receiverCard == null || DclkClock_ItemSourse == null)
                return;
            foreach (var item in DclkClock_ItemSourse)
            {
                if (item.Key == _receiverCard.ConstData.CapabilityParam.DclkUnitCycle)
                {
                    DclkClock = item;
                    break;
                }
            }

            // The first option is used only when nothing has been selected yet; an earlier
            // selection stays if no Key matches.
            if (DclkClock == null)
                DclkClock = DclkClock_ItemSourse[0];
        }
        private void UpdateDclkPhase()
        {
            if (_receiverCard == null || DclkPhase_ItemSourse == null)
                return;

            // Clamps to the last option, e.g. a stored phase of 20 with unit cycle 16 becomes 15.
            if (_receiverCard.ConstData.CapabilityParam.DclkPhase > DclkPhase_ItemSourse[DclkPhase_ItemSourse.Count - 1])
                DclkPhase = DclkPhase_ItemSourse[DclkPhase_ItemSourse.Count - 1];
            else
                DclkPhase = (int)_receiverCard.ConstData.CapabilityParam.DclkPhase;
        }
        private void UpdateDclkDuty()
        {
            if (Registers == null)
                return;
            // Duty percentage comes from bits 6 down to 0 of register 0's .V field, so 0 to 127
            // can be read back.
            DclkDuty = (int)Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[0].V, 6, 0);
        }

        private void UpdateGclkClock()
        {
            if (_receiverCard == null || GclkFreq_ItemSourse == null)
                return;

            foreach (var item in GclkFreq_ItemSourse)
            {
                // Same lookup as UpdateDclkClock, against the stored GclkUnitCycle divider.
                if (item.Key == _receiverCard.ConstData.CapabilityParam.GclkUnitCycle)
                {
                    GclkFreq = item;
                    break;
                }
            }

            if (GclkFreq == null)
                GclkFreq = GclkFreq_ItemSourse[0];
        }
        private void UpdateGclkPhase()
        {
            if (_receiverCard == null || GclkPhase_ItemSourse == null)
                return;

            if (_receiverCard.ConstData.CapabilityParam.GclkPhase > GclkPhase_ItemSourse[GclkPhase_ItemSourse.Count - 1])
                GclkPhase = GclkPhase_ItemSourse[GclkPhase_ItemSourse.Count - 1];
            else
                GclkPhase = (int)_receiverCard.ConstData.CapabilityParam.GclkPhase;
        }
        private void UpdateGclkDuty()
        {
            if (Registers == null)
                return;
            // Duty percentage comes from bits 6 down to 0 of register 1's .V field.
            GclkDuty = (int)Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[1].V, 6, 0);
        }
        private void UpdateGrayDepth()
        {
            if (_receiverCard == null || GrayDepth_ItemSourse == null)
                return;
            // Bit 7 of register 0's .R field holds the gray depth key: 0 for 14 bit, 1 for 13 bit.
            var grayDepthResult = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[0].R, 7, 7);
            var keyAndValue = GrayDepth_ItemSourse.FirstOrDefault(item => item.Key == grayDepthResult);

            // Leaves the current selection unchanged when the bit value has no matching option.
            if (keyAndValue != null)
                GrayDepth = keyAndValue;
        }

        private void UpdateRefershMult()
        {
            if (RefershMult1_ItemSourse == null || Registers == null)
                return;

            // Bit 10 of register 1's .R field selects multiplier 1 (key 0) or 2 (key 1).
            var flag = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[1].R, 10, 10);
            KeyAndValue keyAndValue = RefershMult1_ItemSourse.FirstOrDefault(item => item.Key == flag);

            if (keyAndValue != null)
                RefershMult1 = keyAndValue;
        }
        private void UpdateGclkMutiplier()
        {
            if (Registers == null)
                return;
            GclkMutiplier = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[0].R, 6, 6) != 0;
        }
        private void UpdateTGclkExtendCycleNum()
        {
            if (Registers == null)
                return;
            // Each of these three values takes the full low byte, bits 7 down to 0, of registers
            // 2, 3 and 4 respectively.
            TGclkExtendCycleNum = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[2].V, 7, 0);
        }
        private void UpdateTGclkExTendSequece()
        {
            if (Registers == null)
                return;
            TGclkExTendSequece = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[3].V, 7, 0);
        }
        private void UpdateTMBI515xDhT()
        {
            if (Registers == null)
                return;
            TMBI515xDhT = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[4].V, 7, 0);
        }
        private void UpdateHighGrayCouplingLevel()
        {
            if (Registers == null || HighGrayCouplingLevel_ItemSourse == null)
                return;
            // A 3-bit field, bits 11 to 9 of register 4's .R field, so every possible value 0 to 7
            // has an option.
            var addGclkNum = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.GetBitsValue(Registers[4].R, 11, 9);
            var keyAndValue = HighGrayCouplingLevel_ItemSourse.FirstOrDefault(item => item.Key == addGclkNum);

            if (keyAndValue != null)
                HighGrayCouplingLevel = keyAndValue;
        }

        #endregion
        private void InitPartNumPerRefList()
        {
            // The key is the register bit value and the value is the displayed multiplier.
            RefershMult1_ItemSourse = new ObservableCollection<KeyAndValue>()
            {
                new KeyAndValue { Key = 0, Value = 1 ,DispalyName = 1.ToString()},
                new KeyAndValue { Key = 1, Value = 2 ,DispalyName = 2.ToString()}
            };
        }

        //MBI5253NewB_ND 增加额外的GCLK设置
        private void InitAddedGclkNum()
        {
            // Eight options whose key is the 3-bit register code and whose value is four times
            // that code.
            List<KeyAndValue> highGrayCouplingLevels = new List<KeyAndValue>();
            for (int i = 0; i <= 7; i++)
            {
                highGrayCouplingLevels.Add(new KeyAndValue()
                {
                    Key = i,
                    Value = i * 4,
                    DispalyName = (i * 4).ToString()
                });
            }
            HighGrayCouplingLevel_ItemSourse = new ObservableCollection<KeyAndValue>(highGrayCouplingLevels);
        }
        private void InitGrayDepthList()
        {
            // The key is the single register bit; SaveGrayDepth maps key 0 to 14 and any other key
            // to 13 in CapabilityParam.GrayDepth.
            GrayDepth_ItemSourse = new ObservableCollection<KeyAndValue>()
            {
                new KeyAndValue { Key = 0, Value = 14, DispalyName = "14Bit" },
                new KeyAndValue { Key = 1, Value = 13 ,DispalyName = "13Bit"}
            };
        }

        /// <summary>
        /// Dclk,Gclk相关
        /// </summary>
        #region

        private void InitDclkItemList()
        {
            // Each option is the divider i from 64 down to 4, with a frequency of 125 / i MHz,
            // e.g. 64 → "1.95 MHz" and 4 → "31.25 MHz".
            DclkClock_ItemSourse.Clear();
            var pllMin = (byte)4;

            var pllMax = (byte)64;

            var list = new List<KeyAndValue>();
            var list2 = new List<string>();

            for (int i = pllMax; i >= pllMin; i--)
            {
                var freq = 125 / (float)i;
                var freqString = freq.ToString("f2");
                // Drops a divider whose two-decimal text repeats an earlier one, so for equal text
                // the larger divider is kept.
                if (list2.Contains(freqString))
                    continue;
                // Here the value is the formatted string; the Gclk list stores the float instead.
                list.Add(new KeyAndValue { Key = i, Value = freqString, DispalyName = freqString + " MHz" });
                list2.Add(freqString);
            }
            DclkClock_ItemSourse = new ObservableCollection<KeyAndValue>(list);
        }


        private void InitGclkPhaseItemList()
        {
            if (_receiverCard == null)
                return;

            // The previous phase is read before the list is rebuilt, so it can be clamped to the
            // new range.
            var gclkPhaseBefore = (int)_receiverCard.ConstData.CapabilityParam.GclkPhase;
            var list = new List<int>();
            // Phases run from 0 to GclkUnitCycle − 1, e.g. unit cycle 8 gives 0 to 7.
            for (int i = 0; i < _receiverCard.ConstData.CapabilityParam.GclkUnitCycle; i++)
            {
                list.Add(i);
            }
            GclkPhase_ItemSourse = new ObservableCollection<int>(list);

            if (gclkPhaseBefore > GclkPhase_ItemSourse[GclkPhase_ItemSourse.Count - 1])
                gclkPhaseBefore = GclkPhase_ItemSourse[GclkPhase_ItemSourse.Count - 1];

            // Assigning through the property (not the field) saves the clamped phase back to the
            // receiver card when it changed.
            GclkPhase = GclkPhase_ItemSourse.FirstOrDefault(x => x == gclkPhaseBefore);
        }

        private void InitGclkItemList()
        {
            var pllMin = (byte)4;
            var pllMax = (byte)64;
            GclkFreq_ItemSourse.Clear();


            var list = new List<KeyAndValue>();
            var list2 = new List<string>();
            for (int i = pllMax; i >= pllMin; i--)
            {
                var freq = 125 / (float)i;
                var freqString = freq.ToString("f2");
                if (list2.Contains(freqString))
                    continue;
                // Same divider list as InitDclkItemList, but with the numeric frequency as the
                // value.
                list.Add(new KeyAndValue { Key = i, Value = freq, DispalyName = freqString + " MHz" });
                list2.Add(freqString);
            }
            GclkFreq_ItemSourse = new ObservableCollection<KeyAndValue>(list);
        }

        /// <summary>
        /// Dclk相位
        /// </summary>
        public void InitDclkPhaseItemList()
        {
            if (_receiverCard == null)
                return;
            var list = new List<int>();
            var DclkPhaseBefore = (int)_receiverCard.ConstData.CapabilityParam.DclkPhase;

            // The phase range is 0 to DclkUnitCycle − 1, taken from the value SaveDclkFreq stored.
            for (byte i = 0; i < _receiverCard.ConstData.CapabilityParam.DclkUnitCycle; i++)
            {
                list.Add(i);
            }
            DclkPhase_ItemSourse = new ObservableCollection<int>(list);

            //防错 重写赋值
            if (DclkPhaseBefore > DclkPhase_ItemSourse[DclkPhase_ItemSourse.Count - 1])
                DclkPhaseBefore = DclkPhase_ItemSourse[DclkPhase_ItemSourse.Count - 1];

            // Sets the field directly and only notifies, so unlike the Gclk path nothing is
            // written back to the receiver card here.
            _dclkPhase = DclkPhase_ItemSourse.FirstOrDefault(x => x == DclkPhaseBefore);

            RaisePropertyChanged("DclkPhase");
        }
        #endregion

        /// <summary>
        /// Registers, Chip and FrequencyModel must be set before anything else, because every
        /// update and save method checks them.
        /// </summary>
        public override void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            Registers = regs;
            Chip = chipTemp;
            this.FrequencyModel = frequencyModel;
            // Option lists are built only on the first call; later calls reuse them and only
            // reread values.
            if (isFirst)
            {
                InitDclkItemList();
                InitDclkPhaseItemList();

                InitPartNumPerRefList();

                InitGclkItemList();
                InitGclkPhaseItemList();

                InitGrayDepthList();

                InitAddedGclkNum();
            }

            // Runs after the lists exist, since each update looks its value up in them, and before
            // the final recalculation.
            UpdateReceiverCardToUIParam();
            UpdateCapability();
        }

        public override void SaveUIParamToReceiverCard()
        {
            // Writes every setting, even unchanged ones, to both the local Registers list and the
            // receiver card.
            SaveDclkFreq();
            SaveDclkPhase();
            SaveDclkHighRatio();

            SaveGrayDepth();
            SaveRefershMult();

            SaveGclkFreq();
            SaveGclkPhase();
            SaveGclkDuty();
            SaveGclkMutiplier();

            SaveTMBI515xDhT();

            SaveTGclkExTendSequece();
            SaveTGclkExtendCycleNum();
            SaveHighGrayCouplingLevel();

            // Repeats what the three save methods do, so these CapabilityParam fields are still
            // set when Registers is null and those methods return early.
            _receiverCard.ConstData.CapabilityParam.LowAshCompensationOne = TMBI515xDhT;
            _receiverCard.ConstData.CapabilityParam.GradualTransitionOptimizationH = TGclkExtendCycleNum;
            _receiverCard.ConstData.CapabilityParam.GradualTransitionOptimizationL = TGclkExTendSequece;
        }

        #region 保存UI值至接收卡方法集合
        /// <summary>
        /// Dclk,Gclk相关
        /// </summary>
        #region
        private void SaveDclkFreq()
        {
            if (DclkClock == null || _receiverCard == null)
                return;
            // The selected Key is the divider itself, not a frequency in MHz.
            _receiverCard.ConstData.CapabilityParam.DclkUnitCycle = (uint)DclkClock.Key;
        }

        private void SaveDclkPhase()
        {
            if (_receiverCard == null)
                return;
            _receiverCard.ConstData.CapabilityParam.DclkPhase = (uint)DclkPhase;
        }

        private void SaveDclkHighRatio()
        {
            if (_receiverCard == null || Registers == null)
                return;
            // Writes the same bits to the local register list and then to the receiver card's
            // registers.
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, ChipCommon.Interfaces.RGBType.All, 0, 6, 0, (uint)DclkDuty);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.All, 0, 6, 0, (uint)DclkDuty);

            // High time is the unit cycle scaled by the duty, truncated, e.g. 16 × 50 / 100 = 8,
            // and 10 × 33 / 100 = 3.3 → 3.
            _receiverCard.ConstData.CapabilityParam.DclkHigh = (uint)(_receiverCard.ConstData.CapabilityParam.DclkUnitCycle * DclkDuty / 100f);
        }

        private void SaveHighGrayCouplingLevel()
        {
            if (_receiverCard == null || Registers == null || highGrayCouplingLevel == null)
                return;
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, ChipCommon.Interfaces.RGBType.AllSame, 4, 11, 9, (uint)highGrayCouplingLevel.Key);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.AllSame, 4, 11, 9, (uint)highGrayCouplingLevel.Key);
        }
        #endregion

        private void SaveGrayDepth()
        {
            if (_receiverCard == null || Registers == null || GrayDepth == null)
                return;
            // Stores the bit depth itself (14 or 13), while the register receives the key bit.
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)(GrayDepth.Key == 0 ? 14 : 13);
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, ChipCommon.Interfaces.RGBType.AllSame, 0, 7, 7, (uint)GrayDepth.Key);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.AllSame, 0, 7, 7, (uint)GrayDepth.Key);
        }

        private void SaveRefershMult()
        {
            if (_receiverCard == null || Registers == null || RefershMult1 == null)
                return;
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, ChipCommon.Interfaces.RGBType.AllSame, 1, 10, 10, (uint)RefershMult1.Key);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.AllSame, 1, 10, 10, (uint)RefershMult1.Key);
        }

        public void SaveGclkFreq()
        {
            if (GclkFreq == null || _receiverCard == null)
                return;
            _receiverCard.ConstData.CapabilityParam.GclkUnitCycle = (uint)GclkFreq.Key;
        }

        public void SaveGclkPhase()
        {
            if (_receiverCard == null)
                return;
            _receiverCard.ConstData.CapabilityParam.GclkPhase = (uint)GclkPhase;
        }

        private void SaveGclkDuty()
        {
            if (_receiverCard == null || Registers == null)
                return;
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, ChipCommon.Interfaces.RGBType.All, 1, 6, 0, (uint)GclkDuty);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.All, 1, 6, 0, (uint)GclkDuty);

            var gclkUnitCycle = _receiverCard.ConstData.CapabilityParam.GclkUnitCycle;
            // Integer math truncates, e.g. duty 50 with unit cycle 10 gives 5; duty 100 gives 10,
            // which the next line caps at 9.
            byte gclkHigh = Convert.ToByte(GclkDuty * (long)gclkUnitCycle / 100L);
            // Caps the high time at unit cycle − 1 so it stays below the full period.
            gclkHigh = (byte)Math.Min((uint)gclkHigh, gclkUnitCycle - 1u);
            _receiverCard.ConstData.CapabilityParam.GclkHigh = gclkHigh;
        }

        private void SaveGclkMutiplier()
        {
            if (_receiverCard == null || Registers == null)
                return;
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, ChipCommon.Interfaces.RGBType.AllSame, 0, 6, 6, (uint)(GclkMutiplier ? 1 : 0));
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.AllSame, 0, 6, 6, (uint)(GclkMutiplier ? 1 : 0));
        }

        private void SaveTMBI515xDhT()
        {
            if (_receiverCard == null || Registers == null)
                return;
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, ChipCommon.Interfaces.RGBType.All, 4, 6, 0, TMBI515xDhT);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.All, 4, 6, 0, TMBI515xDhT);
            _receiverCard.ConstData.CapabilityParam.LowAshCompensationOne = TMBI515xDhT;
        }

        private void SaveTGclkExTendSequece()
        {
            if (_receiverCard == null || Registers == null)
                return;
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, ChipCommon.Interfaces.RGBType.All, 3, 7, 0, TGclkExTendSequece);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.All, 3, 7, 0, TGclkExTendSequece);
            _receiverCard.ConstData.CapabilityParam.GradualTransitionOptimizationL = TGclkExTendSequece;
        }

        private void SaveTGclkExtendCycleNum()
        {
            if (_receiverCard == null || Registers == null)
                return;
            ChipCommon.Helper.WriteRegisterHelper.WriteRegister(Registers, ChipCommon.Interfaces.RGBType.All, 2, 7, 0, TGclkExtendCycleNum);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(_receiverCard, ChipCommon.Interfaces.RGBType.All, 2, 7, 0, TGclkExtendCycleNum);
            _receiverCard.ConstData.CapabilityParam.GradualTransitionOptimizationH = TGclkExtendCycleNum;
        }
        #endregion

        /// <summary>
        /// Recalculates only when the card has module infos and the passed frequency equals the
        /// model's FixedValue; SyncRegisterData runs first so the calculator sees current register
        /// contents.
        /// </summary>
        public override void RegisterUpdateCapability(float vsfreq = -1)
        {
            if (_receiverCard.ConstData.CabinetConstructionInfo == null ||
                _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos == null ||
                vsfreq != FrequencyModel.FixedValue)
                return;
            SyncRegisterData();
            UpdateCapability();
        }

        /// <summary>
        /// 对MBI5253NewB_ND中的ScanCount而言，截取ScanCount的12~8
        /// </summary>
        /// <param name="registers"></param>
        /// <param name="index"></param>
        /// <param name="startBit">起始bit位</param>
        /// <param name="endBit">截止bit位</param>
        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            // Always uses register 0, bits 12 to 8, whatever arguments the caller passes.
            base.SetScanCountToRegister(registers, 0, 12, 8);
        }

        public override AddFrequencyModel GetFrequencyModel()
        {
            // The cast requires the currently selected chip to be Chip_MBI5253NewB_ND; any other
            // type throws InvalidCastException.
            var chip = (Chip_MBI5253NewB_ND)ConstValue.NowSelectChipCommon;
            var cardIndex = chip.CardParam.IndexOf(this);
            // Returns null when this instance is not in CardParam or has no matching default
            // entry.
            if (cardIndex < 0 || cardIndex >= chip.FrequencyDefaults.Count)
                return null;
            return chip.FrequencyDefaults[cardIndex];
        }

        public override void UpdateCapability(float vsfreq = -1)
        {
            // Frame frequency priority: the argument unless it is −1, then
            // FrequencyModel.FixedValue, then 60.
            var vsFreq = 60.0f;
            if (!(Chip != null && _receiverCard != null) || Registers == null)
                return;

            if (FrequencyModel != null)
            {
                vsFreq = FrequencyModel.FixedValue;
            }
            if (vsfreq != -1)
            {
                vsFreq = vsfreq;
            }

            // The calculator writes its results into _receiverCard's CapabilityParam, which the
            // lines below read.
            _caculator.UpdateCapability<Nova.DMLayer.Common.ModuleChipType>(new object[] { _receiverCard, vsFreq, false });

            try
            {
                // E.g. RefNumPerVs 12 at 60 Hz gives 720.
                RefreshRate = (int)(_receiverCard.ConstData.CapabilityParam.RefNumPerVs * vsFreq);
                // The guard reads the constant data captured at construction, while the displayed
                // value is taken from _receiverCard.
                if (_receiverConstData.CapabilityParam.BrightEfficiency > 0)
                {
                    // Shown as a percentage with two decimals, e.g. 0.8567 becomes 85.67.
                    BrightEfficiency = decimal.Parse((_receiverCard.ConstData.CapabilityParam.BrightEfficiency * 100).ToString("f2"));
                }
            }
            catch (DivideByZeroException ex)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo
                {
                    Caption = "计算参数错误",
                    Content = "Function = UpdateCapability, Exception=" + ex.StackTrace,
                    ErrLevel = Common.Log.ErrLevel.Critical
                });
            }
            SetControlStatus();
        }
        public override void SetControlStatus()
        {
            // Error marking is skipped while sending is in progress.
            if (CommonConstValue.Instance.IsSending)
                return;
            SetControlRed();
        }

        public void SetControlRed()
        {
            // Both combo boxes are found by name in the Clock group; if either is missing, nothing
            // is marked.
            var dp = Nova.PDLayer.Plugins.ChipCommon.ExpandHelper.FindFrequencyControl("DclkClock", ChipCommon.Enums.FreqyencyGroupEnum.Clock) as Nova.SampleFrameWork.UI.Wpf.Controls.NovaComboBox;
            var Gclkfreq = Nova.PDLayer.Plugins.ChipCommon.ExpandHelper.FindFrequencyControl("GclkFreq", ChipCommon.Enums.FreqyencyGroupEnum.Clock) as Nova.SampleFrameWork.UI.Wpf.Controls.NovaComboBox;
            if (GclkFreq == null || DclkClock == null || dp == null || Gclkfreq == null || _receiverCard == null || FrequencyModel == null)
                return;

            var gclk = 125f / GclkFreq.Key;
            var dclk = 125f / DclkClock.Key;
            // Equivalent to DclkKey / GclkKey < 0.2, e.g. Gclk divider 64 (1.95 MHz) with Dclk
            // divider 8 (15.63 MHz) gives 0.125, which is an error.
            var gclkError = (gclk / dclk) < 0.2;
            // Also marks Gclk when the per-scan Gclk total computed by the calculator is below the
            // required count.
            var gclkCountError = _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan <
                                 _receiverCard.ConstData.CapabilityParam.GclkCountPerScan;
            Gclkfreq.IsError = gclkError || gclkCountError;

            // Dclk is marked when 125 / divider is below the calculator's minimum for the model's
            // fixed frame frequency.
            var minTotalLine = _caculator.GetDclkFreMin(_receiverCard, FrequencyModel.FixedValue);
            dp.IsError = ((125f / DclkClock.Key) < minTotalLine);
        }
        public static bool IsItemSourceNullOrEmpty<T>(ObservableCollection<T> itemSource)
        {
            // Treats both a missing and an empty source as needing a rebuild.
            return (itemSource == null || itemSource.Count <= 0);
        }
    }
}
