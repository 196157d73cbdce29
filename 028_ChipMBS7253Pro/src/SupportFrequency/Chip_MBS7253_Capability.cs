/*
 * Exposes the MBS7253 chip timing settings as bindable properties and keeps them in step with two
 * register stores: the chip register groups in the receiver card's ConstData and the Registers
 * list. Each setter packs its value into a register bit field, raises change notification, and
 * usually ends in UpdateCapability. UpdateCapability runs the shared calculator, recomputes
 * refresh rate, brightness efficiency, PLL and GCLK figures, writes the blank-send count and
 * re-marks out-of-range controls. Init copies Registers into the card, builds the choice lists on
 * the first call, then reads the register fields back into the properties in a fixed order. The
 * DCLK clock drives the phase list, the duty limits and the PLL preset list, which is loaded once
 * from a spreadsheet file; Pro and Ultra frame modes shift several fields and lock the controls
 * those fields belong to.
 */
using Chip_MBS7253_Pro.CommonClass;
using Chip_MBS7253_Pro.ExtendProperties;
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Controls;
using Common.Log;
using Common.Params;
using Common.Public;
using Common.Public.Enums;
using LangStrResource;
using Newtonsoft.Json;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.SampleFrameWork.Log;
using Nova.SampleFrameWork.UI.Wpf.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Chip_MBS7253_Pro.SupportFrequencyV3_1;
using NovaNumberField = Common.Controls.NovaNumberField;

namespace Chip_MBS7253_Pro.SupportFrequency
{
    /// <summary>
    /// Backing fields mirror register bit fields: Save* methods push field values into registers
    /// and Update* methods pull register values into fields. Where an Update* helper assigns the
    /// backing field instead of the property, it skips the register write and the UpdateCapability
    /// call that the setter would run.
    /// </summary>
    [ChipChild("Chip_MBS7253_Pro.ExtendProperties.UC_MBS7253_Extend")]
    public class Chip_MBS7253_Capability : Chip_CapabilityBase
    {
        # region  私有成员
        /// <summary>
        /// 可交织灰度列表
        /// </summary>
        private ObservableCollection<int> grayDepth_ItemSourse;

        /// <summary>
        /// 灰度列表
        /// </summary>
        private int grayDepth;

        /// <summary>
        /// 最大能力参数
        /// </summary>
        private static List<Nova.PDLayer.Plugins.ChipCommon.PMNRStruct> PMNRStruct22 = new List<Nova.PDLayer.Plugins.ChipCommon.PMNRStruct>();

        /// <summary>
        /// 表格路径
        /// </summary>
        public static readonly string filePath = Path.Combine(Environment.CurrentDirectory + "\\CommonData\\MBS7253分频系数.xls");

        /// <summary>
        /// 转换配置表
        /// </summary>
        private static PMNRStruct.DclkrmnodivStruct[] pmnrArray = CommonFunc.ExcelToPmnrConverter.ExcelToPMNRStructArray(filePath);

        /// <summary>
        /// 亮度效率
        /// </summary>
        private decimal _brightEfficiency;

        /// <summary>
        /// DCLK时钟
        /// </summary>
        private ObservableCollection<KeyAndValue> _dclkClock_ItemSourse;

        /// <summary>
        /// DCLK周期数
        /// </summary>
        private KeyAndValue _dclkClock;

        /// <summary>
        /// DCLK移相选择列表
        /// </summary>
        private ObservableCollection<int> _dclkPhase_ItemSourse;

        /// <summary>
        /// DCLK移相系数
        /// </summary>
        private int _dclkPhase = 2;

        /// <summary>
        ///  DCLK占空比
        /// </summary>
        private int _dclkDuty = 50;

        /// <summary>
        /// gclk频率
        /// </summary>
        private string _gclkClockstr;

        /// <summary>
        /// 每刷新点数
        /// </summary>
        private int _partNumPerRef = 16;

        /// <summary>
        /// 每刷新点数列表
        /// </summary>
        private ObservableCollection<int> _partNumPerRef_ItemSourse = new ObservableCollection<int>();

        /// <summary>
        /// 每刷新点数
        /// </summary>
        private int _refNumPer = 32;

        /// <summary>
        /// 刷新点数确认模式
        /// </summary>
        private string _refnumberMode = "One-Shoot Mode";

        /// <summary>
        /// 0719刷新率
        /// </summary>
        private int _refreshRate = 720;

        /// <summary>
        /// 一个PMN
        /// </summary>
        private KeyAndValue pMN;

        /// <summary>
        /// PMN列表
        /// </summary>
        private ObservableCollection<KeyAndValue> _pMN_ItemSourse;

        /// <summary>
        /// pll时钟
        /// </summary>
        private float pllNum = 200f;

        /// <summary>
        /// M值
        /// </summary>
        private int m = 16;

        /// <summary>
        /// N值
        /// </summary>
        private int n = 1;

        /// <summary>
        /// O值
        /// </summary>
        private int o = 1;

        /// <summary>
        /// 下拉项元
        /// </summary>
        private ObservableCollection<int> pllo_ItemSourse = new ObservableCollection<int>();

        /// <summary>
        /// 灰度增强模式
        /// </summary>
        private bool grayScaleEnhanceMode;

        /// <summary>
        /// Div
        /// </summary>
        private int div = 1;

        /// <summary>
        /// Pro帧控制
        /// </summary>
        private bool framePro;

        /// <summary>
        /// Ultra帧控制
        /// </summary>
        private bool frameUltra;

        /// <summary>
        /// 重复刷新次数
        /// </summary>
        private int nTimesRefreshFun = 1;

        /// <summary>
        /// 行开始时间
        /// </summary>
        private int _lineStartTime = 7;

        /// <summary>
        /// 保存芯片下拉选中的数值，主要是为了更新语言时不漏英文
        /// </summary>
        private object Chip;

        /// <summary>
        /// 获取控制卡
        /// </summary>
        private ReceiverCard receiverCard = CommonConstValue.Instance.ReceiverCardInstance;

        # endregion

        #region  构造
        /// <summary>
        /// Registers stays null until Init supplies it, so the setters and Update helpers that
        /// index Registers need Init to have run first.
        /// </summary>
        public Chip_MBS7253_Capability()
        {
            // Removing before adding keeps at most one UpdateLanguage subscription from this
            // instance on SwitchLanguage; ClearReferences removes the same handler when the
            // instance is discarded.
            ConstValue.SwitchLanguage -= UpdateLanguage;
            ConstValue.SwitchLanguage += UpdateLanguage;
        }
        # endregion

        # region  属性

        /// <summary>
        /// 寄存器列表
        /// </summary>
        public List<Register> Registers
        {
            // Indexed by chip register number (at least 0 through 6 are used here), each entry
            // carrying R, G, B and V words; Init stores the caller's list, so WriteRegisterHelper
            // writes land in that list.
            get;
            set;
        }

        /// <summary>
        /// 附加频率模式
        /// </summary>
        public AddFrequencyModel FrequencyModel
        {
            // When set, UpdateCapability uses its FixedValue as the vertical-sync frequency
            // instead of the argument or the default of 60.
            get;
            set;
        }

        /// <summary>
        /// 0829 刷新率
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
                RaisePropertyChanged("RefreshRate");
            }
        }

        /// <summary>
        /// 初始化可增交织灰度项
        /// </summary>
        private void InitGrayDepth_ItemSourse()
        {
            // Selectable gray depths; outside enhance mode SaveGrayDepth stores each as 16 minus
            // the depth in reg0[6:5], so 13..16 map to field values 3..0.
            GrayDepth_ItemSourse = new ObservableCollection<int>() {
                13, 14, 15, 16,
            };
        }

        /// <summary>
        /// 灰度列表
        /// </summary>
        public ObservableCollection<int> GrayDepth_ItemSourse
        {
            get
            {
                return grayDepth_ItemSourse;
            }

            set
            {
                grayDepth_ItemSourse = value;
                RaisePropertyChanged("GrayDepth_ItemSourse");
            }
        }

        /// <summary>
        /// 选中灰度
        /// </summary>
        public int GrayDepth
        {
            get
            {
                return grayDepth;
            }

            set
            {
                // Equal values return early, so re-selecting the current depth writes no registers
                // and triggers no recalculation.
                if (grayDepth == value)
                {
                    return;
                }

                grayDepth = value;
                // Registers are written before UpdateFrameStatus and UpdateCapability so both the
                // Pro/Ultra enable rules and the calculator see the new depth.
                SaveGrayDepth();

                this.UpdateFrameStatus();
                RaisePropertyChanged("GrayDepth");
                UpdateCapability();
            }
        }

        /// <summary>
        /// 保存 灰度
        /// </summary>
        private void SaveGrayDepth()
        {
            // The guard checks Registers and _receiverCard, but the writes below go through the
            // receiverCard field.
            if (Registers == null || Registers.Count == 0 || _receiverCard == null)
            {
                return;
            }

            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)grayDepth;

            // The Red field holds 16 minus the depth; in gray scale enhance mode it is one higher
            // at the same depth, e.g. depth 15 gives 1 normally and 2 with enhance on, which
            // offsets the one-step rise UpdateGrayDepthControlState applies when enhance turns on.
            int graydepth = 16 - grayDepth;
            if (GrayScaleEnhanceMode)
            {
                graydepth = 16 - (grayDepth - 1);
            }

            // Line repeat factor is 2 to the power of reg0[3:2] in Red, the field
            // SavePartNumPerRef writes, e.g. field 1 gives 2.
            byte repeat = (byte)Math.Pow(2, UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 3, 2));
            var indexValue = graydepth;
            // Lines per scan are 2^(16 - field) / 16, and the scan count is that divided by the
            // repeat factor: depth 14 (field 2) with repeat 2 gives 2^14 / 16 = 1024, then 512,
            // stored as 511 in reg5 VRed[15:0].
            var ScanCountLine = (int)Math.Pow(2, 16 - indexValue) / 16;
            int ScanCount = ScanCountLine / repeat;
            // SavePartNumPerRef computes this same reg5 field from the same two inputs, so
            // whichever of the two setters runs last leaves a scan period that reflects both.
            receiverCard.ConstData.ChipRegisterGroups[5].VRed = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].VRed, 15, 0, (uint)ScanCount - 1); //设置扫描周期
            // Writes the field, including any enhance adjustment, into reg0[6:5] of the card's
            // Red, Green and Blue words and into the Red channel of Registers; VRed is handled on
            // the next line.
            SaveValueToReceiverAndRegisters(0, 6, 5, (byte)graydepth);
            // VRed and Registers[0].V receive 16 minus the depth without the enhance adjustment,
            // so with enhance mode on they differ from Red by one; UpdateGrayDepth reads this VRed
            // copy back.
            receiverCard.ConstData.ChipRegisterGroups[0].VRed = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].VRed, 6, 5, (uint)(16 - grayDepth));

            // V is rebuilt from the Red word just written, so every other bit of Registers[0].V
            // takes its value from R.
            Registers[0].V = UIntOperation.SetBitsValue(Registers[0].R, 6, 5, (uint)(16 - grayDepth));
        }

        /// <summary>
        /// 更新 灰度
        /// </summary>
        private void UpdateGrayDepth()
        {
            if (receiverCard == null)
            {
                return;
            }

            // Reads the depth from reg0 VRed[6:5], the copy that holds 16 minus the depth in both
            // modes; field values 0..3 give depths 16..13.
            var bitsValue = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].VRed, 6, 5);
            var currentValue = 16 - bitsValue;
            var recource = false;

            foreach (var item in GrayDepth_ItemSourse)
            {
                if (item == currentValue)
                {
                    // Sets the backing field rather than the property, so loading does not write
                    // registers back or recalculate.
                    grayDepth = item;
                    RaisePropertyChanged("GrayDepth");
                    recource = true;
                    break;
                }
            }

            // A depth not in the list falls back to the first entry, 13, again without a register
            // write.
            if (!recource && GrayDepth_ItemSourse.Count > 0)
            {
                grayDepth = GrayDepth_ItemSourse[0];
                RaisePropertyChanged("GrayDepth");
            }
        }

        /// <summary>
        /// 亮度效率
        /// </summary>
        public decimal BrightEfficiency
        {
            get
            {
                return _brightEfficiency;
            }

            set
            {
                // Rounds to two decimals through formatted text, e.g. 87.456 becomes 87.46, before
                // notifying.
                _brightEfficiency = (decimal)float.Parse(value.ToString("f2"));
                RaisePropertyChanged("BrightEfficiency");
                // Reports the change to the base class with the token that asks for a frequency
                // recount.
                CapParamChangeComplete(ReceiverParamEnum.BrightEfficiency, MessengerToken.CapDataRecountFrequencyUpdate);
            }
        }

        /// <summary>
        /// 第一行第4列的空位
        /// </summary>
        public int Line1Col4Empty
        {
            get;
            set;
        }

        /// <summary>
        /// 初始化DCLK时钟周期
        /// </summary>
        private void InitDclkClockItemSourse()
        {
            byte minClock = 8;
            byte maxClock = 31;
            float value;
            string temp;

            List<KeyAndValue> dclkClocks = new List<KeyAndValue>();
            List<string> displays = new List<string>();

            // Walks divisors from 31 down to 8, so the list runs from the slowest clock upward:
            // 125/31 shows as 4.03 MHz and 125/8 as 15.63 MHz.
            for (int i = maxClock; i >= minClock; i--)
            {
                value = 125 / (float)i;
                temp = value.ToString("f2");
                byte j = (byte)i;
                // Key and Value hold the divisor itself and only the shown MHz is derived; a
                // divisor whose rounded text repeats an earlier one is skipped.
                if (!displays.Contains(temp))
                {
                    dclkClocks.Add(new KeyAndValue()
                    {
                        Key = j,
                        Value = (uint)j,
                        DispalyName = temp + " MHz"
                    });

                    displays.Add(temp);
                }
            }

            DclkClock_ItemSourse = new ObservableCollection<KeyAndValue>(dclkClocks);
        }

        /// <summary>
        /// 更新DCLK时钟周期
        /// </summary>
        private void UpdateDclkClock()
        {
            if (receiverCard == null)
            {
                return;
            }

            foreach (var item in DclkClock_ItemSourse)
            {
                // Selects the entry whose divisor equals the card's DclkUnitCycle by setting the
                // field, so SaveDclkClock and the PMN rebuild in the setter are not triggered.
                if (item.Key == receiverCard.ConstData.CapabilityParam.DclkUnitCycle)
                {
                    _dclkClock = item;
                    RaisePropertyChanged("DclkClock");
                    break;
                }
            }

            // The first entry (divisor 31, 4.03 MHz) is used only when no clock has been selected
            // at all; if one was selected earlier and the card value matches nothing, the earlier
            // selection stays.
            if (DclkClock == null)
            {
                _dclkClock = DclkClock_ItemSourse[0];
                RaisePropertyChanged("DclkClock");
            }
        }

        /// <summary>
        /// 保存DCLK时钟周期
        /// </summary>
        private void SaveDclkClock()
        {
            if (receiverCard == null || DclkClock == null)
            {
                return;
            }

            // The divisor is stored first because InitDclkPhaseItemSourse and SaveDclkDuty both
            // read DclkUnitCycle from the card.
            receiverCard.ConstData.CapabilityParam.DclkUnitCycle = (uint)DclkClock.Key;

            InitDclkPhaseItemSourse();

            bool resource = false;
            // Keeps the stored phase while it is still below the new divisor; this path goes
            // through the DclkPhase setter, which also saves the phase and reports the change.
            for (int i = 0; i < _dclkPhase_ItemSourse.Count; i++)
            {
                if (_dclkPhase_ItemSourse[i] == receiverCard.ConstData.CapabilityParam.DclkPhase)
                {
                    DclkPhase = _dclkPhase_ItemSourse[i];
                    RaisePropertyChanged("DclkPhase");
                    resource = true;
                    break;
                }
            }

            // Otherwise the largest phase, divisor minus 1, is taken by setting the field, e.g. a
            // stored phase of 12 with divisor 10 becomes 9.
            if (!resource)
            {
                _dclkPhase = _dclkPhase_ItemSourse[_dclkPhase_ItemSourse.Count - 1];
                RaisePropertyChanged("DclkPhase");
            }

            // The card's phase is rewritten from the property so both branches end with it in
            // range, then the duty ratio is re-read and SaveDclkDuty recomputes the high count for
            // the new divisor.
            receiverCard.ConstData.CapabilityParam.DclkPhase = (uint)DclkPhase;
            DclkDuty = (int)receiverCard.ConstData.CapabilityParam.DclkHighRatio;
            SaveDclkDuty();
        }

        /// <summary>
        /// 初始化DCLK时钟周期列表
        /// </summary>
        private void InitDclkPhaseItemSourse()
        {
            if (receiverCard == null)
            {
                return;
            }

            List<int> phaseItems = new List<int>();
            // Phases run from 0 to DclkUnitCycle minus 1, one per DCLK unit; a divisor of 10 gives
            // 0..9, and a divisor of 0 gives an empty list.
            for (int i = 0; i < receiverCard.ConstData.CapabilityParam.DclkUnitCycle; i++)
            {
                phaseItems.Add(i);
            }

            DclkPhase_ItemSourse = new ObservableCollection<int>(phaseItems);
        }

        /// <summary>
        /// 更新DCLK移相选择
        /// </summary>
        private void UpdateDclkPhase()
        {
            if (receiverCard == null)
            {
                return;
            }

            bool resource = false;
            // Same selection rule as in SaveDclkClock, but both branches use the setter, so a
            // phase that actually changes is saved and reported.
            for (int i = 0; i < _dclkPhase_ItemSourse.Count; i++)
            {
                if (_dclkPhase_ItemSourse[i] == receiverCard.ConstData.CapabilityParam.DclkPhase)
                {
                    DclkPhase = _dclkPhase_ItemSourse[i];
                    resource = true;
                    break;
                }
            }

            if (!resource)
            {
                DclkPhase = _dclkPhase_ItemSourse[_dclkPhase_ItemSourse.Count - 1];
            }
        }

        /// <summary>
        /// 保存DCLK移相选择
        /// </summary>
        private void SaveDclkPhase()
        {
            if (receiverCard == null)
            {
                return;
            }

            receiverCard.ConstData.CapabilityParam.DclkPhase = (uint)DclkPhase;
        }

        /// <summary>
        /// 更新DCLK占空比
        /// </summary>
        private void UpdateDclkDuty()
        {
            if (receiverCard == null)
            {
                return;
            }

            // Goes through the setter, which saves only when the ratio differs from the current
            // field.
            DclkDuty = (int)receiverCard.ConstData.CapabilityParam.DclkHighRatio;
        }

        /// <summary>
        /// 保存DCLK占空比
        /// </summary>
        private void SaveDclkDuty()
        {
            if (receiverCard == null)
            {
                return;
            }

            receiverCard.ConstData.CapabilityParam.DclkHighRatio = (uint)DclkDuty;

            // High time in DCLK units is duty percent times divisor over 100 with integer
            // division, capped at divisor minus 1: 50% of 10 gives 5, 95% gives 9, and 100% gives
            // 10, capped to 9.
            byte high = Convert.ToByte(((long)DclkDuty * receiverCard.ConstData.CapabilityParam.DclkUnitCycle) / 100L);
            high = (byte)Math.Min(high, receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1);

            receiverCard.ConstData.CapabilityParam.DclkHigh = high;
        }

        /// <summary>
        /// DCLK时钟周期
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public ObservableCollection<KeyAndValue> DclkClock_ItemSourse
        {
            // Marked with ObjectCreationHandling.Replace, so Json.NET deserialization assigns a
            // new collection through this setter rather than adding items to the one built by
            // InitDclkClockItemSourse.
            get
            {
                return _dclkClock_ItemSourse;
            }

            set
            {
                _dclkClock_ItemSourse = value;
                RaisePropertyChanged("DclkClock_ItemSourse");
            }
        }

        /// <summary>
        ///选中DCLK时钟周期
        /// </summary>
        public KeyAndValue DclkClock
        {
            get
            {
                return _dclkClock;
            }

            set
            {
                // A null value, or a call made before the list is built, is ignored.
                if (value == null || DclkClock_ItemSourse == null)
                {
                    return;
                }

                // 不能用this.DclkClock == value进行判断，因为 DclkClock 和 value对象可能不是同一个对象， 虽然Key/Value值相等，但引用地址是
                // 不一样的。
                this._dclkClock = DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                // If the key matches no entry the field becomes null, after which SaveDclkClock
                // and InitPMNList return without doing anything.
                RaisePropertyChanged("DclkClock");
                // Order matters: SaveDclkClock writes the divisor from which the PMN list, the
                // GCLK text and the duty bounds below are computed.
                SaveDclkClock();

                // The PLL preset list is rebuilt for the new DCLK frequency before InitGclkStr
                // picks a preset from it.
                InitPMNList();
                InitGclkStr();
                NovaNumberField dclkduty = ExpandHelper.FindFrequencyControl("DclkDuty", FreqyencyGroupEnum.Bottom) as NovaNumberField;
                if (dclkduty != null)
                {
                    // Duty limits keep at least one DCLK unit high and one low: divisor 8 gives a
                    // maximum of 87.5 and a minimum of 12.5 percent.
                    NovaNumFiledControlOperation.SetControlMaxValue(dclkduty, (decimal)((receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1d) * 100d / receiverCard.ConstData.CapabilityParam.DclkUnitCycle));
                    NovaNumFiledControlOperation.SetControlMinValue(dclkduty, (decimal)(100d / receiverCard.ConstData.CapabilityParam.DclkUnitCycle));
                }
                UpdateCapability();
                // A clock change reports with the frequency-recount token.
                CapParamChangeComplete(ReceiverParamEnum.DclkUnitCycle, MessengerToken.CapDataRecountFrequencyUpdate);
            }
        }

        /// <summary>
        /// DCLK移相选择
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
                {
                    return;
                }

                _dclkPhase = value;
                RaisePropertyChanged("DclkPhase");

                SaveDclkPhase();
                // Phase and duty changes report with the data-start token rather than the
                // frequency-recount token used for the clock.
                CapParamChangeComplete(ReceiverParamEnum.DclkPhase, MessengerToken.CapDataDataStartUpdate);
            }
        }

        /// <summary>
        /// DCLK移相选择
        /// </summary>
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
        /// DCLK占空比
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
                {
                    return;
                }

                _dclkDuty = value;
                RaisePropertyChanged("DclkDuty");

                SaveDclkDuty();
                CapParamChangeComplete(ReceiverParamEnum.DclkHighRatio, MessengerToken.CapDataDataStartUpdate);
            }
        }

        /// <summary>
        /// 第一行第4列 空位
        /// </summary>
        public int Line2Col4Empty
        {
            get;
            set;
        }

        /// <summary>
        /// gclk_clock频率
        /// </summary>
        public string GclkClockstr
        {
            get
            {
                return _gclkClockstr;
            }

            set
            {
                // Null or unchanged text is ignored, and so is any value set before the PMN list
                // exists; GetGclkRate returns null when the DCLK text does not parse, and this
                // guard discards it.
                if (_gclkClockstr == value || PMN_ItemSourse == null || value == null)
                {
                    return;
                }

                _gclkClockstr = value;
                RaisePropertyChanged("GclkClockstr");
            }
        }

        /// <summary>
        ///// 每一格PNR
        /// </summary>
        /// <param name="start">起始索引</param>
        /// <param name="end">结束索引</param>
        /// <param name="PMNRStructtoData">PNR数据</param>
        public void EachPmn(int start, int end, PMNRStruct[] PMNRStructtoData)
        {
            // Clearing the old collection raises its change notification before the property is
            // replaced by a new collection below.
            if (PMN_ItemSourse != null && PMN_ItemSourse.Count > 0)
            {
                PMN_ItemSourse.Clear();
            }
            List<KeyAndValue> tList = new List<KeyAndValue>();
            // Builds one entry per array slot from start to end inclusive, keyed by slot index and
            // showing R; an end below start, as when no row matched, yields an empty list.
            for (int i = start; i <= end; i++)
            {
                tList.Add(new KeyAndValue()
                {
                    Key = i,
                    Value = PMNRStructtoData[i].R,
                    DispalyName = PMNRStructtoData[i].R.ToString()
                });
            }

            PMN_ItemSourse = new ObservableCollection<KeyAndValue>(tList);

            // Keeps a separate copy of the array, which UpdatePllNumControlState searches by R
            // text when a preset is chosen.
            PMNRStructTypeData = (PMNRStruct[])PMNRStructtoData.Clone();
        }

        /// <summary>
        /// store static list
        /// </summary>
        public PMNRStruct[] PMNRStructTypeData { get; set; }

        /// <summary>
        /// 初始化Pll配置列表
        /// </summary>
        private void InitPMNList()
        {
            // Needs a selected clock with a positive divisor, because the divisor is divided into
            // 125 below.
            if (DclkClock == null || float.Parse(DclkClock.Value.ToString()) <= 0)
            {
                return;
            }

            // DCLK frequency in MHz, e.g. divisor 10 gives 12.5 and divisor 8 gives 15.625.
            float key = (125 / float.Parse(DclkClock.Value.ToString()));
            if (key <= 0)
            {
                key = 12.5f;
            }

            // pmnrArray is read from the spreadsheet once per type; with no rows the existing PMN
            // list is left as it is.
            if (pmnrArray == null || pmnrArray.Length == 0)
            {
                return;
            }

            int tRes = 0;
            // PMNRStruct22 is static, so every instance shares and clears the same list on each
            // rebuild.
            PMNRStruct22.Clear();
            for (int i = 0; i < pmnrArray.Length; i++)
            {
                // Rows match when their DCLK column equals the frequency rounded to two decimals
                // away from zero, so 15.625 is looked up as 15.63; this first pass only counts the
                // matches.
                if (Math.Abs(pmnrArray[i].DCLK - (float)Math.Round(key, 2, MidpointRounding.AwayFromZero)) < 0.000001f)
                {
                    ++tRes;
                }
            }

            // The second pass copies the matching rows in table order, rounding R to two decimals.
            for (int i = 0; i < pmnrArray.Length; i++)
            {
                if (Math.Abs(pmnrArray[i].DCLK - (float)Math.Round(key, 2, MidpointRounding.AwayFromZero)) < 0.000001f)
                {
                    PMNRStruct tPMNRStruct = new PMNRStruct();

                    tPMNRStruct.R = (float)Math.Round(pmnrArray[i].R, 2, MidpointRounding.AwayFromZero);
                    tPMNRStruct.M = pmnrArray[i].M;
                    tPMNRStruct.N = pmnrArray[i].N;
                    // The table's O column is carried in the P member, which
                    // UpdatePllNumControlState later assigns to O.
                    tPMNRStruct.P = pmnrArray[i].O;
                    tPMNRStruct.DIV = pmnrArray[i].DIV;
                    PMNRStruct22.Add(tPMNRStruct);
                }
            }

            // Entry keys therefore run 0..count-1 in table order, not table row numbers.
            EachPmn(0, tRes - 1, PMNRStruct22.ToArray());

            // A final Custom entry with key 255 follows the presets; SavePMN treats key 255 as
            // manual PLL entry, and InitGclkStr selects it by taking the last item.
            PMN_ItemSourse.Add(new KeyAndValue()
            {
                Key = 255,
                Value = 255,
                DispalyName = ModeBase.GetLangStrEx("自定义", "chip_Custom")
            });
        }

        /// <summary>
        /// PMN
        /// </summary>
        public KeyAndValue PMN
        {
            get
            {
                return pMN;
            }

            set
            {
                // Ignored when null or before the list exists; lookup is by key for the same
                // reason as in DclkClock.
                if (value == null || PMN_ItemSourse == null)
                {
                    return;
                }

                // 不能用this.DclkClock == value进行判断，因为 DclkClock 和 value对象可能不是同一个对象， 虽然Key/Value值相等，但引用地址是
                // 不一样的。
                this.pMN = PMN_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                // A key missing from the list leaves pMN null, and SavePMN then returns without
                // writing.
                RaisePropertyChanged("PMN");
                // SavePMN may reassign M, N, Div and O, each of which recalculates, before this
                // final UpdateCapability.
                SavePMN();
                UpdateCapability();
            }
        }

        /// <summary>
        /// 保存PMN
        /// </summary>
        private void SavePMN()
        {
            if (_receiverCard == null || PMN == null || Registers == null || Registers.Count <= 0)
            {
                return;
            }

            // Key 255 (Custom) sets the reg1 flag and unlocks the PLL fields; any preset clears
            // the flag and loads that preset's M, N, Div and O.
            if (pMN.Key == 255)
            {
                this.SaveSelfTest(1u);
                ////更新手动设置状态
                this.UpdatePllNumControlState(true);
            }
            else
            {
                this.SaveSelfTest(0u);
                ////更新手动设置状态
                this.UpdatePllNumControlState(false);
            }
        }

        /// <summary>
        /// 保存自动设置
        /// </summary>
        /// <param name="value">0为False,1为True</param>
        private void SaveSelfTest(uint value)
        {
            // The flag is bit 13 of reg1's VRed word, written on the card and into Registers
            // through ALL_RGBVRed; InitGclkStr reads it back from Registers[1].V to restore Custom
            // on load.
            _receiverCard.ConstData.ChipRegisterGroups[1].VRed = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[1].VRed, 13, 13, value);
            if (Registers != null)
            {
                WriteRegisterHelper.WriteRegister(Registers, RGBType.ALL_RGBVRed, 1, 13, 13, value);
            }
        }

        /// <summary>
        /// PMN列表
        /// </summary>
        public ObservableCollection<KeyAndValue> PMN_ItemSourse
        {
            get
            {
                return _pMN_ItemSourse;
            }

            set
            {
                _pMN_ItemSourse = value;
                RaisePropertyChanged("PMN_ItemSourse");
            }
        }

        /// <summary>
        /// 根据当前PMN值更新M,N,Div,O是否可以手动设置
        /// </summary>
        /// <param name="manusetOpen">是否开启手动设置</param>
        private void UpdatePllNumControlState(bool manusetOpen)
        {
            NovaComboBox O = ExpandHelper.FindFrequencyControl("O", FreqyencyGroupEnum.Bottom) as NovaComboBox;
            if (O != null)
            {
                // For the SupportFrequencyV3_1 chip the O divider is fixed at 2 and its control is
                // always disabled; for other chips it follows manual mode.
                if (ChipCommon.ConstValue.NowSelectChipCommon is SupportFrequencyV3_1.Chip_MBS7253)
                {
                    this.O = 2;
                    O.IsEnabled = false;
                }
                else
                {
                    O.IsEnabled = manusetOpen;
                }
            }

            // M, N and Div controls are enabled only for the Custom entry.
            NovaNumberField M = ExpandHelper.FindFrequencyControl("M", FreqyencyGroupEnum.Bottom) as NovaNumberField;
            if (M != null)
            {
                NovaNumFiledControlOperation.SetControlEnableValue(M, manusetOpen);
            }

            NovaNumberField N = ExpandHelper.FindFrequencyControl("N", FreqyencyGroupEnum.Bottom) as NovaNumberField;
            if (N != null)
            {
                NovaNumFiledControlOperation.SetControlEnableValue(N, manusetOpen);
            }

            NovaNumberField Div = ExpandHelper.FindFrequencyControl("Div", FreqyencyGroupEnum.Bottom) as NovaNumberField;
            if (Div != null)
            {
                NovaNumFiledControlOperation.SetControlEnableValue(Div, manusetOpen);
            }

            // For a preset, the matching table row is found by comparing R's text with the entry's
            // display text, both produced by R.ToString().
            if (!manusetOpen)
            {
                if (PMNRStructTypeData != null)
                {
                    PMNRStruct tPMNR_PLL = PMNRStructTypeData.FirstOrDefault(item => Equals(item.R.ToString(), this.pMN.DispalyName));
                    if (tPMNR_PLL == null)
                    {
                        // No match falls back to M 60, N 4, O 1, Div 1, a ratio of 60 / 4 = 15.
                        tPMNR_PLL = new PMNRStruct();

                        tPMNR_PLL.M = 60;
                        tPMNR_PLL.N = 4;
                        tPMNR_PLL.P = 1;
                        tPMNR_PLL.DIV = 1;
                    }

                    // Each assignment goes through its setter, writing its register field and
                    // running UpdateCapability, so a preset change recalculates up to four times;
                    // M's setter skips equal values, while N, Div and O always write.
                    this.M = tPMNR_PLL.M;
                    this.N = tPMNR_PLL.N;
                    this.Div = tPMNR_PLL.DIV;
                    this.O = tPMNR_PLL.P;
                }
            }
        }

        /// <summary>
        /// Gclk频率
        /// </summary>
        public float PllNum
        {
            get
            {
                return pllNum;
            }

            set
            {
                // Exact float comparison; in this class the value is assigned only by
                // UpdateCapability, already rounded to two decimals.
                if (pllNum == value)
                {
                    return;
                }

                pllNum = value;
                RaisePropertyChanged("pllNum");
            }
        }

        /// <summary>
        /// 第一行第4列 空位
        /// </summary>
        public int Line3Col4Empty
        {
            get;
            set;
        }

        /// <summary>
        /// M值
        /// </summary>
        public int M
        {
            get
            {
                return m;
            }

            set
            {
                // Equal values return early, so reloading a preset with the same M writes nothing.
                if (m == value)
                {
                    return;
                }

                m = value;
                RaisePropertyChanged("M");
                // M goes to reg3[11:5] in the card's Red, Green and Blue words and in Registers'
                // Red channel; the 7-bit field holds 0..127.
                SavePLL_M();

                // 0720增加m优化
                if (m < 80)
                {
                    // reg3[4:0] is set to 1 for M below 80 and to 2 from 80 up, e.g. M 60 gives 1
                    // and M 96 gives 2.
                    SaveValueToReceiverAndRegisters(3, 4, 0, 1);
                }
                else
                {
                    SaveValueToReceiverAndRegisters(3, 4, 0, 2);
                }

                // UpdateCapability overwrites GclkFreqM from reg3[11:5] in any case.
                receiverCard.ConstData.CapabilityParam.GclkFreqM = (byte)value;
                UpdateCapability();
            }
        }

        /// <summary>
        /// 保存M
        /// </summary>
        private void SavePLL_M()
        {
            // 将M存储到 reg3[11:5]
            SaveValueToReceiverAndRegisters(3, 11, 5, (byte)m);
        }

        /// <summary>
        /// 更新M, N, Div
        /// </summary>
        private void UpdatePLL_Param()
        {
            if (receiverCard == null)
            {
                return;
            }

            // Reads M, N and Div from the Red words of Registers into the backing fields without
            // writing back: M from reg3[11:5], N from reg4[4:0], and Div as reg5[9:8] plus 1.
            m = (int)UIntOperation.GetBitsValue(Registers[3].R, 11, 5);
            RaisePropertyChanged("M");

            n = (int)UIntOperation.GetBitsValue(Registers[4].R, 4, 0);
            RaisePropertyChanged("N");

            div = (int)UIntOperation.GetBitsValue(Registers[5].R, 9, 8) + 1;
            RaisePropertyChanged("Div");
        }

        /// <summary>
        /// N值
        /// </summary>
        public int N
        {
            get
            {
                return n;
            }

            set
            {
                // No equality check: every assignment rewrites reg4[4:0] through SavePLL_N and
                // recalculates.
                n = value;
                RaisePropertyChanged("N");
                SavePLL_N();
                receiverCard.ConstData.CapabilityParam.GclkFreqN = (byte)value;
                UpdateCapability();
            }
        }

        /// <summary>
        /// 保存pll_N
        /// </summary>
        private void SavePLL_N()
        {
            // 将N存储到 reg4[4:0]
            SaveValueToReceiverAndRegisters(4, 4, 0, (byte)n);
        }

        /// <summary>
        /// O值
        /// </summary>
        public int O
        {
            get
            {
                return o;
            }

            set
            {
                // On the SupportFrequencyV3_1 chip the stored O is always 2, whatever was
                // assigned.
                if (ChipCommon.ConstValue.NowSelectChipCommon is SupportFrequencyV3_1.Chip_MBS7253)
                {
                    o = 2;
                }
                else
                {
                    o = value;
                }

                RaisePropertyChanged("O");
                // SavePLLO writes 3 minus log2(O) into reg3[15:14]: O values 1, 2, 4, 8 give 3, 2,
                // 1, 0.
                SavePLLO();
                // UpdateCapability then replaces GclkFreqG with 2^(3 - reg3[15:14]) read from the
                // register.
                receiverCard.ConstData.CapabilityParam.GclkFreqG = (byte)value;
                UpdateCapability();
            }
        }

        /// <summary>
        /// 保存pll_O
        /// </summary>
        private void SavePLLO()
        {
            // 将O存储到 reg3[15:14]
            SaveValueToReceiverAndRegisters(3, 15, 14, (byte)(3 - Math.Log(o, 2)));
        }

        /// <summary>
        /// O值项源
        /// </summary>
        public ObservableCollection<int> O_ItemSourse
        {
            get
            {
                return pllo_ItemSourse;
            }

            set
            {
                pllo_ItemSourse = value;
                RaisePropertyChanged("O_ItemSourse");
            }
        }

        /// <summary>
        /// 更新O值
        /// </summary>
        private void UpdatePll_O()
        {
            if (receiverCard == null)
            {
                return;
            }

            bool resource = false;

            // Reverses SavePLLO: reg3 Red[15:14] of 2 gives 2^(3 - 2) = 2.
            double v = Math.Pow(2, 3 - UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[3].Red, 15, 14));
            foreach (var item in O_ItemSourse)
            {
                // The match is applied through the O setter, so loading rewrites the same field
                // and runs UpdateCapability.
                if (item == v)
                {
                    O = item;
                    RaisePropertyChanged("O");
                    resource = true;
                    break;
                }
            }

            // An unmatched value falls back to O = 1; an empty list, before
            // InitPartNumPerRefItemSourse fills it, leaves O unchanged.
            if (!resource && O_ItemSourse.Count > 0)
            {
                O = O_ItemSourse[0];
                RaisePropertyChanged("O");
            }
        }

        /// <summary>
        /// Div值
        /// </summary>
        public int Div
        {
            get
            {
                return div;
            }

            set
            {
                // With gray scale enhance on, Div skips 3: a request for 3 below the current Div
                // becomes 2, and above it becomes 4; a 3 equal to the current Div is kept.
                if (GrayScaleEnhanceMode)
                {
                    if (value == 3 && value < div)
                    {
                        value--;
                    }

                    if (value == 3 && value > div)
                    {
                        value++;
                    }

                    div = value;
                }
                else
                {
                    div = value;
                }

                // reg5[9:8] stores Div minus 1, so Div 1..4 map to field values 0..3.
                SavePll_DIV();
                // Uses the adjusted value, so the card parameter and the register agree on the
                // skipped step.
                receiverCard.ConstData.CapabilityParam.GclkFreqDIV = (byte)value;
                UpdateCapability();
                // Notification comes last so the UI shows the adjusted Div rather than the 3 it
                // requested.
                RaisePropertyChanged("Div");
            }
        }

        /// <summary>
        /// 保存pll_Div
        /// </summary>
        private void SavePll_DIV()
        {
            // DIV存到 reg5[9:8] ,保存的值比pll的值要少1，所以要-1
            SaveValueToReceiverAndRegisters(5, 9, 8, (byte)(div - 1));
        }

        /// <summary>
        /// 每刷新点数
        /// </summary>
        public int PartNumPerRef
        {
            get
            {
                return _partNumPerRef;
            }

            set
            {
                if (_partNumPerRef == value)
                {
                    return;
                }

                _partNumPerRef = value;
                RaisePropertyChanged("PartNumPerRef");

                // Saving comes before UpdateFrameStatus so the Pro/Ultra enable rules see the new
                // count.
                SavePartNumPerRef();
                this.UpdateFrameStatus();
                UpdateCapability();
            }
        }

        /// <summary>
        /// 初始化每刷新点数ItemSource
        /// </summary>
        private void InitPartNumPerRefItemSourse()
        {
            // Counts per refresh are 16 × 2^reg0[3:2], giving 16, 32, 64 and 128.
            PartNumPerRef_ItemSourse.Clear();
            PartNumPerRef_ItemSourse.Add(16);
            PartNumPerRef_ItemSourse.Add(32);
            PartNumPerRef_ItemSourse.Add(64);
            PartNumPerRef_ItemSourse.Add(128);

            // The O divider choices are filled here as well; UpdatePll_O relies on this list being
            // populated.
            O_ItemSourse.Clear();
            O_ItemSourse.Add(1);
            O_ItemSourse.Add(2);
            O_ItemSourse.Add(4);
            O_ItemSourse.Add(8);
        }

        /// <summary>
        /// 保存 每刷新点数
        /// </summary>
        private void SavePartNumPerRef()
        {
            if (receiverCard == null)
            {
                return;
            }

            // 接收卡模式
            receiverCard.ConstData.CapabilityParam.SubFields = (uint)PartNumPerRef;

            // 表格里亮分方式
            byte visualBrightness = (byte)(Math.Log(PartNumPerRef, 2) - 4);

            // 亮分
            double visual = Math.Pow(2, visualBrightness);

            // 获取灰阶
            int grayNum = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 6, 5);

            // 计算扫描周期
            int single = (int)Math.Pow(2, 16 - grayNum) / 16;

            // 亮分比例
            double visualBrightnessPercentage = single / visual;

            // Brightness split is log2(count) − 4 (16 gives 0, 128 gives 3), and the scan period
            // is 2^(16 − reg0 Red[6:5]) / 16 divided by 2^split: depth field 2 with 32 points
            // gives 1024 / 2 = 512, stored as 511 in reg5 VRed[15:0], the same field and formula
            // as in SaveGrayDepth.
            receiverCard.ConstData.ChipRegisterGroups[5].VRed = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].VRed, 15, 0, (uint)visualBrightnessPercentage - 1); //设置扫描周期

            // 亮分方式:1倍reg0[3:2]
            SaveValueToReceiverAndRegistersV(0, 3, 2, visualBrightness);
        }

        /// <summary>
        /// 更新 每刷新点数
        /// </summary>
        private void UpdatePartNumPerRef()
        {
            if (receiverCard == null)
            {
                return;
            }

            // Rebuilds the count from reg0 VRed[3:2]: field 2 gives 16 × 4 = 64.
            double current = 16 * Math.Pow(2, UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].VRed, 3, 2));

            bool resource = false;
            foreach (var item in PartNumPerRef_ItemSourse)
            {
                if (item == current)
                {
                    PartNumPerRef = item;
                    RaisePropertyChanged("PartNumPerRef");
                    resource = true;
                    break;
                }
            }

            // Unmatched values fall back to 16; both branches use the setter, which writes back
            // only when the value changed.
            if (!resource && PartNumPerRef_ItemSourse.Count > 0)
            {
                PartNumPerRef = PartNumPerRef_ItemSourse[0];
                RaisePropertyChanged("PartNumPerRef");
            }
        }

        /// <summary>
        /// 每刷新点数列表
        /// </summary>
        public ObservableCollection<int> PartNumPerRef_ItemSourse
        {
            get
            {
                return _partNumPerRef_ItemSourse;
            }

            set
            {
                _partNumPerRef_ItemSourse = value;
                RaisePropertyChanged("PartNumPerRef_ItemSourse");
            }
        }

        /// <summary>
        /// 每刷新条数
        /// </summary>
        public int RefNumPer
        {
            get
            {
                return _refNumPer;
            }

            set
            {
                if (_refNumPer == value)
                {
                    return;
                }

                _refNumPer = value;
                RaisePropertyChanged("RefNumPer");

                // 对应的寄存器地址为6 和位地址5 4 
                SaveValueToReceiverAndRegistersV(6, 5, 4, (byte)value);
                // The value is stored unchanged in reg6[5:4] across all four words; PreFullrefresh
                // later halves or quarters this same field for Pro and Ultra.
                this.UpdateFrameStatus();
                UpdateCapability();
            }
        }

        /// <summary>
        /// 更新 每刷新条数
        /// </summary>
        private void UpdateRefNumPer()
        {
            if (receiverCard == null)
            {
                return;
            }

            // Goes through the setter with Registers[6] Red[5:4]; an unchanged value writes
            // nothing.
            RefNumPer = (int)UIntOperation.GetBitsValue(Registers[6].R, 5, 4);
        }

        /// <summary>
        /// 刷新点数确认模式
        /// </summary>
        public string RefnumberMode
        {
            get
            {
                return _refnumberMode;
            }

            set
            {
                // Any assigned value is discarded; the mode is fixed.
                _refnumberMode = "One-Shoot Mode";
                RaisePropertyChanged("RefnumberMode");
            }
        }

        /// <summary>
        /// 灰度增强模式
        /// </summary>
        public bool GrayScaleEnhanceMode
        {
            get
            {
                return grayScaleEnhanceMode;
            }

            set
            {
                if (grayScaleEnhanceMode == value)
                {
                    return;
                }

                // The field is set before UpdateGrayDepthControlState, which compares it with reg2
                // Red bit 13; the bit is written only afterwards, so the helper normally sees them
                // differ and adjusts the depth.
                grayScaleEnhanceMode = value;
                UpdateGrayDepthControlState(value);
                // Enhance mode uses bit 13 of reg2 in the Red, Green and Blue words;
                // SaveFrameUltra uses bit 13 of the VRed word of the same register.
                SaveValueToReceiverAndRegisters(2, 13, 13, (byte)(value ? 1 : 0));

                RaisePropertyChanged("GrayScaleEnhanceMode");
                UpdateCapability();
            }
        }

        /// <summary>
        /// 根据灰度增强控制可交织灰度状态
        /// </summary>
        /// <param name="enabled">灰度增强启用状态</param>
        private void UpdateGrayDepthControlState(bool enabled)
        {
            var value = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 13, 13);
            // Returns when the register bit already agrees with the field, so the depth shift runs
            // once per real change.
            if ((grayScaleEnhanceMode && value == 1) || (!grayScaleEnhanceMode && value == 0))
            {
                return;
            }

            // Nothing changes if the GrayDepth control is not found, because the depth shift sits
            // inside this check.
            NovaComboBox graydepth = ExpandHelper.FindFrequencyControl("GrayDepth", FreqyencyGroupEnum.Bottom) as NovaComboBox;
            if (graydepth != null)
            {
                ComboxControlOperation.SetControlEnableValue(graydepth, !enabled);
                // Turning enhance on raises the depth by one, up to 16, through the setter, which
                // now applies the enhance formula: depth 14 becomes 15 while reg0 Red[6:5] stays
                // at 2. Turning enhance off lowers the depth by one the same way.
                if (enabled && GrayDepth < 16)
                {
                    GrayDepth++;
                }

                if (!enabled)
                {
                    GrayDepth--;
                }
            }
        }

        /// <summary>
        /// 更新灰度增强模式
        /// </summary>
        private void UpdateGrayScaleEnhanceMode()
        {
            if (Registers == null)
            {
                return;
            }

            // Reads bit 13 from Registers[2] Red and returns when the field already agrees.
            var value = UIntOperation.GetBitsValue(Registers[2].R, 13, 13);
            if (((grayScaleEnhanceMode) && (value == 1)) || ((!grayScaleEnhanceMode) && (value == 0)))
            {
                return;
            }

            // The field is set directly, and UpdateGrayDepthControlState then checks the card's
            // reg2 Red bit instead; if that bit already matches, the depth is not shifted.
            grayScaleEnhanceMode = UIntOperation.GetBitsValue(Registers[2].R, 13, 13) == 1;
            this.UpdateGrayDepthControlState(grayScaleEnhanceMode);

            RaisePropertyChanged("GrayScaleEnhanceMode");
        }

        /// <summary>
        /// 重复刷新次数
        /// </summary>
        public int NTimesRefreshFun
        {
            get
            {
                return nTimesRefreshFun;
            }

            set
            {
                if (nTimesRefreshFun == value)
                {
                    return;
                }

                nTimesRefreshFun = value;
                RaisePropertyChanged("NTimesRefreshFun");

                // 存储值到 reg6[11:10]，存储值比实际值小1
                SaveValueToReceiverAndRegistersV(6, 11, 10, (byte)(nTimesRefreshFun - 1));
                // reg6[11:10] holds the count minus 1, so counts 1..4 fit; the count decides
                // whether Pro and Ultra may be enabled.
                this.UpdateFrameStatus();
            }
        }

        /// <summary>
        /// 更新 重复刷新次数
        ///  reg6[11:10]
        /// </summary>
        private void UpdateRepeatRefresh()
        {
            if (receiverCard == null)
            {
                return;
            }

            // Loads the count from Registers[6] Red[11:10] plus 1 into the field without writing
            // back.
            nTimesRefreshFun = (int)UIntOperation.GetBitsValue(Registers[6].R, 11, 10) + 1;
            RaisePropertyChanged("NTimesRefreshFun");
        }

        /// <summary>
        /// 更新Pro 帧 寄存器
        /// </summary>
        private void UpdateProFrameRegister()
        {
            ReceiverCardConstData reachCardConstData = receiverCard.ConstData;
            if (receiverCard.ConstData == null)
            {
                return;
            }

            // Entering Pro or Ultra shifts point count, depth, repeat count and balanced refresh
            // from their VRed copies; the helpers write only Red, Green, Blue and Registers' Red,
            // so VRed keeps the values from before the mode was turned on.
            if (FramePro || FrameUltra)
            {
                PerRefNumer();
                PreGrayDepth();
                PreNTimesRefreshFun();
                PreFullrefresh();
            }
            else
            {
                // With both modes off, the four settings are restored from VRed through their
                // setters, which write them back to all four words.
                uint partnum = UIntOperation.GetBitsValue(reachCardConstData.ChipRegisterGroups[0].VRed, 3, 2);

                // reg0[3:2]
                this.PartNumPerRef = PartNumPerRef_ItemSourse.FirstOrDefault(x => x == Math.Pow(2, partnum) * 16);

                // reg0[6:5]
                this.GrayDepth = (byte)(16 - UIntOperation.GetBitsValue(reachCardConstData.ChipRegisterGroups[0].VRed, 6, 5));

                // reg6[11:10]
                NTimesRefreshFun = (int)UIntOperation.GetBitsValue(reachCardConstData.ChipRegisterGroups[6].VRed, 11, 10) + 1;

                // reg6[5:4]
                RefNumPer = (ushort)UIntOperation.GetBitsValue(reachCardConstData.ChipRegisterGroups[6].VRed, 5, 4);
            }
        }

        /// <summary>
        /// 每刷新点数
        /// </summary>
        private void PerRefNumer()
        {
            ReceiverCardConstData reachCardConstData = receiverCard.ConstData;
            if (reachCardConstData == null)
            {
                return;
            }

            // reg0[3:2]
            uint value = UIntOperation.GetBitsValue(reachCardConstData.ChipRegisterGroups[0].VRed, 3, 2) - 1;
            // Pro lowers reg0[3:2] by one and Ultra by two, halving or quartering the point count:
            // 64 (field 2) becomes 32 under Pro and 16 under Ultra. FrameProCondition and
            // FrameUltraCondition offer each mode only when the field is at least 1 or 2.
            if (FrameUltra)
            {
                value = UIntOperation.GetBitsValue(reachCardConstData.ChipRegisterGroups[0].VRed, 3, 2) - 2;
            }

            // 亮分方式
            // reg0[3:2]
            this.SaveValueToReceiverAndRegisters(0, 3, 2, (byte)value);
            // The backing field is set so the PartNumPerRef setter does not rewrite the registers.
            this._partNumPerRef = (int)Math.Pow(2, value) * 16;
            RaisePropertyChanged("PartNumPerRef");
        }

        /// <summary>
        /// 灰度值
        /// </summary>
        private void PreGrayDepth()
        {
            ReceiverCardConstData reachCardConstData = receiverCard.ConstData;
            if (reachCardConstData == null)
            {
                return;
            }

            // reg0[6:5]
            byte value = (byte)(UIntOperation.GetBitsValue(reachCardConstData.ChipRegisterGroups[0].VRed, 6, 5) + 1);
            // Pro raises reg0[6:5] by one and Ultra by two, so depth 15 (field 1) shows as 14 or
            // 13; the enable rules offer Pro only above depth 13 and Ultra only above 14.
            if (FrameUltra)
            {
                value = (byte)(UIntOperation.GetBitsValue(reachCardConstData.ChipRegisterGroups[0].VRed, 6, 5) + 2);
            }

            // 灰度
            this.SaveValueToReceiverAndRegisters(0, 6, 5, value);
            this.grayDepth = 16 - value;
            RaisePropertyChanged("GrayDepth");
        }

        /// <summary>
        /// 重复刷新
        /// </summary>
        private void PreNTimesRefreshFun()
        {
            ReceiverCardConstData reachCardConstData = receiverCard.ConstData;
            if (reachCardConstData == null)
            {
                return;
            }

            // reg6[11:10]
            ushort value = (ushort)(UIntOperation.GetBitsValue(reachCardConstData.ChipRegisterGroups[6].VRed, 11, 10) + 1);
            // value is the current repeat count (field + 1) and is written as the new field,
            // adding one to the count; Ultra forces the field to 3, a count of 4. Count 1 becomes
            // 2 under Pro.
            if (FrameUltra)
            {
                value = 3;
            }

            // 重复刷新
            this.SaveValueToReceiverAndRegisters(6, 11, 10, (byte)value);
            // Field and count stay one apart, as in NTimesRefreshFun; UpdateFrameStatus2 offers
            // Pro only at counts 1 and 2, and UpdateFrameStatus3 offers Ultra only at count 1.
            this.nTimesRefreshFun = value + 1;
            RaisePropertyChanged("NTimesRefreshFun");
        }

        /// <summary>
        /// 均衡刷新
        /// </summary>
        private void PreFullrefresh()
        {
            ReceiverCardConstData reachCardConstData = receiverCard.ConstData;
            if (reachCardConstData == null)
            {
                return;
            }

            // reg6[5:4]
            ushort value = (ushort)(UIntOperation.GetBitsValue(reachCardConstData.ChipRegisterGroups[6].VRed, 5, 4) / 2);
            // Pro halves and Ultra quarters reg6[5:4] with integer division, e.g. 2 becomes 1
            // under Pro and 0 under Ultra.
            if (FrameUltra)
            {
                value = (ushort)(UIntOperation.GetBitsValue(reachCardConstData.ChipRegisterGroups[6].VRed, 5, 4) / 4);
            }

            // 均衡刷新
            this.SaveValueToReceiverAndRegisters(6, 5, 4, (byte)value);
            this._refNumPer = value;
            RaisePropertyChanged("RefNumPer");
        }

        /// <summary>
        /// 更新窗口状态
        /// </summary>
        private void UpdateFrameStatus()
        {
            // The SupportFrequencyV3_1 chip never offers Pro or Ultra; other chips evaluate each
            // checkbox separately.
            if (ChipCommon.ConstValue.NowSelectChipCommon is SupportFrequencyV3_1.Chip_MBS7253)
            {
                UpdateFrameStatus1();
            }
            else
            {
                UpdateFrameStatus2();
                UpdateFrameStatus3();
            }
        }

        /// <summary>
        /// 7253p更新窗口状态
        /// </summary>
        private static void UpdateFrameStatus1()
        {
            NovaCheckBox framepro = ExpandHelper.FindFrequencyControl("FramePro", FreqyencyGroupEnum.Bottom) as NovaCheckBox;
            if (framepro != null)
            {
                framepro.IsEnabled = false;
            }

            NovaCheckBox frameultra = ExpandHelper.FindFrequencyControl("FrameUltra", FreqyencyGroupEnum.Bottom) as NovaCheckBox;
            if (frameultra != null)
            {
                frameultra.IsEnabled = false;
            }
        }

        /// <summary>
        /// 更新窗口状态
        /// </summary>
        private void UpdateFrameStatus2()
        {
            List<int> la = new List<int>
            {
                3, 4
            };
            NovaCheckBox framepro = ExpandHelper.FindFrequencyControl("FramePro", FreqyencyGroupEnum.Bottom) as NovaCheckBox;
            if (framepro != null)
            {
                // Pro is disabled at repeat counts 3 and 4 or when FrameProCondition holds, but a
                // checked Pro stays enabled so it can be turned off.
                if (la.Contains(this.nTimesRefreshFun) || FrameProCondition())
                {
                    framepro.IsEnabled = false;
                }
                else
                {
                    framepro.IsEnabled = true;
                }

                if (FramePro)
                {
                    framepro.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// 更新窗口状态
        /// </summary>
        private void UpdateFrameStatus3()
        {
            List<int> la = new List<int>
            {
                2, 3, 4
            };
            NovaCheckBox frameultra = ExpandHelper.FindFrequencyControl("FrameUltra", FreqyencyGroupEnum.Bottom) as NovaCheckBox;
            if (frameultra != null)
            {
                // Ultra is disabled at repeat counts 2 to 4 or when FrameUltraCondition holds,
                // with the same exception for a checked box.
                if (la.Contains(this.nTimesRefreshFun) || FrameUltraCondition())
                {
                    frameultra.IsEnabled = false;
                }
                else
                {
                    frameultra.IsEnabled = true;
                }

                if (FrameUltra)
                {
                    frameultra.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// 帧超
        /// </summary>
        /// <returns>超</returns>
        private bool FrameUltraCondition()
        {
            // True (blocked) when depth is 13 or 14, the point count is 16 or 32, Pro is on, or
            // enhance mode is on; Ultra therefore needs depth 15 or more and at least 64 points.
            // Depth 15 with 64 points and Pro off gives false, so Ultra is offered.
            return !((grayDepth != 13) && (_partNumPerRef != 16) && (!framePro) && ((grayDepth != 14) && (_partNumPerRef != 32))) || GrayScaleEnhanceMode;
        }

        /// <summary>
        /// 帧
        /// </summary>
        /// <returns>帧</returns>
        private bool FrameProCondition()
        {
            // True (blocked) when depth is 13, the point count is 16, Ultra is on, or enhance mode
            // is on; depth 14 with 32 points leaves Pro available.
            return !((grayDepth != 13) && (_partNumPerRef != 16) && (!frameUltra)) || GrayScaleEnhanceMode;
        }

        /// <summary>
        /// 更新Pro和Ultra控制前置条件
        /// </summary>
        private void UpdateFrameStatu()
        {
            // While either frame mode is on, the controls for the settings that mode derives are
            // disabled.
            if (this.FrameUltra || this.FramePro)
            {
                this.ControlStatus(false);
            }
            else
            {
                this.ControlStatus(true);
            }
        }

        /// <summary>
        /// 设置灰度增强模式状态
        /// </summary>
        private void SetGrayScaleEnhanceStatus()
        {
            NovaCheckBox ckbox = ExpandHelper.FindFrequencyControl("GrayScaleEnhanceMode", FreqyencyGroupEnum.Bottom) as NovaCheckBox;
            if (ckbox == null)
            {
                return;
            }

            // With enhance mode off, its checkbox is disabled at depth 16, the top of the list.
            if (GrayScaleEnhanceMode)
            {
                ckbox.IsEnabled = true;
            }
            else
            {
                if (grayDepth > 15)
                {
                    ckbox.IsEnabled = false;
                }
                else
                {
                    ckbox.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// 将部分控制属性设置为Enabled
        /// 如果 Pro或Ultra中的任意方法开启，那么下面的控制属性设置为Enabled
        /// </summary>
        /// <param name="Isenabled">控制状态</param>
        private void ControlStatus(bool Isenabled)
        {
            NovaComboBox graydepth = ExpandHelper.FindFrequencyControl("GrayDepth", FreqyencyGroupEnum.Bottom) as NovaComboBox;

            if (graydepth != null)
            {
                // The depth combo also stays disabled while enhance mode is on, in line with
                // UpdateGrayDepthControlState.
                graydepth.IsEnabled = Isenabled && (!grayScaleEnhanceMode);
            }

            NovaComboBox partnumperref = ExpandHelper.FindFrequencyControl("PartNumPerRef", FreqyencyGroupEnum.Bottom) as NovaComboBox;
            if (partnumperref != null)
            {
                partnumperref.IsEnabled = Isenabled;
            }

            NovaNumberField numrefresfun = ExpandHelper.FindFrequencyControl("NTimesRefreshFun", FreqyencyGroupEnum.Bottom) as NovaNumberField;
            if (numrefresfun != null)
            {
                // The repeat count control is never enabled for the SupportFrequencyV3_1 chip.
                if (ChipCommon.ConstValue.NowSelectChipCommon is SupportFrequencyV3_1.Chip_MBS7253)
                {
                    numrefresfun.IsEnabled = false;
                }
                else
                {
                    numrefresfun.IsEnabled = Isenabled;
                }
            }

            NovaNumberField fullrefresh = ExpandHelper.FindFrequencyControl("Fullrefresh", FreqyencyGroupEnum.Bottom) as NovaNumberField;
            if (fullrefresh != null)
            {
                fullrefresh.IsEnabled = Isenabled;
            }

            NovaComboBox refreshrateadvance = ExpandHelper.FindFrequencyControl("RefreshRateAdvanceFunction", FreqyencyGroupEnum.Bottom) as NovaComboBox;
            if (refreshrateadvance != null)
            {
                refreshrateadvance.IsEnabled = Isenabled;
            }

            NovaComboBox refnumper = ExpandHelper.FindFrequencyControl("RefNumPer", FreqyencyGroupEnum.Bottom) as NovaComboBox;
            if (refnumper != null)
            {
                refnumper.IsEnabled = Isenabled;
            }
        }

        /// <summary>
        /// Pro帧
        /// </summary>
        public bool FramePro
        {
            get
            {
                return framePro;
            }

            set
            {
                if (framePro == value)
                {
                    return;
                }

                framePro = value;
                // The mode bit is saved first, and UpdateFrameStatu locks the derived controls
                // before UpdateProFrameRegister changes their values.
                SaveFramePro(value);
                RaisePropertyChanged("FramePro");

                UpdateFrameStatu();
                UpdateFrameStatus();
                // Turning Pro on applies its shifts to the current VRed values, and turning it off
                // restores them from VRed; UpdateCapability then recalculates with the result.
                UpdateProFrameRegister();
                UpdateCapability();
            }
        }

        /// <summary>
        /// Ultra帧
        /// </summary>
        public bool FrameUltra
        {
            get
            {
                return frameUltra;
            }

            set
            {
                if (frameUltra == value)
                {
                    return;
                }

                frameUltra = value;
                // Follows the same order as FramePro, using bit 13 of reg2's VRed word.
                SaveFrameUltra(value);
                RaisePropertyChanged("FrameUltra");

                UpdateFrameStatu();
                UpdateFrameStatus();
                UpdateProFrameRegister();
                UpdateCapability();
            }
        }

        /// <summary>
        /// 保存Pro帧
        /// </summary>
        /// <param name="temp3">启用</param>
        private void SaveFramePro(bool temp3)
        {
            if (receiverCard == null || Registers == null)
            {
                return;
            }

            // reg2[12:12]
            var constData = receiverCard.ConstData;
            // Pro is bit 12 of reg2, set in the card's VRed word and in Registers[2].V, where
            // UpdateFramePro reads it back.
            constData.ChipRegisterGroups[2].VRed = UIntOperation.SetBitsValue(constData.ChipRegisterGroups[2].VRed, 12, 12, temp3 == false ? (uint)0 : 1);
            Registers[2].V = UIntOperation.SetBitsValue(Registers[2].V, 12, 12, temp3 == false ? (uint)0 : 1);
        }

        /// <summary>
        /// 保存Utrta帧
        /// </summary>
        /// <param name="temp3">启用</param>
        private void SaveFrameUltra(bool temp3)
        {
            if (receiverCard == null || Registers == null)
            {
                return;
            }

            ReceiverCardConstData reachCardConstData = receiverCard.ConstData;
            reachCardConstData.ChipRegisterGroups[2].VRed = UIntOperation.SetBitsValue(reachCardConstData.ChipRegisterGroups[2].VRed, 13, 13, temp3 == false ? (uint)0 : 1);

            // reg2[13:13]
            Registers[2].V = UIntOperation.SetBitsValue(Registers[2].V, 13, 13, temp3 == false ? (uint)0 : 1);
        }

        /// <summary>
        /// 第五行第4列 位置空闲
        /// </summary>
        public int Line5Col4Empty
        {
            get;
            set;
        }

        /// <summary>
        /// 行开始时间
        /// </summary>
        public int LineStartTime
        {
            get
            {
                return _lineStartTime;
            }

            set
            {
                // No equality check: every assignment, including the reload in
                // UpdateLineStartTime, rewrites reg3.
                _lineStartTime = value;
                RaisePropertyChanged("LineStartTime");

                SaveLineStartTime();
            }
        }

        /// <summary>
        /// 保存 行开始时间
        /// </summary>
        private void SaveLineStartTime()
        {
            if (_receiverCard == null)
            {
                return;
            }

            // Line start time fills all of reg3's VRed word, while M, the reg3[4:0] step and O
            // live in reg3's Red, Green and Blue words.
            _receiverCard.ConstData.ChipRegisterGroups[3].VRed = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[3].VRed, 15, 0, (uint)LineStartTime);
            if (Registers != null)
            {
                WriteRegisterHelper.WriteRegister(Registers, RGBType.ALL_RGBVRed, 3, 15, 0, (uint)LineStartTime);
            }
        }

        /// <summary>
        /// 更新行开始时间
        /// </summary>
        private void UpdateLineStartTime()
        {
            if (_receiverCard == null)
            {
                return;
            }

            // Reads Registers[3].V and goes through the setter, which writes the same value back
            // to the card.
            LineStartTime = (int)UIntOperation.GetBitsValue(Registers[3].V, 15, 0);
        }
        # endregion

        #region init uipram
        /// <summary>
        /// 同步寄存器数据到显控卡
        /// </summary>
        /// <param name="constData">显控卡</param>
        public void SyncRegisterDataToReceiverCard(ReceiverCardConstData constData)
        {
            try
            {
                // Copies each card register group from the Registers entry at the same index, all
                // four channels; nothing is copied when Registers is null or empty.
                if (Registers != null && Registers.Count > 0)
                {
                    int registerCount = constData.ChipRegisterGroups.Length;
                    // The loop length is the card's group count, so Registers must have at least
                    // that many entries; a shorter list raises an exception that is logged after
                    // the earlier groups have been copied.
                    for (int i = 0; i < registerCount; i++)
                    {
                        constData.ChipRegisterGroups[i].Red = Registers[i].R;
                        constData.ChipRegisterGroups[i].Green = Registers[i].G;
                        constData.ChipRegisterGroups[i].Blue = Registers[i].B;
                        constData.ChipRegisterGroups[i].VRed = Registers[i].V;
                    }
                }
            }
            catch (Exception ex)
            {
                DefaultLogger.Instance.Log("Chip_MBS7253_Capability", string.Format("SyncRegisterDataToReceiverCard Exception={0}", ex));
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="chipTemp">芯片类型</param>
        /// <param name="regs">寄存器列表</param>
        /// <param name="frequencyModel">附加频率模式</param>
        public override void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            // In this class Chip is only null-checked in UpdateCapability, where a null chip makes
            // the calculator target 60 Hz.
            this.Chip = chipTemp;
            this.Registers = regs;
            this.FrequencyModel = frequencyModel;

            // The card is synced from the supplied registers first, so the Update* calls below
            // read the new values from either store.
            SyncRegisterDataToReceiverCard(_receiverCard.ConstData);
            // Choice lists are built only on the first call; later calls reuse them and reload
            // only the selections.
            if (isFirst)
            {
                this.InitDclkClockItemSourse();
                this.InitDclkPhaseItemSourse();
                this.InitGrayDepth_ItemSourse();
                this.InitPartNumPerRefItemSourse();   ////此处注意初始化值   ////表格加载后可不用加载
                this.InitPMNList();
            }

            // Clock, phase, duty, PMN and PLL values load before the point count, refresh
            // settings, depth and frame modes, and a final UpdateCapability recalculates once
            // everything is set.
            this.UpdateReceiverCardToUIParam();
            this.UpdatePartNumPerRef();
            this.UpdateRefNumPer();
            this.UpdateGrayDepth();
            this.UpdateGrayScaleEnhanceMode(); ////Pro,Ultra 不走这里
            this.UpdateFramePro();  ////存在于顶部按钮
            this.UpdateRepeatRefresh();
            UpdateCapability();
        }

        public void Update(ReceiverCard receiver, AddFrequencyModel model)
        {
            // The current chip is cast directly, so an InvalidCastException is thrown when another
            // chip type is selected.
            Chip = (Chip_MBS7253)ChipCommon.ConstValue.NowSelectChipCommon;
            FrequencyModel = model;
            UpdateReceiverCardToUIParam();
            UpdateCapability();
        }

        public override void UpdateReceiverCardToUIParam()
        {
            base.UpdateReceiverCardToUIParam();

            // The DCLK clock loads first because phase choices, duty bounds and the PMN list all
            // depend on its divisor.
            this.UpdateDclkClock();
            this.UpdateDclkPhase();
            this.UpdateDclkDuty();
            // The PMN list is rebuilt for the loaded clock before InitGclkStr selects the preset
            // matching the register fields; the PLL fields are read next, and O comes last, its
            // setter recalculating.
            this.InitPMNList();
            this.InitGclkStr();
            this.UpdatePLL_Param();
            this.UpdateLineStartTime();
            this.UpdatePll_O();
        }

        /// <summary>
        /// 更新FramePro
        /// </summary>
        private void UpdateFramePro()
        {
            if (receiverCard == null)
            {
                return;
            }

            // Both flags go through their setters, so a bit that differs from the current field
            // runs the same register shifts and control updates as a user toggle.
            FramePro = UIntOperation.GetBitsValue(Registers[2].V, 12, 12) != 0;

            ////顶部
            FrameUltra = UIntOperation.GetBitsValue(Registers[2].V, 13, 13) != 0;
        }

        /// <summary>
        /// 保存界面属性到显控卡
        /// </summary>
        public override void SaveUIParamToReceiverCard()
        {
            base.SaveUIParamToReceiverCard();

            // Writes clock, duty, phase, line start time and the PLL fields from the current
            // properties; SaveDclkClock also reloads phase and duty from the card before those are
            // saved again.
            SaveDclkClock();
            SaveDclkDuty();
            SaveDclkPhase();
            SaveLineStartTime();
            SavePLL_M();
            SavePLL_N();
            SavePLLO();
            SavePll_DIV();
        }

        public override void UpdateCapability(float vsfreq = -1f)
        {
            // −1 means no frequency was given and becomes 60; a FrequencyModel then overrides
            // either value with its FixedValue.
            if (vsfreq.Equals(-1f))
            {
                vsfreq = 60f;
            }

            if (FrequencyModel != null)
            {
                vsfreq = (float)FrequencyModel.FixedValue;
            }

            if (receiverCard == null)
            {
                return;
            }

            try
            {
                SupportFrequency2_1.Chip_MBS7253_Caculator chip_MBS7253_Calculator = new SupportFrequency2_1.Chip_MBS7253_Caculator();

                // With no chip object the calculator targets 60, while the refresh rate below
                // still uses vsfreq.
                float targetFre = Chip == null ? 60 : vsfreq;

                chip_MBS7253_Calculator.UpdateCapability<ModuleChipType>(receiverCard, targetFre, false);
                // Refresh rate is refreshes per vertical-sync period times the sync frequency,
                // e.g. 12 × 60 = 720.
                RefreshRate = (int)((float)receiverCard.ConstData.CapabilityParam.RefNumPerVs * vsfreq);  ////0719

                //// 2016-7-7,显控系统：关于模组能力参数计算的改动
                BrightEfficiency = (decimal)(receiverCard.ConstData.CapabilityParam.BrightEfficiency * 100);

                // GetGclkRate also stores TargetGclk on the card as it builds this text.
                GclkClockstr = GetGclkRate();

                // PLL output is (125 / divisor) × M / (N × O), to two decimals: divisor 10, M 16,
                // N 1, O 1 gives 12.5 × 16 = 200, and M 60, N 4 gives 187.5.
                PllNum = (float)Math.Round((125f / receiverCard.ConstData.CapabilityParam.DclkUnitCycle) * M / (N * O), 2);

                // The card's GCLK factors are refreshed from the reg3, reg4 and reg5 Red fields,
                // so values the property setters stored there are replaced by what the registers
                // hold.
                _receiverCard.ConstData.CapabilityParam.GclkFreqM = (byte)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[3].Red, 11, 5);
                _receiverCard.ConstData.CapabilityParam.GclkFreqN = (byte)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[4].Red, 4, 0);
                _receiverCard.ConstData.CapabilityParam.GclkFreqG = (byte)Math.Pow(2, (double)(3 - UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[3].Red, 15, 14)));
                _receiverCard.ConstData.CapabilityParam.GclkFreqDIV = (byte)(UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].Red, 9, 8) + 1);

                // GCLK ratio is M / (N × G × DIV), e.g. 60 / (4 × 1 × 1) = 15.
                float gclk_Clock = (float)(_receiverCard.ConstData.CapabilityParam.GclkFreqM * 1.0f / (_receiverCard.ConstData.CapabilityParam.GclkFreqN
                                                                            * _receiverCard.ConstData.CapabilityParam.GclkFreqG * _receiverCard.ConstData.CapabilityParam.GclkFreqDIV));
                // Row transfer time is 600 × ratio / (8 × divisor), truncated into reg1 VRed[9:0]:
                // ratio 15 with divisor 10 gives 9000 / 80 = 112.5, stored as 112; the Custom flag
                // at bit 13 of that word lies outside this field.
                float HubTransRowTime = 600f * gclk_Clock / (float)(8 * receiverCard.ConstData.CapabilityParam.DclkUnitCycle);

                receiverCard.ConstData.ChipRegisterGroups[1].VRed//BLANK_SEND <= Hiup_Trans_Row_time
                        = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].VRed, 9, 0, (uint)HubTransRowTime);

                // Range limits and error marks run after all values are recomputed, so they
                // reflect this pass.
                RangCheck();
                CheckData();

                // 灰度增强模式
                SetGrayScaleEnhanceStatus();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "MBS7253公式计算异常", Content = "Function = UpdateCapability, ex = $" + ex.StackTrace, ErrLevel = ErrLevel.Exception });
            }
        }

        /// <summary>
        /// 修改1000倍Gclk频率
        /// </summary>
        private void InitGclkStr()
        {
            if (_receiverCard == null || PMN_ItemSourse == null || Registers == null || Registers.Count <= 0)
            {
                return;
            }

            try
            {
                // Same ratio as in UpdateCapability, read from Registers' Red words; an N of 0 is
                // treated as 1 here.
                byte gclkM = (byte)UIntOperation.GetBitsValue(Registers[3].R, 11, 5);
                byte gclkN = (byte)UIntOperation.GetBitsValue(Registers[4].R, 4, 0);
                if (gclkN <= 0)
                {
                    gclkN = 1;
                }

                // G is 2^(3 − reg3[15:14]), the inverse of SavePLLO.
                byte gclkG = (byte)Math.Pow(2, (double)(3 - UIntOperation.GetBitsValue(Registers[3].R, 15, 14)));
                int div = (byte)UIntOperation.GetBitsValue(Registers[5].R, 9, 8) + 1;
                double gclkFeq = Math.Round((gclkM * 1.0 / gclkN / div / gclkG), 2);

                // A set Custom flag in reg1 V bit 13 selects the last entry, which InitPMNList
                // always makes the Custom item.
                uint bitsValue = UIntOperation.GetBitsValue(Registers[1].V, 13, 13);
                if (bitsValue == 1)
                {
                    PMN = PMN_ItemSourse.LastOrDefault();
                }
                else
                {
                    // Otherwise the first preset whose R is within 0.01 of the ratio is chosen,
                    // e.g. ratio 15 matches an R of 15, and no match falls back to Custom.
                    // Assigning through PMN runs SavePMN, which clears the flag for a preset and
                    // rewrites M, N, Div and O from the table.
                    PMN = PMN_ItemSourse.FirstOrDefault(x => WriteRegisterHelper.Equals(double.Parse(x.Value.ToString()), gclkFeq, 0.01)) ?? PMN_ItemSourse.LastOrDefault();
                }

                // For Custom the text is the computed GCLK frequency; for a preset it is the
                // preset's key, its position in the list.
                GclkClockstr = (PMN.Key == 255) ? GetGclkRate() : PMN.Key.ToString();
            }
            catch (DivideByZeroException ex)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "MBS7253初始化Gclk频率", Content = "Function = InitGclkStr(), ex = $" + ex.StackTrace, ErrLevel = ErrLevel.Exception });
            }
        }

        /// <summary>
        /// 获取Gclk 频率
        /// </summary>
        /// <returns>string</returns>
        private string GetGclkRate()
        {
            if (receiverCard == null)
            {
                return "0";
            }

            try
            {
                float _dclk;
                // DCLK comes from the selected clock's display text minus the unit, e.g. "12.50
                // MHz" parses as 12.5; with no clock selected "0" is parsed, and unparsable text
                // returns null, which the GclkClockstr setter ignores.
                if (!float.TryParse(this._dclkClock?.DispalyName.Replace("MHz", "") ?? "0", out _dclk))
                {
                    return null;
                }

                byte gclkM = (byte)UIntOperation.GetBitsValue(Registers[3].R, 11, 5);
                byte gclkN = (byte)UIntOperation.GetBitsValue(Registers[4].R, 4, 0);
                byte gclkG = (byte)Math.Pow(2, (double)(3 - UIntOperation.GetBitsValue(Registers[3].R, 15, 14)));
                int div = (byte)UIntOperation.GetBitsValue(Registers[5].R, 9, 8) + 1;
                double gclkFeq = Math.Round((gclkM * 1.0 / (gclkN * gclkG * div)), 2);

                // GCLK frequency is the rounded ratio times DCLK, e.g. 15 × 12.5 = 187.5, stored
                // on the card as TargetGclk and returned as "187.50".
                _receiverCard.ConstData.CapabilityParam.TargetGclk = (float)gclkFeq * _dclk;

                return (gclkFeq * _dclk).ToString("F2");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "MBS7253获取Gclk频率", Content = "Function = GetGclkRate(), ex = $" + ex.StackTrace, ErrLevel = ErrLevel.Exception });
                return "0";
            }
        }

        /// <summary>
        /// 检查范围
        /// </summary>
        public void RangCheck()
        {
            // Bounds the GclkDuty control from GclkUnitCycle the way DclkClock bounds DclkDuty,
            // truncated to whole percent: a cycle of 6 gives a maximum of 83 and a minimum of 16.
            NovaNumberField dclkDuty = ExpandHelper.FindFrequencyControl("GclkDuty", FreqyencyGroupEnum.Bottom) as NovaNumberField;
            if (dclkDuty != null)
            {
                NovaNumFiledControlOperation.SetControlMaxValue(dclkDuty, (int)((receiverCard.ConstData.CapabilityParam.GclkUnitCycle - 1d) * 100d / receiverCard.ConstData.CapabilityParam.GclkUnitCycle));
                NovaNumFiledControlOperation.SetControlMinValue(dclkDuty, (int)(100d / receiverCard.ConstData.CapabilityParam.GclkUnitCycle));
            }

            NovaNumberField startTime = ExpandHelper.FindFrequencyControl("LineStartTime", FreqyencyGroupEnum.Bottom) as NovaNumberField;
            if (startTime != null)
            {
                // Line start time may not exceed BlankTimeSend / divisor / 8, e.g. 800 / 10 / 8 =
                // 10.
                NovaNumFiledControlOperation.SetControlMaxValue(startTime, (decimal)receiverCard.ConstData.DecodeParamCBB.BlankTimeSend / (decimal)receiverCard.ConstData.CapabilityParam.DclkUnitCycle / 8m);
            }
        }

        /// <summary>
        /// 清除动态引用
        /// </summary>
        public void ClearReferences()
        {
            // Afterwards, methods guarded on receiverCard return early, and SwitchLanguage no
            // longer calls UpdateLanguage.
            this.receiverCard = null;
            Chip = null;
            FrequencyModel = null;

            ConstValue.SwitchLanguage -= UpdateLanguage;
        }

        /// <summary>
        /// 保存芯片值到显示卡和寄存器
        /// </summary>
        /// <param name="index">索引</param>
        /// <param name="index1">索引1</param>
        /// <param name="index2">索引2</param>
        /// <param name="value">保存值</param>
        public void SaveValueToReceiverAndRegistersV(int index, byte index1, byte index2, byte value)
        {
            if (_receiverCard == null)
            {
                return;
            }

            // Writes the bit field into all four words of the card group, then into Registers
            // through both the Red and the RGB-plus-VRed paths; use this variant when the VRed
            // copy must change too.
            _receiverCard.ConstData.ChipRegisterGroups[index].Red = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[index].Red, index1, index2, value);
            _receiverCard.ConstData.ChipRegisterGroups[index].Green = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[index].Green, index1, index2, value);
            _receiverCard.ConstData.ChipRegisterGroups[index].Blue = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[index].Blue, index1, index2, value);
            _receiverCard.ConstData.ChipRegisterGroups[index].VRed = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[index].VRed, index1, index2, value);

            if (Registers != null)
            {
                WriteRegisterHelper.WriteRegister(Registers, RGBType.ALL_Red, (ushort)index, index1, index2, value);
                WriteRegisterHelper.WriteRegister(Registers, RGBType.ALL_RGBVRed, (ushort)index, index1, index2, value);
            }
        }

        /// <summary>
        /// 保存芯片值到显示卡和寄存器
        /// </summary>
        /// <param name="index">索引</param>
        /// <param name="index1">索引1</param>
        /// <param name="index2">索引2</param>
        /// <param name="value">保存值</param>
        public void SaveValueToReceiverAndRegisters(int index, byte index1, byte index2, byte value)
        {
            if (_receiverCard == null)
            {
                return;
            }

            // Unlike SaveValueToReceiverAndRegistersV this leaves VRed untouched, which lets
            // UpdateProFrameRegister restore settings from VRed after Pro or Ultra is turned off.
            _receiverCard.ConstData.ChipRegisterGroups[index].Red = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[index].Red, index1, index2, value);
            _receiverCard.ConstData.ChipRegisterGroups[index].Green = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[index].Green, index1, index2, value);
            _receiverCard.ConstData.ChipRegisterGroups[index].Blue = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[index].Blue, index1, index2, value);

            if (Registers != null)
            {
                WriteRegisterHelper.WriteRegister(Registers, RGBType.ALL_Red, (ushort)index, index1, index2, value);
            }
        }

        /// <summary>
        /// 得到附加频率
        /// </summary>
        /// <returns>模式</returns>
        public AddFrequencyModel GetFrequencyModel()
        {
            // For the SupportFrequencyV3_1 chip, this instance's position in CardParam selects the
            // matching FrequencyDefaults entry, with null when it is absent or past the end.
            SupportFrequencyV3_1.Chip_MBS7253 tChip_MBS7253 = ChipCommon.ConstValue.NowSelectChipCommon as SupportFrequencyV3_1.Chip_MBS7253;
            if (tChip_MBS7253 != null)
            {
                ChipAbstract<Chip_MBS7253_Capability> chip_CapabilityBase = (SupportFrequencyV3_1.Chip_MBS7253)ChipCommon.ConstValue.NowSelectChipCommon;
                var indexAt = chip_CapabilityBase.CardParam.IndexOf(this);
                if (indexAt < 0 || chip_CapabilityBase.FrequencyDefaults.Count <= indexAt)
                {
                    return null;
                }

                return chip_CapabilityBase.FrequencyDefaults[indexAt];
            }

            // Otherwise the selected chip is cast to Chip_MBS7253, and only a negative index
            // returns null.
            Chip_MBS7253 chip = (Chip_MBS7253)ChipCommon.ConstValue.NowSelectChipCommon;
            var index = chip.CardParam.IndexOf(this);
            if (index < 0)
            {
                return null;
            }

            return chip.FrequencyDefaults[index];
        }

        /// <summary>
        /// 设置扫描计数
        /// </summary>
        /// <param name="registers">寄存器列表</param>
        /// <param name="index">索引</param>
        /// <param name="startBit">起始位</param>
        /// <param name="endBit">结束位</param>
        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            // Whatever arguments are passed, the scan count goes to register 0 bits 11 to 7.
            base.SetScanCountToRegister(registers, 0, 11, 7);
        }

        /// <summary>
        /// 数据检查
        /// </summary>
        private void CheckData()
        {
            NovaComboBox RefNumPer = ExpandHelper.FindFrequencyControl("RefNumPer", FreqyencyGroupEnum.Bottom) as NovaComboBox;
            NovaTextBlock GclkClockstr = ExpandHelper.FindFrequencyControl("GclkClockstr", FreqyencyGroupEnum.Bottom) as NovaTextBlock;
            NovaTextBlock PllNum = ExpandHelper.FindFrequencyControl("PllNum", FreqyencyGroupEnum.Bottom) as NovaTextBlock;
            NovaNumberField N = ExpandHelper.FindFrequencyControl("N", FreqyencyGroupEnum.Bottom) as NovaNumberField;

            if (RefNumPer != null)
            {
                // Points per refresh are marked in error when brightness efficiency exceeds 100
                // percent.
                RefNumPer.IsError = BrightEfficiency > 100;
                RaisePropertyChanged("RefNumPer");
            }

            if (GclkClockstr != null)
            {
                // GCLK text is marked in error when the GCLK units available per scan are fewer
                // than the GCLK count needed per scan.
                GclkClockstr.IsError = (_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan < _receiverCard.ConstData.CapabilityParam.GclkCountPerScan);
                RaisePropertyChanged("GclkClockstr");
            }

            if (PllNum != null)
            {
                // PLL output is in error outside 60 to 180, e.g. 187.5 is flagged and 150 is not.
                PllNum.IsError = this.PllNum < 60 || this.PllNum > 180;
                RaisePropertyChanged("PllNum");
            }

            if (N != null && DclkClock != null)
            {
                // N is in error unless 125 / divisor / N lies in 0.7..2.5: divisor 10 with N 4
                // gives 3.125 (error), and with N 8 gives 1.5625 (accepted).
                float temp = 125f / DclkClock.Key / this.N;
                N.IsError = temp < 0.7 || temp > 2.5;
                RaisePropertyChanged("N");
            }
        }

        /// <summary>
        /// 设置控制状态
        /// </summary>
        public override void SetControlStatus()
        {
            // Reapplies range limits, error marks and enable rules from the current state; the PLL
            // step below may also reload preset values into M, N, Div and O.
            this.RangCheck();
            this.CheckData();
            this.UpdateFrameStatus();
            this.UpdateFrameStatu();
            this.SetGrayScaleEnhanceStatus();

            if (pMN != null) this.UpdatePllNumControlState(pMN.Key == 255);

            // For the SupportFrequencyV3_1 chip both frame checkboxes end disabled regardless of
            // the rules above.
            if (ChipCommon.ConstValue.NowSelectChipCommon is SupportFrequencyV3_1.Chip_MBS7253)
            {
                NovaCheckBox temp1 = ExpandHelper.FindFrequencyControl("FramePro", FreqyencyGroupEnum.Bottom) as NovaCheckBox;
                if (temp1 != null)
                {
                    temp1.IsEnabled = false;
                }

                NovaCheckBox temp2 = ExpandHelper.FindFrequencyControl("FrameUltra", FreqyencyGroupEnum.Bottom) as NovaCheckBox;
                if (temp2 != null)
                {
                    temp2.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// 切换语言
        /// </summary>
        private void UpdateLanguage()
        {
            // Key 1 is used when nothing is selected.
            int temp = 1;
            if (PMN != null)
            {
                temp = PMN.Key;
            }

            // Rebuilding the list recreates the Custom entry with its text in the new language.
            this.InitPMNList();
            // The selection is restored by key into the backing field, avoiding SavePMN and
            // recalculation; a key no longer present leaves no selection.
            pMN = PMN_ItemSourse?.FirstOrDefault(item => item.Key == temp);
            RaisePropertyChanged("PMN");
        }
        #endregion

        public override void RegisterUpdateCapability(float vsfreq = -1)
        {
            // Only writes a message to the console; no capability is computed here.
            Console.WriteLine("no support");
        }
    }

}
