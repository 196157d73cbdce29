/*
 * Presents the C8485 chip's clock and gray-scale settings as bindable properties and keeps them in
 * step with a shared receiver card. Most setters write their value into the card's capability
 * parameters, or into bit fields of a register group on both the card and the selected chip. They
 * then rerun UpdateCapability, which recalculates gray depth, refresh rate and bright efficiency.
 * Init or Update binds the chip and frequency model, builds the option lists on a first Init, and
 * reads the card back into the properties through UpdateReceiverCardToUIParam;
 * SaveUIParamToReceiverCard writes everything the other way. CheckData then marks the frequency
 * controls found through ExpandHelper as errors when the computed values pass their limits.
 */
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Model;
using Common.Controls;
using DMCommon.Common;
using DMCommon.ModuleScanType;
using DMCommon.ObjectContainer;
using DMCommon.ScanBoardObject;
using DMCommon.TotalRunningObject;
using GalaSoft.MvvmLight;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.CabinetObject;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.UI.Wpf.Controls;
using Nova.SILayer.HardwareWrapper.HardwareManager;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Chip_C8485_Pro.Helpers;
using Chip_C8485_Pro.SupportFrequency2_1;
using LangStrResource;
using Nova.DMLayer.Common;
using System.Windows;

namespace Chip_C8485_Pro.SupportFrequency
{
    /// <summary>
    /// Capability view model for the C8485 chip; the attribute carries the type name of the
    /// extension control tied to it.
    /// </summary>
    [ChipChildAttribute("Chip_C8485_Pro.ExtendProperties.UC_C8485_Extend")]
    public class Chip_C8485_Capability : Chip_CapabilityBase
    {
        #region 属性列表

        /// <summary>
        /// Its FixedValue is the frame rate UpdateCapability multiplies into the refresh rate;
        /// while it is null, 60 is used.
        /// </summary>
        public AddFrequencyModel FrequencyModel { get; set; }

        #endregion 属性列表

        /// <summary>
        /// Bound by Init or Update; while it is null, register writes reach only the receiver card
        /// and the capability calculator is given 60 instead of the frame rate.
        /// </summary>
        private Chip_C8485 Chip = null;

        /// <summary>
        /// 接收卡对象实例
        /// </summary>
        private ReceiverCard receiverCard = CommonConstValue.Instance.ReceiverCardInstance;

        /// <summary>
        /// The static language event is removed before it is added, so this instance holds at most
        /// one subscription; ClearReferences removes it again so the static event no longer keeps
        /// the object alive.
        /// </summary>
        public Chip_C8485_Capability()
        {
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
            Common.Params.ConstValue.SwitchLanguage += UpdateLanguage;
        }

        /// <summary>
        /// 用于将扩展芯片解绑释放UI，防止内存泄漏
        /// </summary>
        public void ClearReferences()
        {
            // After this the receiver-card null checks make the save and update methods that have
            // them return at once.
            this.receiverCard = null;
            this.Chip = null;
            this.FrequencyModel = null;
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
        }

        /// <summary>
        /// 参考时钟
        /// </summary>
        private ObservableCollection<KeyAndValue> _dclkClock_ItemSourse;

        /// <summary>
        /// Drive clock choices built by InitDclkClockItemSourse; the Key is the divider stored as
        /// DclkUnitCycle and the Value is the formatted frequency.
        /// </summary>
        public ObservableCollection<KeyAndValue> DclkClock_ItemSourse
        {
            get
            {
                return _dclkClock_ItemSourse;
            }
            set
            {
                _dclkClock_ItemSourse = value;
                base.RaisePropertyChanged("DclkClock_ItemSourse");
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
                // The incoming item is resolved by Key to the instance inside the list, so the
                // bound selection stays an element of the current source even when a copy is
                // passed in.
                if (value == null || DclkClock_ItemSourse == null)
                    return;
                _dclkClock = DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                base.RaisePropertyChanged("DclkClock");

                // Saving comes first because the gray clock and the duty limits below both read
                // the DclkUnitCycle that SaveDclkClock has just stored.
                SaveDclkClock();
                UpdateGclkClock();

                // Duty limits depend on the divider: with DclkUnitCycle 5 the maximum is
                // (int)(4*100/5) = 80 and the minimum is (int)(100/5) = 20; with 64 they are 98
                // and 1.
                var item = ExpandHelper.FindFrequencyControl("DclkDuty", FreqyencyGroupEnum.CHIP) as NovaNumberField;
                if (item != null)
                {
                    //设置数据上下限
                    NovaNumFiledControlOperation.SetControlMaxValue(item,
                       (decimal)(int)(((receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1.0) * 100.0) / receiverCard.ConstData.CapabilityParam.DclkUnitCycle));
                    NovaNumFiledControlOperation.SetControlMinValue(item,
                       (decimal)(int)
                                (100.0 / receiverCard.ConstData.CapabilityParam.DclkUnitCycle));
                }
                // There is no equality check, so re-selecting the same clock still reruns the
                // save, limit and capability chain.
                UpdateCapability();
            }
        }

        /// <summary>
        /// 初始化驱动时钟信息
        /// </summary>
        private void InitDclkClockItemSourse()
        {
            if (DclkClock_ItemSourse != null)
            {
                DclkClock_ItemSourse.Clear();
            }
            // Dividers run from 4 to 64 against the 125 reference; the 125/i result is formatted
            // to one decimal place.
            byte minValue = 4;
            byte maxValue = 64;
            //这个值为基准时钟
            var jzFreq = 125f;
            var collect = new List<KeyAndValue>();
            var cacheDclk = new List<string>();
            // Counting down from 64 keeps the first divider for each displayed string: 125/64
            // gives "2.0", 63, 62 and 61 also give "2.0" and are skipped, and 60 gives "2.1".
            for (int i = maxValue; i >= minValue; i--)
            {
                var v1 = jzFreq / i;
                var v2 = v1.ToString("f1");
                if (!cacheDclk.Contains(v2))
                {
                    collect.Add(new KeyAndValue()
                    {
                        Key = i,
                        Value = v2,
                        DispalyName = v2 + " MHz"
                    });
                    cacheDclk.Add(v2);
                }
            }
            DclkClock_ItemSourse = new ObservableCollection<KeyAndValue>(collect);
        }

        /// <summary>
        /// Selects the list entry whose Key equals the stored DclkUnitCycle; going through the
        /// setter also saves the clock and refreshes the phase list, gray clock and capability.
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
                    base.RaisePropertyChanged("DclkClock");
                    break;
                }
            }
            // The setter ignores null, so this fallback to the first entry (divider 64) only
            // applies when nothing has been selected yet.
            if (DclkClock == null)
            {
                DclkClock = DclkClock_ItemSourse[0];
                base.RaisePropertyChanged("DclkClock");
            }
        }

        /// <summary>
        /// Stores the divider, rebuilds the phase list for it and keeps the stored phase when it
        /// still fits.
        /// </summary>
        private void SaveDclkClock()
        {
            if (receiverCard == null || DclkClock == null)
                return;
            receiverCard.ConstData.CapabilityParam.DclkUnitCycle = (uint)DclkClock.Key;
            InitDclkPhaseItemSourse();
            bool sflag = false;
            for (int i = 0; i < _dclkPhase_ItemSourse.Count; i++)
            {
                if (_dclkPhase_ItemSourse[i] == receiverCard.ConstData.CapabilityParam.DclkPhase)
                {
                    DclkPhase = _dclkPhase_ItemSourse[i];
                    base.RaisePropertyChanged("DclkPhase");
                    sflag = true;
                    break;
                }
            }
            // When the stored phase is too large for the new divider, the last entry
            // (DclkUnitCycle - 1) is used: phase 6 becomes 4 after a change to divider 5. The
            // backing field is set directly, so the DclkPhase setter's save and recalculation are
            // skipped.
            if (!sflag)
            {
                _dclkPhase = _dclkPhase_ItemSourse[_dclkPhase_ItemSourse.Count - 1];
                base.RaisePropertyChanged("DclkPhase");
            }
            // Writes the phase back so the card never holds a phase outside 0 to DclkUnitCycle -
            // 1.
            receiverCard.ConstData.CapabilityParam.DclkPhase = (uint)DclkPhase;
        }

        /// <summary>
        /// 驱动时钟相位
        /// </summary>
        private int _dclkPhase = 2;

        /// <summary>
        /// Drive clock phase; a changed value is stored as DclkPhase and the capability is
        /// recalculated.
        /// </summary>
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
                base.RaisePropertyChanged("DclkPhase");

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
                base.RaisePropertyChanged("DclkPhase_ItemSourse");
            }
        }

        /// <summary>
        /// 初始化驱动时钟相位数据源
        /// </summary>
        private void InitDclkPhaseItemSourse()
        {
            if (receiverCard == null)
                return;
            // Valid phases run from 0 to DclkUnitCycle - 1, so divider 5 yields 0, 1, 2, 3, 4.
            List<int> collect = new List<int>();
            for (int i = 0; i < receiverCard.ConstData.CapabilityParam.DclkUnitCycle; i++)
            {
                collect.Add(i);
            }
            DclkPhase_ItemSourse = new ObservableCollection<int>(collect);
        }

        /// <summary>
        /// Same matching as SaveDclkClock, but through the setter, so a changed phase is saved and
        /// recalculated; an unmatched phase falls back to the last entry.
        /// </summary>
        private void UpdateDclkPhase()
        {
            if (receiverCard == null)
                return;
            bool flag = false;
            for (int i = 0; i < _dclkPhase_ItemSourse.Count; i++)
            {
                if (_dclkPhase_ItemSourse[i] == receiverCard.ConstData.CapabilityParam.DclkPhase)
                {
                    DclkPhase = _dclkPhase_ItemSourse[i];
                    flag = true;
                    break;
                }
            }
            if (!flag)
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

        /// <summary>
        /// 驱动时钟占空比
        /// </summary>
        private int _dclkDuty = 50;

        /// <summary>
        /// Drive clock duty in percent; a change stores the ratio and the high count derived from
        /// it, then recalculates the capability.
        /// </summary>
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
                base.RaisePropertyChanged("DclkDuty");

                SaveDclkDuty();
                UpdateCapability();
            }
        }

        /// <summary>
        /// Going through the setter means a changed ratio read from the card is also converted into
        /// DclkHigh.
        /// </summary>
        private void UpdateDclkDuty()
        {
            if (receiverCard == null)
                return;
            DclkDuty = (int)receiverCard.ConstData.CapabilityParam.DclkHighRatio;
        }

        /// <summary>
        /// Turns the percentage into clock units using integer division: duty 50 with divider 5
        /// gives 250/100 = 2, and duty 99 with divider 4 gives 3.
        /// </summary>
        private void SaveDclkDuty()
        {
            if (receiverCard == null)
                return;
            receiverCard.ConstData.CapabilityParam.DclkHighRatio = (uint)DclkDuty;
            byte dutyDclkConut = Convert.ToByte(
                (_dclkDuty * receiverCard.ConstData.CapabilityParam.DclkUnitCycle) / 100);
            // The high count is clamped to DclkUnitCycle - 1, so at least one unit of every cycle
            // stays low.
            dutyDclkConut = (byte)Math.Min((uint)dutyDclkConut, receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1);
            receiverCard.ConstData.CapabilityParam.DclkHigh = (uint)dutyDclkConut;
        }

        private ObservableCollection<KeyAndValue> drivedDclkMode_ItemSourse;//驱动Dclk模式列表数据源

        public ObservableCollection<KeyAndValue> DrivedDclkMode_ItemSourse
        {
            get
            {
                return drivedDclkMode_ItemSourse;
            }
            set
            {
                drivedDclkMode_ItemSourse = value;
                base.RaisePropertyChanged("DrivedDclkMode_ItemSourse");
            }
        }

        private KeyAndValue drivedDclkMode;

        /// <summary>
        /// Selection is resolved by Key to the list instance; the same object, null, or no source
        /// yet leaves the mode unchanged.
        /// </summary>
        public KeyAndValue DrivedDclkMode
        {
            get
            {
                return drivedDclkMode;
            }
            set
            {
                if (drivedDclkMode == value || value == null || DrivedDclkMode_ItemSourse == null)
                    return;
                drivedDclkMode = DrivedDclkMode_ItemSourse.FirstOrDefault(x => x.Key == value.Key);
                // The drive clock is reselected from the stored divider, which runs its save chain
                // again before the mode bit is written.
                DclkClock = DclkClock_ItemSourse.FirstOrDefault(x => x.Key == receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
                base.RaisePropertyChanged("DrivedDclkMode");
                SaveDrivedDclkModeList();

                UpdateCapability();
            }
        }

        /// <summary>
        /// 刷新语言，将选中的值赋值到新的源中
        /// </summary>
        private void UpdateLanguage()
        {
            // Rebuilds the list with the names for the current language and reselects the item
            // with the same Key. Assigning the backing field skips the save chain, and it relies
            // on a mode already being selected, which Init ensures by reading the card first.
            InitDrivedDclkModeList();
            drivedDclkMode = DrivedDclkMode_ItemSourse.FirstOrDefault(x => x.Key == drivedDclkMode.Key);
            this.RaisePropertyChanged("DrivedDclkMode");
        }

        /// <summary>
        /// 初始化驱动Dclk模式列表
        /// </summary>
        private void InitDrivedDclkModeList()
        {
            // Key 0 is single edge and Key 1 is double edge; the Key is what
            // SaveDrivedDclkModeList writes into the register bit.
            var collect = new ObservableCollection<KeyAndValue>
            {
                new KeyAndValue
                {
                    Key = 0,
                    Value = 1, 
                    DispalyName = LangStrResource.ModeBase.GetLangStrEx("单沿", "chip_SingleEdge")
                },
                new KeyAndValue
                {
                    Key=1,
                    Value = 3,         
                    DispalyName = LangStrResource.ModeBase.GetLangStrEx("双沿", "chip_DoubleEdge")
                }
            };
            DrivedDclkMode_ItemSourse = new ObservableCollection<KeyAndValue>(collect);
        }

        private void SaveDrivedDclkModeList()
        {
            if (receiverCard == null || DrivedDclkMode == null)
                return;
            // The scan board's drive mode is set to 1 whichever mode is chosen; only the register
            // bit records the edge choice.
            receiverCard.Scanboard02Info.DriverDclkMode = 0x01;
            // Bit 5 of register group 1 holds the mode Key.
            SaveValueToreceiverCardAndRegisters(index: 1, startBit: 5, endBit: 5, value: (byte)drivedDclkMode.Key);
        }

        /// <summary>
        /// Reads bit 5 of register group 1's Red value back and selects the mode with that Key.
        /// </summary>
        private void UpdateDriveDclkMode()
        {
            if (receiverCard == null)
                return;
            var value = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Red, 5, 5);
            foreach (KeyAndValue item in DrivedDclkMode_ItemSourse)
            {
                if (item.Key == value)
                {
                    DrivedDclkMode = item;
                    base.RaisePropertyChanged("DrivedDclkMode");
                    break;
                }
            }
            if (DrivedDclkMode == null)
            {
                DrivedDclkMode = DclkClock_ItemSourse[0];
                base.RaisePropertyChanged("DrivedDclkMode");
            }
        }


        /// <summary>
        /// 灰度发光效率
        /// </summary>
        private decimal _brightEfficiency;

        public decimal BrightEfficiency
        {
            get
            {
                return _brightEfficiency;
            }
            set
            {
                // Rounds to two decimals by formatting and parsing back, so 87.456 is shown as
                // 87.46; both steps use the current culture.
                _brightEfficiency = (decimal)float.Parse(value.ToString("f2"));
                base.RaisePropertyChanged("BrightEfficiency");
            }
        }

        private int grayEnable = 0;

        /// <summary>
        /// Adds one bit of gray depth when set to 1. UpdateCapability runs before UpdateGrayEnable,
        /// so the depth it recalculates is what gets stored.
        /// </summary>
        public int GrayEnable
        {
            get
            {
                return grayEnable;
            }
            set
            {
                if (grayEnable == value)
                    return;
                grayEnable = value;
                UpdateCapability();
                UpdateGrayEnable(grayEnable);
                base.RaisePropertyChanged("GrayEnable");
            }
        }

        /// <summary>
        /// Copies the recalculated depth into the card, then puts the enable flag into bit 2 of
        /// register group 5.
        /// </summary>
        private void UpdateGrayEnable(int enabledInt)
        {
            receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)GrayDepth;
            SaveValueToreceiverCardAndRegisters(index: 5, startBit: 2, endBit: 2, value: (byte)enabledInt);
        }

        private int _grayDepth = 14;

        /// <summary>
        /// Display value only: UpdateCapability assigns it, and the setter writes nothing back.
        /// </summary>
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
                base.RaisePropertyChanged("GrayDepth");
            }
        }

        /// <summary>
        /// 低灰性能优化
        /// </summary>
        private int lowGrayOptime = 0;

        /// <summary>
        /// When set to 1 and the depth allows, UpdateCapability moves one bit of gray depth into
        /// the field written to bits 1..0 of register group 1.
        /// </summary>
        public int LowGrayOptime
        {
            get
            {
                return lowGrayOptime;
            }
            set
            {
                if (lowGrayOptime == value)
                    return;
                lowGrayOptime = value;

                UpdateLowGrayOptime(lowGrayOptime);

                UpdateCapability();
                base.RaisePropertyChanged("LowGrayOptime");
            }
        }

        private void UpdateLowGrayOptime(int lowGrayOptime)
        {
            if (receiverCard == null)
            {
                return;
            }
            // This flag lives only in bit 3 of the VRed and V fields of register group 1, not in
            // the RGB fields that SaveValueToreceiverCardAndRegisters writes.
            receiverCard.ConstData.ChipRegisterGroups[1].VRed = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].VRed, 3, 3, (byte)lowGrayOptime);
            if (Chip == null)
            {
                return;
            }
            var registers = this.Chip.Register[this.Chip.SelectIndex];
            if (registers.Registers != null && registers.Registers.Count > 0)
                registers.Registers[1].V = UIntOperation.SetBitsValue(registers.Registers[1].V, 3, 3, (byte)lowGrayOptime);
        }

        /// <summary>
        /// 最大刷新率
        /// </summary>
        private int _refreshRate = 720;

        /// <summary>
        /// Set by UpdateCapability as RefNumPerVs times the frame rate; it has no save step.
        /// </summary>
        public int RefreshRate
        {
            get
            {
                return _refreshRate;
            }
            set
            {
                _refreshRate = value;
                base.RaisePropertyChanged("RefreshRate");
            }
        }

        /// <summary>
        /// 逐行消隐时间
        /// </summary>
        private int _gclkNumTime = 32;

        /// <summary>
        /// Line blanking time; a change is written to the register and the capability is
        /// recalculated.
        /// </summary>
        public int GclkNumTime
        {
            get
            {
                return _gclkNumTime;
            }
            set
            {
                if (_gclkNumTime == value)
                    return;
                _gclkNumTime = value;
                base.RaisePropertyChanged("GclkNumTime");

                SaveLineGclkTime();
                UpdateCapability();
            }
        }

        private void SaveLineGclkTime()
        {
            // Bits 5..0 of register group 0 store the time minus one, so 32 is written as 31 and
            // the field covers 1 to 64.
            SaveValueToreceiverCardAndRegisters(index: 0, startBit: 5, endBit: 0, value: (byte)(_gclkNumTime - 1));
        }

        /// <summary>
        /// 逐行时钟频率
        /// </summary>
        private decimal _gclkClock;

        /// <summary>
        /// Computed by UpdateGclkClock and checked against 200 in CheckData; it is not written to
        /// the card.
        /// </summary>
        public decimal GclkClock
        {
            get
            {
                return _gclkClock;
            }
            set
            {
                _gclkClock = value;
                base.RaisePropertyChanged("GclkNumTime");
            }
        }

        /// <summary>
        /// Gray clock = (125 / DclkUnitCycle) * PLLM / PLLN, rounded to one decimal place. With
        /// divider 5, PLLM 4 and PLLN 2 this is 25 * 4 / 2 = 50.0.
        /// </summary>
        private void UpdateGclkClock()
        {
            if (receiverCard == null)
                return;
            //当前基准时钟要依据驱动时钟状态来赋值
            var jzFreq = 125f / receiverCard.ConstData.CapabilityParam.DclkUnitCycle;

            GclkClock = decimal.Parse(((jzFreq * PLLM * 1.0f) / (PLLN * 1.0f)).ToString("f1"));
            // GclkUnitCycle = 125 divided by the gray clock, truncated by the byte cast: 125 / 50
            // = 2.5 stores 2.
            receiverCard.ConstData.CapabilityParam.GclkUnitCycle = (byte)((125.0f) / ((jzFreq * PLLM) / PLLN));
        }

        /// <summary>
        /// 初始化时钟相位PLLN
        /// </summary>
        private void InitPLLNItemSourse()
        {
            // PLLN choices are 1 to 4, matching the two-bit field written by SavePLLN.
            List<int> collect = new List<int>();
            for (int i = 1; i < 5; i++)
            {
                collect.Add(i);
            }
            PLLN_ItemSourse = new ObservableCollection<int>(collect);
        }

        private ObservableCollection<int> _PLLN_ItemSourse;

        public ObservableCollection<int> PLLN_ItemSourse
        {
            get
            {
                return _PLLN_ItemSourse;
            }
            set
            {
                _PLLN_ItemSourse = value;
                base.RaisePropertyChanged("PLLN_ItemSourse");
            }
        }

        private int _PLLN = 5;

        /// <summary>
        /// A change is stored in the register and recomputes the gray clock and capability.
        /// </summary>
        public int PLLN
        {
            get
            {
                return _PLLN;
            }
            set
            {
                if (_PLLN == value)
                    return;
                _PLLN = value;
                base.RaisePropertyChanged("PLLN");
                SavePLLN();
                UpdateGclkClock();
                UpdateCapability();
            }
        }

        private void SavePLLN()
        {
            // Bits 7..6 of register group 4 hold PLLN - 1, so the values 1 to 4 are written as 0
            // to 3.
            SaveValueToreceiverCardAndRegisters(index: 4, startBit: 7, endBit: 6, value: (byte)(PLLN - 1));
        }

        /// <summary>
        /// Reads bits 7..6 back, adds one and selects the matching entry through the setter; the
        /// first entry is used only when PLLN is still 0.
        /// </summary>
        private void UpdatePLLN()
        {
            if (receiverCard == null)
                return;
            foreach (var item in PLLN_ItemSourse)
            {
                if (item == UIntOperation.GetBitsValue(
                    receiverCard.ConstData.ChipRegisterGroups[4].Red, 7, 6) + 1)
                {
                    PLLN = item;
                    base.RaisePropertyChanged("PLLN");
                    break;
                }
            }
            if (PLLN == 0)
            {
                PLLN = PLLN_ItemSourse[0];
                base.RaisePropertyChanged("PLLN");
            }
        }

        private void InitPLLMItemSourse()
        {
            List<int> collect = new List<int>();
            // PLLM choices are 1 to 16, matching the four-bit field written by SavePLLM.
            for (int i = 0; i < 16; i++)
            {
                collect.Add(i + 1);
            }
            PLLM_ItemSourse = new ObservableCollection<int>(collect);
        }

        private ObservableCollection<int> _PLLM_ItemSourse;

        public ObservableCollection<int> PLLM_ItemSourse
        {
            get
            {
                return _PLLM_ItemSourse;
            }
            set
            {
                _PLLM_ItemSourse = value;
                base.RaisePropertyChanged("PLLM_ItemSourse");
            }
        }

        private int _PLLM;

        /// <summary>
        /// Same chain as PLLN: store the register field, recompute the gray clock, recalculate the
        /// capability.
        /// </summary>
        public int PLLM
        {
            get
            {
                return _PLLM;
            }
            set
            {
                if (_PLLM == value)
                    return;
                _PLLM = value;
                base.RaisePropertyChanged("DLLM");
                SavePLLM();
                UpdateGclkClock();
                UpdateCapability();
            }
        }

        private void SavePLLM()
        {
            // Bits 3..0 of register group 4 hold PLLM - 1, so 16 is written as 15.
            SaveValueToreceiverCardAndRegisters(index: 4, startBit: 3, endBit: 0, value: (byte)(PLLM - 1));
        }

        /// <summary>
        /// Reads bits 3..0 back plus one; the first entry is the fallback while PLLM is still 0.
        /// </summary>
        private void UpdatePLLM()
        {
            if (receiverCard == null)
                return;
            foreach (var item in PLLM_ItemSourse)
            {
                if (item == UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 3, 0) + 1)
                {
                    PLLM = item;
                    base.RaisePropertyChanged("PLLM");
                    break;
                }
            }
            if (PLLM == 0)
            {
                PLLM = PLLM_ItemSourse[0];
                base.RaisePropertyChanged("PLLM");
            }
        }

        /// <summary>
        /// Writes one bit field, from startBit (high) down to endBit (low), with the same value
        /// into the Red, Green and Blue words of the card's register group. When a chip is bound it
        /// writes the matching R, G and B words of the chip's selected register set too, so the
        /// card and the chip stay identical.
        /// </summary>
        private void SaveValueToreceiverCardAndRegisters(int index, byte startBit, byte endBit, byte value)
        {
            if (receiverCard == null)
                return;
            receiverCard.ConstData.ChipRegisterGroups[index].Red = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[index].Red, startBit, endBit, value);
            receiverCard.ConstData.ChipRegisterGroups[index].Green = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[index].Green, startBit, endBit, value);
            receiverCard.ConstData.ChipRegisterGroups[index].Blue = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[index].Blue, startBit, endBit, value);

            if (Chip == null)
            {
                return;
            }

            var registers = this.Chip.Register[this.Chip.SelectIndex];
            // An empty register list leaves the chip side untouched; only the card is updated.
            if (registers.Registers != null && registers.Registers.Count > 0)
            {
                registers.Registers[index].R = UIntOperation.SetBitsValue(registers.Registers[index].R, startBit, endBit, value);
                registers.Registers[index].G = UIntOperation.SetBitsValue(registers.Registers[index].G, startBit, endBit, value);
                registers.Registers[index].B = UIntOperation.SetBitsValue(registers.Registers[index].B, startBit, endBit, value);
            }
        }

        public override void RegisterUpdateCapability(float vsfreq = -1)
        {
            // This chip only reports that the call is unsupported and changes nothing.
            Console.WriteLine("no support");
        }

        /// <summary>
        /// Marks frequency controls as errors and raises change notices so their text is redrawn;
        /// controls that are not found are skipped.
        /// </summary>
        private void CheckData()
        {
            var item1 = ExpandHelper.FindFrequencyControl("BrightEfficiency", FreqyencyGroupEnum.CHIP) as NovaTextBlock;
            var item2 = ExpandHelper.FindFrequencyControl("RefreshRate", FreqyencyGroupEnum.CHIP) as NovaTextBlock;
            var item3 = ExpandHelper.FindFrequencyControl("GclkClock", FreqyencyGroupEnum.CHIP) as NovaTextBlock;
            var item4 = ExpandHelper.FindFrequencyControl("GclkNumTime", FreqyencyGroupEnum.CHIP) as NovaTextBlock;
            var item5 = ExpandHelper.FindFrequencyControl("GclkClock", FreqyencyGroupEnum.CHIP) as NovaTextBlock;
            // The refresh-rate and gray-clock controls are flagged when the gray clock units
            // available per scan are fewer than the units required.
            if (item2 != null)
            {
                item2.IsError = this._receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan < this._receiverCard.ConstData.CapabilityParam.GclkCountPerScan;
            }
            if (item3 != null)
            {
                item3.IsError = this._receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan < this._receiverCard.ConstData.CapabilityParam.GclkCountPerScan;
            }
            if (item4 != null)
            {
                item4.IsError = this._receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan < this._receiverCard.ConstData.CapabilityParam.GclkCountPerScan;
            }
            if (item5 != null)
            {
                item5.IsError = this.GclkClock > 200;
            }
            if (item1 != null)
            {
                item1.IsError = this.BrightEfficiency > 100;
                base.RaisePropertyChanged("BrightEfficiency");
            }
            base.RaisePropertyChanged("RefreshRate");
            base.RaisePropertyChanged("GclkClock");
            base.RaisePropertyChanged("GclkNumTime");
            base.RaisePropertyChanged("BrightEfficiency");


            var deepthItem = ExpandHelper.FindFrequencyControl("GrayDepth", FreqyencyGroupEnum.CHIP) as NovaTextBlock;
            if (deepthItem == null)
                return;
            // A depth above 14 is an error, except exactly 15 while GrayEnable is 1, the one extra
            // bit that option adds.
            if (this.GrayDepth > 14)
            {
                deepthItem.IsError = true;
                if (grayEnable == 1 && this.GrayDepth == 15) { deepthItem.IsError = false; }
            }
            else
            {
                deepthItem.IsError = false;
            }
            deepthItem.DescWidth = new GridLength(100);
            // The unit text shows MaxGamma + 1, so a MaxGamma of 16383 reads "Bit
            // (GammaMax:16384)".
            deepthItem.Unit = string.Format("Bit (GammaMax:{0})", receiverCard.ConstData.CapabilityParam.MaxGamma + 1);
        }

        /// <summary>
        /// Binds the chip and model and builds the option lists only on a first call. Later calls
        /// reuse the existing lists and just reload the values.
        /// </summary>
        public override void Init(object chipTemp, List<ChipCommon.Model.Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            Chip = (Chip_C8485)chipTemp;
            FrequencyModel = frequencyModel;
            if (isFirst)
            {
                InitDclkClockItemSourse();
                InitDclkPhaseItemSourse();
                InitDrivedDclkModeList();
                InitPLLNItemSourse();
                InitPLLMItemSourse();
            }
            // The card is read before UpdateLanguage because that method reselects the mode by the
            // Key of the one already chosen.
            UpdateReceiverCardToUIParam();
            UpdateLanguage();
            UpdateCapability();
        }

        /// <summary>
        /// Rebinds to the currently selected chip and the given model, then reloads the values from
        /// the card and recalculates.
        /// </summary>
        public void Update(ReceiverCard receiver, AddFrequencyModel model)
        {
            Chip = (Chip_C8485)ChipCommon.ConstValue.NowSelectChipCommon;
            FrequencyModel = model;

            UpdateReceiverCardToUIParam();
            UpdateCapability();
        }

        /// <summary>
        /// Order matters: the drive clock must be selected before the phase, because selecting it
        /// rebuilds the phase list, and PLLM and PLLN are read before the gray clock is computed
        /// from them.
        /// </summary>
        public override void UpdateReceiverCardToUIParam()
        {
            base.UpdateReceiverCardToUIParam();
            UpdateDriveDclkMode();
            UpdateDclkClock();
            UpdateDclkPhase();
            UpdateDclkDuty();
            UpdatePLLM();
            UpdatePLLN();
            UpdateGclkClock();
            if (Chip != null)
            {
                var registers = Chip.Register[Chip.SelectIndex];
                if (registers.Registers != null && registers.Registers.Count > 1)
                {
                    // Gray enable, low-gray optimisation and line blanking time are read from the
                    // chip's register set, not the card; the blanking field is stored minus one,
                    // so one is added back.
                    GrayEnable = (int)UIntOperation.GetBitsValue(registers.Registers[5].R, 2, 2);
                    LowGrayOptime = (int)UIntOperation.GetBitsValue(registers.Registers[1].V, 3, 3);
                    GclkNumTime = (int)UIntOperation.GetBitsValue(registers.Registers[0].R, 5, 0) + 1;
                }
            }
        }

        /// <summary>
        /// Writes the current selections back to the card and the registers in the same bit
        /// positions they are read from.
        /// </summary>
        public override void SaveUIParamToReceiverCard()
        {
            base.SaveUIParamToReceiverCard();
            SaveDclkClock();
            SaveDclkDuty();
            SavePLLM();
            SavePLLN();
            SaveLineGclkTime();
            SaveDrivedDclkModeList();
        }

        /// <summary>
        /// CardParam and FrequencyDefaults are parallel lists on the selected chip, so this
        /// instance's position in the first indexes its model in the second; null when the instance
        /// is not listed.
        /// </summary>
        public AddFrequencyModel GetFrequencyModel()
        {
            var tempChip = (Chip_C8485)ChipCommon.ConstValue.NowSelectChipCommon;
            var tempIndex = tempChip.CardParam.IndexOf(this);
            if (tempIndex < 0)
            {
                return null;
            }
            var tempFrequencyModel = tempChip.FrequencyDefaults[tempIndex];
            return tempFrequencyModel;
        }

        public override void SetScanCountToRegister(List<ChipCommon.Model.Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            if (registers == null || registers.Count < 1)
            {
                return;
            }
            // Stores the module scan count minus one: the low part goes to bits 11..6 of register
            // 0 and the value shifted right by six goes to bit 2 of register 1, so a scan count of
            // 80 gives 79 and a high part of 1.
            var refValue = (byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleScanType - 1;
            ChipCommon.Helper.WriteRegisterHelper.SaveRegister(_receiverCard, registers, ChipCommon.Interfaces.RGBType.RGB, 0, 11, 6, (uint)refValue);
            ChipCommon.Helper.WriteRegisterHelper.SaveRegister(_receiverCard, registers, ChipCommon.Interfaces.RGBType.RGB, 1, 2, 2, (uint)refValue >> 6);
        }

        /// <summary>
        /// The frame rate is 60 by default, replaced by FrequencyModel.FixedValue when a model is
        /// bound and by vsfreq when it is positive.
        /// </summary>
        public override void UpdateCapability(float vsfreq = -1f)
        {
            var freq = 60f;
            if (FrequencyModel != null)
            {
                freq = FrequencyModel.FixedValue;
            }
            if (receiverCard == null)
                return;

            if (vsfreq > 0)
            {
                freq = vsfreq;
            }
            var tempCaculator = new Chip_C8485_Pro.SupportFrequency2_1.Chip_C8485_Caculator();
            // The calculator fills the card's capability parameters; without a bound chip it is
            // given 60 rather than the chosen rate.
            var flag = Chip == null ? 60f : freq;
            tempCaculator.UpdateCapability<ModuleChipType>(receiverCard, flag, false);

            var orgGrayDepth = _receiverCard.ConstData.CapabilityParam.GrayDepth;
            // Depth below 14 left over from the calculator becomes the value written to bits 1..0
            // of register group 1.
            var orgFgSel = 14 - _receiverCard.ConstData.CapabilityParam.GrayDepth;
            //多余的深度，可以分配给fgsel
            var item1 = ExpandHelper.FindFrequencyControl("LowGrayOptime", FreqyencyGroupEnum.CHIP) as NovaCheckBox;
            if (item1 != null)
            {
                // The low-gray option can only be used when the calculated depth is above 11.
                item1.IsEnabled = orgGrayDepth > 11;
            }
            if (grayEnable == 1)
            {
                orgGrayDepth = (uint)(orgGrayDepth + 1);
            }
            // Example: a calculated depth of 13 gives a field of 1; GrayEnable raises the depth to
            // 14, then the low-gray option lowers it to 13 and raises the field to 2.
            if (LowGrayOptime == 1 && orgGrayDepth > 11)
            {
                orgGrayDepth = (uint)(orgGrayDepth - 1);
                orgFgSel = (uint)(orgFgSel + 1);
            }
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)orgGrayDepth;
            GrayDepth = (int)_receiverCard.ConstData.CapabilityParam.GrayDepth;
            SaveValueToreceiverCardAndRegisters(index: 1, startBit: 1, endBit: 0, value: (byte)orgFgSel);

            // MaxGamma becomes 2^depth - 1, capped at 65535: a depth of 13 gives 8191. Without
            // either option the calculator's value is kept.
            if (grayEnable == 1 || LowGrayOptime == 1)
            {
                _receiverCard.ConstData.CapabilityParam.MaxGamma =
                     Math.Pow(2, orgGrayDepth) - 1 > 65535 ? 65535 :
                     (uint)(Math.Pow(2, orgGrayDepth) - 1);
            }


            // The refresh rate is scans per frame times the frame rate; 12 scans at 60 give 720.
            RefreshRate = (int)(receiverCard.ConstData.CapabilityParam.RefNumPerVs * freq);
            BrightEfficiency = (decimal)(receiverCard.ConstData.CapabilityParam.BrightEfficiency * 100);
            CheckData();
            // The base class is given the same rate the calculator used, 60 when no chip is bound.
            base.UpdateCapability(flag);
        }

        /// <summary>
        /// Recomputes the error marks and redraws the dependent controls.
        /// </summary>
        public override void SetControlStatus()
        {
            CheckData();
        }
    }
}
