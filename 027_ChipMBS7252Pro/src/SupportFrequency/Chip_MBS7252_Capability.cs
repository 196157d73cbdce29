/*
 * Works as a bindable view model for the MBS7252 frequency page. Each property setter packs its
 * value into bit fields of the receiver card's chip register groups and the selected chip's
 * register list, then calls UpdateCapability to rerun the frequency calculator and refresh derived
 * values. Init stores the chip, register list and frequency model, builds the option lists on
 * first entry, and UpdateReceiverCardToUIParam decodes register bits back into properties. The
 * DCLK divisor drives most other state, because choosing it rebuilds the phase list, the duty
 * limits, the PMN preset list and the GCLK text. A PMN preset loads M, N, O and Div from a table
 * and locks those controls, while the custom entry (key 255) unlocks them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ChipCommon;
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Model;
using Chip_MBS7252_Pro.CommonClass;
using Chip_MBS7252_Pro.SupportFrequency2_1;
using Common.Controls;
using Common.Log;
using LangStrResource;
using Newtonsoft.Json;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.SampleFrameWork.UI.Wpf.Controls;
using GalaSoft.MvvmLight;
using Common.Params;

namespace Chip_MBS7252_Pro.SupportFrequency
{
    /// <summary>
    /// 频率页能力
    /// </summary>
    [ChipChild("Chip_MBS7252_Pro.ExtendProperties.UC_MBS7252_Extend")]
    public class Chip_MBS7252_Capability : Chip_CapabilityBase
    {
        #region 成员变量

        /// <summary>
        ///     存储芯片的上下文引用变量
        /// </summary>
        private Chip_MBS7252 Chip = null;

        /// <summary>
        ///     接受卡参数
        /// </summary>
        private ReceiverCard receiverCard = CommonConstValue.Instance.ReceiverCardInstance;

        /// <summary>
        ///     刷新率
        /// </summary>
        private int _refreshRate = 720;

        /// <summary>
        ///     DCLK相位
        /// </summary>
        private int _dclkPhase = 2;

        /// <summary>
        ///     灰度值
        /// </summary>
        private ObservableCollection<int> grayDepth_ItemSourse;

        /// <summary>
        ///     灰度值
        /// </summary>
        private int grayDepth;

        /// <summary>
        ///     亮度效率值
        /// </summary>
        private decimal _brightEfficiency;

        /// <summary>
        ///     DCLK占空比
        /// </summary>
        private int _dclkDuty = 50;

        /// <summary>
        ///     Dclk时钟周期
        /// </summary>
        private ObservableCollection<KeyAndValue> _dclkClock_ItemSourse;

        /// <summary>
        ///     DCLK时钟
        /// </summary>
        private KeyAndValue _dclkClock;

        /// <summary>
        ///     Dclk相位
        /// </summary>
        private ObservableCollection<int> _dclkPhase_ItemSourse;

        /// <summary>
        /// The default 200 is what the PllNum formula gives for cycle 10, M 16, N 1 and O 1: 125 /
        /// 10 × 16 / (1 × 1).
        /// </summary>
        private float pllNum = 200;

        /// <summary>
        ///     pmn
        /// </summary>
        private KeyAndValue pMN;

        /// <summary>
        /// Backing fields for the PLL values M, N and O, which default to 16, 1 and 1.
        /// </summary>
        private int m = 16;
        private int n = 1;
        /// <summary>
        /// Choices for O, filled with 1, 2, 4 and 8 by InitPartNumPerRefItemSourse.
        /// </summary>
        private ObservableCollection<int> pllo_ItemSourse = new ObservableCollection<int>();
        private int o = 1;

        /// <summary>
        ///     分频系数
        /// </summary>
        private int div = 1;

        /// <summary>
        ///     PMN
        /// </summary>
        private ObservableCollection<KeyAndValue> _pMN_ItemSourse;

        /// <summary>
        ///     Gclk时钟
        /// </summary>
        private string _gclkClockstr;

        /// <summary>
        ///     每场方块
        /// </summary>
        private int _partNumPerRef = 64;

        /// <summary>
        ///     每场方块
        /// </summary>
        private ObservableCollection<int> _partNumPerRef_ItemSourse = new ObservableCollection<int>();


        /// <summary>
        ///     Reg7.[15]
        /// </summary>
        private bool framePro;

        /// <summary>
        ///     整分频刷新 默认0   1次数
        /// </summary>
        private int _refNumPer = 0;
        /// <summary>
        /// Fixed text, because the RefnumberMode setter always resets the field to this value.
        /// </summary>
        private string _refnumberMode = "One-Shoot Mode";
        private int _lineStartTime = 7;
        #endregion

        #region 属性

        /// <summary>
        ///     寄存器
        /// </summary>
        public List<Register> Registers { get; set; }

        /// <summary>
        /// When set, its FixedValue replaces the field rate that UpdateCapability uses.
        /// </summary>
        public AddFrequencyModel FrequencyModel { get; set; }

        #endregion

        #region 构造函数

        public Chip_MBS7252_Capability()
        {
            // Removing the handler before adding it keeps at most one subscription per instance,
            // and ClearReferences removes it again.
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
            Common.Params.ConstValue.SwitchLanguage += UpdateLanguage;
        }

        /// <summary>
        /// Writes value into bits index1 down to index2 of register group index on all four
        /// receiver channels (Red, Green, Blue, VRed). It mirrors the same bits into R, G, B and V
        /// of the selected chip's register list. Unlike SaveValueToReceiverAndRegisters, this
        /// variant also touches the V channel. Nothing is written when _receiverCard is null.
        /// </summary>
        public void SaveValueToReceiverAndRegistersV(int index, byte index1, byte index2, byte value)
        {
            if(_receiverCard == null) return;
            _receiverCard.ConstData.ChipRegisterGroups[index].Red = UIntOperation.SetBitsValue
                (
                _receiverCard.ConstData.ChipRegisterGroups[index].Red
                , index1, index2, value);
            _receiverCard.ConstData.ChipRegisterGroups[index].Green = UIntOperation.SetBitsValue
                (
                _receiverCard.ConstData.ChipRegisterGroups[index].Green
                , index1, index2, value);
            _receiverCard.ConstData.ChipRegisterGroups[index].Blue = UIntOperation.SetBitsValue
                (
                _receiverCard.ConstData.ChipRegisterGroups[index].Blue
                , index1, index2, value);
            _receiverCard.ConstData.ChipRegisterGroups[index].VRed = UIntOperation.SetBitsValue
                (
                _receiverCard.ConstData.ChipRegisterGroups[index].VRed
                , index1, index2, value);
            // The chip copy is updated only when a chip is set and its selected register list
            // exists with at least two entries. Otherwise only the receiver card changes.
            if (Chip != null && Chip.Register[Chip.SelectIndex].Registers != null &&
                Chip.Register[Chip.SelectIndex].Registers.Count > 1)
            {
                Chip.Register[Chip.SelectIndex].Registers[index].R = UIntOperation.SetBitsValue
                    (
                    Chip.Register[Chip.SelectIndex].Registers[index].R
                    , index1, index2, value);
                Chip.Register[Chip.SelectIndex].Registers[index].G = UIntOperation.SetBitsValue
                    (
                    Chip.Register[Chip.SelectIndex].Registers[index].G
                    , index1, index2, value);
                Chip.Register[Chip.SelectIndex].Registers[index].B = UIntOperation.SetBitsValue
                    (
                    Chip.Register[Chip.SelectIndex].Registers[index].B
                    , index1, index2, value);
                Chip.Register[Chip.SelectIndex].Registers[index].V = UIntOperation.SetBitsValue
                    (
                    Chip.Register[Chip.SelectIndex].Registers[index].V
                    , index1, index2, value);
            }
        }
        #endregion

        #region 属性

        /// <summary>
        ///     刷新率
        /// </summary>
        public int RefreshRate
        {
            get => _refreshRate;

            set
            {
                _refreshRate = value;
                this.RaisePropertyChanged("RefreshRate");
            }
        }

        /// <summary>
        ///     灰度值列表项
        /// </summary>
        private void InitGrayDepth_ItemSourse()
        {
            // Allowed gray depths in bits. SaveGrayDepth stores 16 minus the depth, so these map
            // to register codes 3, 2, 1 and 0.
            GrayDepth_ItemSourse = new ObservableCollection<int> {13, 14, 15, 16};
        }

        /// <summary>
        ///     灰度值列表
        /// </summary>
        public ObservableCollection<int> GrayDepth_ItemSourse
        {
            get => grayDepth_ItemSourse;
            set
            {
                grayDepth_ItemSourse = value;
                RaisePropertyChanged("GrayDepth_ItemSourse");
            }
        }

        /// <summary>
        ///     灰度值
        /// </summary>
        public int GrayDepth
        {
            get => grayDepth;
            set
            {
                // Equal values return early. The register is written first so that
                // UpdateFrameStatus and UpdateCapability see the new depth.
                if (grayDepth == value) return;
                grayDepth = value;
                SaveGrayDepth();
                UpdateFrameStatus();
                RaisePropertyChanged("GrayDepth");
                UpdateCapability();
            }
        }

        /// <summary>
        ///     保存灰度值
        /// </summary>
        private void SaveGrayDepth()
        {
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint) grayDepth;
            // Bits 6..5 of group 0 hold 16 minus the depth, so depth 14 is stored as 2 and depth
            // 16 as 0.
            var value = 16 - grayDepth;
            SaveValueToReceiverAndRegistersV(0, 6, 5, (byte) value);
        }

        /// <summary>
        ///     更新灰度值
        /// </summary>
        private void UpdateGrayDepth()
        {
            // Decodes the depth from VRed of group 0 and assigns the backing field directly, not
            // through the setter, so reading does not write the register back or rerun the
            // calculator. If no list entry matches, the first entry is used.
            if(receiverCard == null) return;
            var isFind = false;
            var leveldepth = 16 - receiverCard.ConstData.ChipRegisterGroups[0].VRed.GetBitsValue(6, 5);
            foreach (var depth in GrayDepth_ItemSourse)
                if (depth == (int) leveldepth)
                {
                    grayDepth = depth;
                    RaisePropertyChanged("GrayDepth");
                    isFind = true;
                    break;
                }
            if (isFind || GrayDepth_ItemSourse.Count <= 0) return;
            grayDepth = GrayDepth_ItemSourse[0];
            RaisePropertyChanged("GrayDepth");
        }

        /// <summary>
        ///     亮度效率值
        /// </summary>
        public decimal BrightEfficiency
        {
            get => _brightEfficiency;

            set
            {
                // Rounds to two decimals by formatting the value as text and parsing it back, so
                // 87.456 becomes 87.46.
                _brightEfficiency = (decimal) float.Parse(value.ToString("f2"));
                RaisePropertyChanged("BrightEfficiency");
            }
        }

        public int Line1Col4Empty { get; set; }

        /// <summary>
        ///     初始化Dclk时钟列表
        /// </summary>
        private void InitDclkClockItemSourse()
        {
            // Builds DCLK options for divisors 31 down to 8 of a 125 MHz base, so the list runs
            // from 4.03 MHz (key 31) up to 15.63 MHz (key 8). Each Key and Value is the divisor.
            // An entry is dropped if its two-decimal text was already produced.
            byte mix = 8;
            byte max = 31;
            float dclkclock;
            var dclkStr = "";
            var dclkClockItemSourse = new List<KeyAndValue>();
            var dclkKeys = new List<string>();
            for (var i = max; i >= mix; i--)
            {
                dclkclock = 125 / (float) i;
                dclkStr = dclkclock.ToString("f2");
                var key = (byte) i;
                if (!dclkKeys.Contains(dclkStr))
                {
                    dclkClockItemSourse.Add(new KeyAndValue {Key = key, Value = (uint) key, DispalyName = dclkStr + " MHz"});
                    dclkKeys.Add(dclkStr);
                }
            }
            DclkClock_ItemSourse = new ObservableCollection<KeyAndValue>(dclkClockItemSourse);
        }

        /// <summary>
        ///     更新Dclk
        /// </summary>
        private void UpdateDclkClock()
        {
            // Selects the entry whose key equals the stored DclkUnitCycle. Assigning through the
            // DclkClock setter also saves the clock and rebuilds the lists that depend on it.
            if(receiverCard == null) return;
            foreach (var node in DclkClock_ItemSourse)
                if (node.Key == receiverCard.ConstData.CapabilityParam.DclkUnitCycle)
                {
                    DclkClock = node;
                    RaisePropertyChanged("DclkClock");
                    break;
                }

            // If nothing matched and no clock was selected before, the first entry (divisor 31) is
            // used. An earlier selection is kept when the stored cycle has no entry.
            if (DclkClock != null) return;
            DclkClock = DclkClock_ItemSourse[0];
            RaisePropertyChanged("DclkClock");
        }

        /// <summary>
        ///     Dclk时钟周期保存
        /// </summary>
        private void SaveDclkClock()
        {
            // Stores the divisor as the DCLK unit cycle, then rebuilds the phase list 0..cycle-1,
            // because the valid phases depend on the cycle.
            if(receiverCard == null || DclkClock == null) return;
            receiverCard.ConstData.CapabilityParam.DclkUnitCycle = (uint) DclkClock.Key;
            InitDclkPhaseItemSourse();
            var isFind = false;
            for (var i = 0; i < _dclkPhase_ItemSourse.Count; i++)
                if (_dclkPhase_ItemSourse[i] == receiverCard.ConstData.CapabilityParam.DclkPhase)
                {
                    DclkPhase = _dclkPhase_ItemSourse[i];
                    RaisePropertyChanged("DclkPhase");
                    isFind = true;
                    break;
                }
            // When the stored phase is out of range for the new cycle, the last phase (cycle - 1)
            // is used. For example, cycle 10 with stored phase 12 gives phase 9. The field is set
            // directly, so SaveDclkPhase and UpdateCapability do not run at this point.
            if (!isFind)
            {
                _dclkPhase = _dclkPhase_ItemSourse[_dclkPhase_ItemSourse.Count - 1];
                RaisePropertyChanged("DclkPhase");
            }
            receiverCard.ConstData.CapabilityParam.DclkPhase = (uint) DclkPhase;
            // Reapplies the stored duty ratio so that SaveDclkDuty recomputes DclkHigh for the new
            // cycle, even when DclkDuty itself is unchanged.
            DclkDuty = (int) receiverCard.ConstData.CapabilityParam.DclkHighRatio;
            SaveDclkDuty();
        }

        /// <summary>
        ///   负责Dclk初始化初始化列表
        /// </summary>
        private void InitDclkPhaseItemSourse()
        {
            if(receiverCard == null) return;
            var dclkPhaseItemSourse = new List<int>();
            // One phase per DCLK unit: a cycle of 10 yields phases 0 through 9, and a cycle of 0
            // yields an empty list.
            for (var i = 0; i < receiverCard.ConstData.CapabilityParam.DclkUnitCycle; i++) dclkPhaseItemSourse.Add(i);
            DclkPhase_ItemSourse = new ObservableCollection<int>(dclkPhaseItemSourse);
        }

        /// <summary>
        ///   更新Dlck相位
        /// </summary>
        private void UpdateDclkPhase()
        {
            // Selects the stored phase through the setter, or the last phase when the stored one
            // is not in the list. The fallback indexes Count - 1, so the list needs at least one
            // entry.
            if(receiverCard == null) return;
            var isFind = false;
            for (var i = 0; i < _dclkPhase_ItemSourse.Count; i++)
                if (_dclkPhase_ItemSourse[i] == receiverCard.ConstData.CapabilityParam.DclkPhase)
                {
                    DclkPhase = _dclkPhase_ItemSourse[i];
                    isFind = true;
                    break;
                }
            if (!isFind)
                DclkPhase = _dclkPhase_ItemSourse[_dclkPhase_ItemSourse.Count - 1];
        }

        /// <summary>
        ///     保存Dclk相位
        /// </summary>
        private void SaveDclkPhase()
        {
            if(receiverCard == null) return;
            receiverCard.ConstData.CapabilityParam.DclkPhase = (uint) DclkPhase;
        }

        /// <summary>
        ///     更新DLCK占空比
        /// </summary>
        private void UpdateDclkDuty()
        {
            if(receiverCard == null) return;
            // Going through the setter writes DclkHigh again, but only when the stored ratio
            // differs from the current duty.
            DclkDuty = (int) receiverCard.ConstData.CapabilityParam.DclkHighRatio;
        }

        /// <summary>
        ///     保存DclK 占空比
        /// </summary>
        private void SaveDclkDuty()
        {
            if(receiverCard == null) return;
            receiverCard.ConstData.CapabilityParam.DclkHighRatio = (uint) DclkDuty;
            // Converts the duty percentage into high-time units of the DCLK cycle, capped at cycle
            // - 1 so at least one low unit remains. Duty 50 with cycle 10 gives 5, and duty 100
            // with cycle 10 gives 10, capped to 9. Convert.ToByte throws OverflowException if the
            // product is above 255.
            var clkHigh = Convert.ToByte(_dclkDuty * receiverCard.ConstData.CapabilityParam.DclkUnitCycle / 100);
            clkHigh = (byte) Math.Min(clkHigh, receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1);
            receiverCard.ConstData.CapabilityParam.DclkHigh = clkHigh;
        }

        /// <summary>
        ///     UI需要展示的Dclk时钟列表
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public ObservableCollection<KeyAndValue> DclkClock_ItemSourse
        {
            get => _dclkClock_ItemSourse;

            set
            {
                _dclkClock_ItemSourse = value;
                RaisePropertyChanged("DclkClock_ItemSourse");
            }
        }

        /// <summary>
        ///     UI 显示的Dclk时钟“周期”
        /// </summary>
        public KeyAndValue DclkClock
        {
            get => _dclkClock;

            set
            {
                // Ignores null and any assignment made before the list exists.
                if (value == null || DclkClock_ItemSourse == null) return;
                // Resolves the list's own instance by key, so the selection is always an object
                // from DclkClock_ItemSourse. A key that is not in the list leaves the clock null.
                _dclkClock = DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("DclkClock");
                // SaveDclkClock must store the new cycle before InitPMNList picks the preset range
                // and InitGclkStr recomputes the GCLK text from it.
                SaveDclkClock();
                InitPMNList();
                InitGclkStr();
                var dclkDuty = ExpandHelper.FindFrequencyControl("DclkDuty", FreqyencyGroupEnum.PllGroup) as NovaNumberField;
                if (dclkDuty != null)
                {
                    // Limits the duty field to whole percentages that leave at least one high unit
                    // and one low unit. For cycle 10 the range is 10 to 90.
                    NovaNumFiledControlOperation.SetControlMaxValue(dclkDuty,
                        (int) ((receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1d) * 100d /
                               receiverCard.ConstData.CapabilityParam.DclkUnitCycle));
                    NovaNumFiledControlOperation.SetControlMinValue(dclkDuty,
                        (int) (100d / receiverCard.ConstData.CapabilityParam.DclkUnitCycle));
                }
                UpdateCapability();
            }
        }

        /// <summary>
        ///     相位
        /// </summary>
        public int DclkPhase
        {
            get => _dclkPhase;

            set
            {
                // Equal values return early, so reselecting the same phase does not rerun the
                // calculator.
                if (_dclkPhase == value) return;
                _dclkPhase = value;
                RaisePropertyChanged("DclkPhase");
                SaveDclkPhase();
                UpdateCapability();
            }
        }

        /// <summary>
        ///     Dlck相位对应的列表
        /// </summary>
        public ObservableCollection<int> DclkPhase_ItemSourse
        {
            get => _dclkPhase_ItemSourse;
            set
            {
                _dclkPhase_ItemSourse = value;
                RaisePropertyChanged("DclkPhase_ItemSourse");
            }
        }

        /// <summary>
        ///     DCLK占空比
        /// </summary>
        public int DclkDuty
        {
            get => _dclkDuty;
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

        public int Line2Col4Empty { get; set; }

        /// <summary>
        ///     生成PMN列表并保存对应的PMN结构数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        public void EachPmn(int start, int end, PMNRStruct[] PMNRStructtoData)
        {
            // Replaces the PMN list with one entry per preset number from start to end inclusive,
            // each using that number as key, value and label. It also keeps a copy of the preset
            // table, which UpdatePllNumControlState uses to fill M, N and Div. Clone copies only
            // the array, and its elements are shared with the source.
            if (PMN_ItemSourse != null)
                PMN_ItemSourse.Clear();
            var pmnItemSourse = new List<KeyAndValue>();
            for (var i = start; i <= end; i++)
                pmnItemSourse.Add(new KeyAndValue {Key = i, Value = i, DispalyName = i.ToString()});

            PMN_ItemSourse =
                new ObservableCollection<KeyAndValue>(pmnItemSourse);
            PMNRStructTypeData = (PMNRStruct[]) PMNRStructtoData.Clone();
        }

        /// <summary>
        ///     MNR PMN结构数据
        /// </summary>
        public PMNRStruct[] PMNRStructTypeData { get; set; }

        /// <summary>
        ///     负责为PMN列表赋值
        /// </summary>
        private void InitPMNList()
        {
            // A positive divisor is required, because the preset table and range depend on the
            // DCLK frequency 125 / divisor.
            if(DclkClock == null || float.Parse(DclkClock.Value.ToString()) <= 0)
                return;

            var gclkPeriod = 125 / float.Parse(DclkClock.Value.ToString());//读到芯片上时钟周期
            if (gclkPeriod <= 0)
            {
                gclkPeriod = 12.5f;
            }
            // Frequencies at or below 8.33 MHz, which means divisors 15 to 31, get PMN presets
            // 8..12. Divisors 8 to 14 get presets 1..6.
            if(Math.Round(gclkPeriod, 2) <= 8.33)
            {
                EachPmn(8, 12, CommonFunc.PMNRStruct4to8Data);
            }
            else
            {
                EachPmn(1, 6, CommonFunc.PMNRStruct8to12Data);
            }

            // Appends the custom entry with key 255 last. InitGclkStr relies on it being the last
            // item, and SavePMN treats key 255 as manual PLL entry.
            PMN_ItemSourse.Add(new KeyAndValue()
            {
                Key = 255,
                Value = 255,
                DispalyName = ModeBase.GetLangStrEx("自定义","chip_Custom")
            });
        }


        /// <summary>
        ///  对Gclk Str的存储
        /// </summary>
        public string GclkClockstr
        {
            get => _gclkClockstr;

            set
            {
                // Ignores repeated values, null, and assignments made before the PMN list exists.
                if (_gclkClockstr == value || PMN_ItemSourse == null)
                {
                    return;
                }

                if (value == null)
                {
                    return;
                }

                _gclkClockstr = value;
                RaisePropertyChanged("GclkClockstr");
            }
        }

        /// <summary>
        ///     PMN
        /// </summary>
        public KeyAndValue PMN
        {
            get => pMN;

            set
            {
                if (value == null || PMN_ItemSourse == null) return;

                // Resolves the list's own instance by key. A key not in the list yields null,
                // which SavePMN then skips.
                pMN = PMN_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("PMN");
                SavePMN();
                UpdateCapability();
            }
        }

        /// <summary>
        ///     PMN 保存
        /// </summary>
        private void SavePMN()
        {
            // Key 255 sets the self-test bit and unlocks the PLL fields for manual entry. Any
            // preset clears the bit, locks the fields and loads the preset's values.
            if (_receiverCard == null || PMN == null || Registers == null ||
                Registers.Count <= 0) return;
            if (pMN.Key == 255)
            {
                SaveSelfTest(1);
                UpdatePllNumControlState(true);
            }
            else
            {
                SaveSelfTest(0);
                UpdatePllNumControlState(false);
            }
        }

        /// <summary>
        /// Sets bit 13 of group 1's VRed on the receiver card. When the selected chip's register
        /// list has at least two entries, it also sets bit 13 of V in the Registers list passed to
        /// Init. InitGclkStr reads this bit to restore the custom selection.
        /// </summary>
        private void SaveSelfTest(uint value)
        {
            _receiverCard.ConstData.ChipRegisterGroups[1].VRed =
              UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[1].VRed,
                  13, 13, value);
            if (Chip != null && Chip.Register[Chip.SelectIndex].Registers != null && Chip.Register[Chip.SelectIndex].Registers.Count > 1)
            {
                Registers[1].V = UIntOperation.SetBitsValue(Registers[1].V, 13, 13, value);
            }
        }

        /// <summary>
        ///     PMN 列表项
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public ObservableCollection<KeyAndValue> PMN_ItemSourse
        {
            get => _pMN_ItemSourse;
            set
            {
                _pMN_ItemSourse = value;
                RaisePropertyChanged("PMN_ItemSourse");
            }
        }

        /// <summary>
        ///     pllNum
        /// </summary>
        public float PllNum
        {
            get => pllNum;

            set
            {
                // Changes smaller than 0.000001 count as equal, so float noise raises no
                // notification.
                if (Math.Abs(pllNum - value) < 0.000001)
                    return;

                pllNum = value;
                RaisePropertyChanged("pllNum");
            }
        }

        /// <summary>
        /// Enables or disables the M, N, O and Div controls, which are found by name. Any control
        /// that is missing is skipped.
        /// </summary>
        private void UpdatePllNumControlState(bool manusetOpen)
        {
            // 定义PLL的M值
            var uCMN = ExpandHelper.FindFrequencyControl("M", FreqyencyGroupEnum.PllGroup) as NovaNumberField;
            if (uCMN != null)
                NovaNumFiledControlOperation.SetControlEnableValue(uCMN, manusetOpen);

            // 定义PLL的N值
            var uCNN = ExpandHelper.FindFrequencyControl("N", FreqyencyGroupEnum.PllGroup) as NovaNumberField;
            if (uCNN != null)
                NovaNumFiledControlOperation.SetControlEnableValue(uCNN, manusetOpen);

            // 定义PLL的O值
            if (ExpandHelper.FindFrequencyControl("O", FreqyencyGroupEnum.PllGroup) is ComboBox uCComboBox)
            {
                uCComboBox.IsEnabled = manusetOpen;
            }


            var uCDivNN =
                ExpandHelper.FindFrequencyControl("Div", FreqyencyGroupEnum.PllGroup) as NovaNumberField;
            if (uCDivNN != null)
                NovaNumFiledControlOperation.SetControlEnableValue(uCDivNN, manusetOpen);

            // For a preset, takes the table row whose R equals the PMN key, or M 60 and N 4 if
            // none matches. Each assignment goes through its setter, so the registers are written
            // and the calculator reruns for each field.
            if (!manusetOpen && PMNRStructTypeData != null)
            {
                var step = PMNRStructTypeData.FirstOrDefault(item => WriteRegisterHelper.Equals((double) item.R, (double) pMN.Key, 1e-10)) ??
                           new PMNRStruct {M=60,N=4};

                M = step.M;
                N = step.N;
                Div = step.DIV;
                O = 1;
            }
        }

        public int Line3Col4Empty { get; set; }

        #region 	PLL

        public int M
        {
            get => m;

            set
            {
                // Equal values return early. M occupies bits 6..0 of group 4, a field that holds 0
                // to 127.
                if (m == value) return;
                m = value;
                this.RaisePropertyChanged("M");
                SaveValueToReceiverAndRegisters(4, 6, 0, (byte) value);
                receiverCard.ConstData.CapabilityParam.GclkFreqM = (byte) value;
                UpdateCapability();
            }
        }

        /// <summary>
        ///     初始化PLL寄存器
        /// </summary>
        private void UpdatePLL_Param()
        {
            if(receiverCard == null) return;
            // Reads M, N and Div from the Registers list passed to Init rather than from the
            // receiver card. The backing fields are assigned directly, so nothing is written back.
            // Div is stored minus one, so field 0 gives Div 1.
            m = (int) Registers[4].R.GetBitsValue(6, 0);
            this.RaisePropertyChanged("M");
            n = (int) Registers[4].R.GetBitsValue(11, 7);
            this.RaisePropertyChanged("N");
            div = (int) Registers[2].R.GetBitsValue(10, 8) + 1;
            this.RaisePropertyChanged("Div");
            // FramePro goes through its setter, so a change here writes bit 15 and reapplies the
            // progressive-frame adjustments.
            FramePro = Registers[7].R.GetBitsValue(15, 15) == 1;
        }

        public int N
        {
            get => n;

            set
            {
                // The setter has no equality check, so every assignment rewrites bits 11..7 of
                // group 4 (range 0 to 31) and reruns the calculator.
                n = value;
                this.RaisePropertyChanged("N");
                SaveValueToReceiverAndRegisters(4, 11, 7, (byte) value);
                receiverCard.ConstData.CapabilityParam.GclkFreqN = (byte) value;
                UpdateCapability();
            }
        }

        // 增益值选择
        public int O
        {
            get => o;

            set
            {
                o = value;
                this.RaisePropertyChanged("O");
                // O is stored as 3 - log2(O), so O values 1, 2, 4 and 8 become 3, 2, 1 and 0 in
                // bits 13..12 of group 4. The raw O is kept in GclkFreqG.
                SaveValueToReceiverAndRegisters(4, 13, 12, (byte) (3 - Math.Log(value, 2)));
                receiverCard.ConstData.CapabilityParam.GclkFreqG = (byte) value;
                UpdateCapability();
            }
        }

        public ObservableCollection<int> O_ItemSourse
        {
            get => pllo_ItemSourse;

            set
            {
                pllo_ItemSourse = value;
                RaisePropertyChanged("O_ItemSourse");
            }
        }

        /// <summary>
        /// Decodes O as 2^(3 - field) from group 4 Red, so field 1 gives 4. Going through the
        /// setter writes the same code back and reruns the calculator. If nothing matches, the
        /// first list entry (1) is used.
        /// </summary>
        private void UpdatePll_O()
        {
            if(receiverCard == null ) return;
            var isFind = false;
            var poValue =
                Math.Pow(2, (3 - receiverCard.ConstData.ChipRegisterGroups[4].Red.GetBitsValue(13, 12)));
            foreach (var po in O_ItemSourse)
                if (po == poValue)
                {
                    O = po;
                    this.RaisePropertyChanged("O");
                    isFind = true;
                    break;
                }
            if (isFind || O_ItemSourse.Count <= 0) return;
            O = O_ItemSourse[0];
            this.RaisePropertyChanged("O");
        }

        /// <summary>
        ///     分频系数
        /// </summary>
        public int Div
        {
            get => div;

            set
            {
                div = value;
                // Div is stored minus one in bits 10..8 of group 2, so Div 1 to 8 maps to 0 to 7.
                SaveValueToReceiverAndRegisters(2, 10, 8, (byte) (value - 1));
                receiverCard.ConstData.CapabilityParam.GclkFreqDIV = (byte) value;
                UpdateCapability();
                RaisePropertyChanged("Div");
            }
        }

        #endregion

        #region   每场方块

        /// <summary>
        ///     每场像素方块数
        /// </summary>
        public int PartNumPerRef
        {
            get => _partNumPerRef;

            set
            {
                // The register write comes before UpdateFrameStatus, which reads _partNumPerRef to
                // decide whether the progressive-frame box is enabled.
                if (_partNumPerRef == value) return;
                _partNumPerRef = value;
                RaisePropertyChanged("PartNumPerRef");
                SavePartNumPerRef();
                UpdateFrameStatus();
                UpdateCapability();
            }
        }

        /// <summary>
        ///     每场像素方块数列表项
        /// </summary>
        private void InitPartNumPerRefItemSourse()
        {
            // Besides the 64 and 128 block choices, this fills the O list with 1, 2, 4 and 8. Init
            // therefore calls it before UpdateReceiverCardToUIParam reaches UpdatePll_O.
            PartNumPerRef_ItemSourse.Clear();
            PartNumPerRef_ItemSourse.Add(64);
            PartNumPerRef_ItemSourse.Add(128);
            O_ItemSourse.Clear();
            O_ItemSourse.Add(1);
            O_ItemSourse.Add(2);
            O_ItemSourse.Add(4);
            O_ItemSourse.Add(8);
        }

        /// <summary>
        ///     保存每场像素方块数
        /// </summary>
        private void SavePartNumPerRef()
        {
            if(receiverCard == null) return;
            receiverCard.ConstData.CapabilityParam.SubFields = (uint) PartNumPerRef;
            // Bit 2 of group 0 selects 128 blocks when it is 1 and 64 blocks when it is 0.
            byte value = PartNumPerRef == 64 ? (byte) 0 : (byte) 1;
            SaveValueToReceiverAndRegistersV(0, 2, 2, value);
        }

        /// <summary>
        ///     更新每场像素方块数
        /// </summary>
        private void UpdatePartNumPerRef()
        {
            if(receiverCard == null) return;
            var isFind = false;
            // Decoded value goes through the setter, which writes it back only when it differs
            // from the current field.
            var partNumPerRef = receiverCard.ConstData.ChipRegisterGroups[0].VRed.GetBitsValue(2, 2) == 1 ? 128 : 64;
            foreach (var part in PartNumPerRef_ItemSourse)
                if (part == partNumPerRef)
                {
                    PartNumPerRef = part;
                    RaisePropertyChanged("PartNumPerRef");
                    isFind = true;
                    break;
                }
            if (isFind || PartNumPerRef_ItemSourse.Count <= 0) return;
            PartNumPerRef = PartNumPerRef_ItemSourse[0];
            RaisePropertyChanged("PartNumPerRef");
        }

        /// <summary>
        ///     每场方块列表
        /// </summary>
        public ObservableCollection<int> PartNumPerRef_ItemSourse
        {
            get => _partNumPerRef_ItemSourse;

            set
            {
                _partNumPerRef_ItemSourse = value;
                RaisePropertyChanged("PartNumPerRef_ItemSourse");
            }
        }


        /// <summary>
        ///     整分频刷新
        /// </summary>
        public int RefNumPer
        {
            get => _refNumPer;
            set
            {
                if (_refNumPer == value)
                    return;
                _refNumPer = value;
                RaisePropertyChanged("RefNumPer");
                // The whole-frame refresh count goes in bits 6..0 of group 7.
                // UpdateProFrameRegister caps the control at 64 or 127.
                SaveValueToReceiverAndRegisters(7, 6, 0, (byte) value);
                UpdateCapability();
            }
        }

        private void UpdateRefNumPer()
        {
            if(receiverCard == null) return;
            // Reads from the Registers list passed to Init, through the setter.
            RefNumPer = (int) Registers[7].R.GetBitsValue(6, 0);
        }

        public string RefnumberMode
        {
            get => _refnumberMode;
            set
            {
                // The setter ignores the incoming value and always restores the same mode text.
                _refnumberMode = "One-Shoot Mode";
                RaisePropertyChanged("RefnumberMode");
            }

        }
        /// <summary>
        ///     更新渐进帧寄存器
        /// </summary>
        private void UpdateProFrameRegister()
        {
            var receiverCardConstData = receiverCard.ConstData;
            if (receiverCard.ConstData == null) return;
            // The refresh-count control may be absent, in which case its limit is not set.
            var uCRNN = ExpandHelper.FindFrequencyControl("RefNumPer", FreqyencyGroupEnum.PllGroup) as NovaNumberField;
            // With progressive frame on, the subfield and depth fields are shifted, and up to 127
            // full-frame refreshes are allowed. With it off, both fields are reloaded from the
            // register and the limit is 64.
            if (FramePro)
            {
                // Both helpers write the register fields themselves and set the backing fields
                // without setters, so no further setter cascade starts from here.
                PerRefNumer();
                PreGrayDepth();
                if (uCRNN != null) NovaNumFiledControlOperation.SetControlMaxValue(uCRNN, 127);
            }
            else
            {
                // Assigning through the setters here can rewrite the fields and rerun
                // UpdateFrameStatus and the calculator when the decoded values differ from the
                // current ones.
                PartNumPerRef = receiverCardConstData.ChipRegisterGroups[0].VRed.GetBitsValue(2, 2) == 1
                    ? 128
                    : 64;
                GrayDepth = 16 - (int) receiverCardConstData.ChipRegisterGroups[0].VRed.GetBitsValue(6, 5);
                if (uCRNN != null) NovaNumFiledControlOperation.SetControlMaxValue(uCRNN, 64);
            }
        }

        private void PerRefNumer()
        {
            var receiverCardConstData = receiverCard.ConstData;
            if (receiverCardConstData == null) return;
            // Decrements bit 2 of group 0 on the Red, Green and Blue channels and shows 64 blocks,
            // so a stored 1 (128 blocks) becomes 0.
            var temp = receiverCardConstData.ChipRegisterGroups[0].VRed.GetBitsValue(2, 2) - 1;
            SaveValueToReceiverAndRegisters(0, 2, 2, (byte)temp);
            _partNumPerRef = 64;
            RaisePropertyChanged("PartNumPerRef");
        }

        private void PreGrayDepth()
        {
            var receiverCardConstData = receiverCard.ConstData;
            if (receiverCardConstData == null) return;
            // Raises the depth code in bits 6..5 by one, which lowers the shown depth by one bit:
            // code 2 (depth 14) becomes 3 (depth 13).
            var temp = (byte)(receiverCardConstData.ChipRegisterGroups[0].VRed.GetBitsValue(6, 5) + 1);
            SaveValueToReceiverAndRegisters(0, 6, 5, temp);
            grayDepth = 16 - temp;
            RaisePropertyChanged("GrayDepth");
        }


        /// <summary>
        ///     只有每场像素方块数为128时，渐近帧才可用
        /// </summary>
        private void UpdateFrameStatus()
        {
            var uC3 = ExpandHelper.FindFrequencyControl("FramePro", FreqyencyGroupEnum.PllGroup) as NovaCheckBox;
            if (uC3 != null)
            {
                // Progressive frame is unavailable at depth 13 or with 64 blocks per field. The
                // box stays enabled while the frame is already on, so it can still be switched
                // off.
                if (grayDepth == 13 || _partNumPerRef == 64)
                {
                    uC3.IsEnabled = false;
                }
                else
                {
                    uC3.IsEnabled = true;
                }

                if (FramePro)
                {
                    uC3.IsEnabled = true;
                }
            }
        }

        /// <summary>
        ///     控制渐进帧和灰度值是否能选择
        /// </summary>
        private void UpdateFrameStatu()
        {
            // While progressive frame is on, the depth, block and refresh controls are locked,
            // since UpdateProFrameRegister sets those values itself.
            if (FramePro)
            {
                ControlStatus(false);
            }
            else
            {
                ControlStatus(true);
            }
        }

        /// <summary>
        ///     修改可用状态
        /// </summary>
        /// <param name="Isenabled"></param>
        private static void ControlStatus(bool Isenabled)
        {
            // Each control is looked up by name and type. A control that is missing or of another
            // type is skipped.
            if (ExpandHelper.FindFrequencyControl("GrayDepth", FreqyencyGroupEnum.PllGroup) is
                NovaComboBox control1)
            {
                control1.IsEnabled = Isenabled;
            }

            if (ExpandHelper.FindFrequencyControl("PartNumPerRef", FreqyencyGroupEnum.PllGroup) is
                NovaComboBox control2)
            {
                control2.IsEnabled = Isenabled;
            }

            if (ExpandHelper.FindFrequencyControl("NTimesRefreshFun", FreqyencyGroupEnum.PllGroup) is
                NovaNumberField control3)
            {
                control3.IsEnabled = Isenabled;
            }

            if (ExpandHelper.FindFrequencyControl("Fullrefresh", FreqyencyGroupEnum.PllGroup) is
                NovaNumberField control4)
            {
                control4.IsEnabled = Isenabled;
            }
        }


        /// <summary>
        ///    Frame   渐近帧
        /// </summary>
        public bool FramePro
        {
            get => framePro;
            set
            {
                if (framePro == value)
                    return;
                // Bit 15 of group 7 holds the flag. It is written before the status and field
                // updates that read FramePro.
                framePro = value;
                SaveValueToReceiverAndRegisters(7, 15, 15, (byte) (value ? 1 : 0));
                RaisePropertyChanged("FramePro");
                UpdateFrameStatu();
                UpdateProFrameRegister();
                UpdateCapability();
            }
        }
        /// <summary>
        /// 启动线时间
        /// </summary>
        public int LineStartTime
        {
            get => _lineStartTime;
            set
            {
                // The setter has no equality check, so every assignment, including the one from
                // UpdateLineStartTime, rewrites the register.
                _lineStartTime = value;
                RaisePropertyChanged("LineStartTime");
                SaveLineStartTime();
            }

        }

        /// <summary>
        /// 保存启动线时间
        /// </summary>
        private void SaveLineStartTime()
        {
            if(_receiverCard == null) return;
            // Writes only the V channel of group 2, bits 15..0, on the receiver card and in the
            // selected chip's register list.
            _receiverCard.ConstData.ChipRegisterGroups[2].VRed =
                UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].VRed, 15, 0, (uint)LineStartTime);
            if (Chip != null && Chip.Register[Chip.SelectIndex].Registers != null && Chip.Register[Chip.SelectIndex].Registers.Count > 1)
            {
                Chip.Register[Chip.SelectIndex].Registers[2].V = UIntOperation.SetBitsValue(Chip.Register[Chip.SelectIndex].Registers[2].V, 15, 0, (uint)LineStartTime);
            }
        }

        /// <summary>
        /// 读取启动线时间
        /// </summary>
        private void UpdateLineStartTime()
        {
            if(_receiverCard == null) return;
            // Reads from the Registers list passed to Init, while the save writes to the selected
            // chip's list.
            LineStartTime = (int)(Registers[2].V.GetBitsValue(15, 0));
        }
        #endregion

        #endregion

        #region 成员函数

        /// <summary>
        ///     参数初始化赋值
        /// </summary>
        /// <param name="chipTemp"></param>
        /// <param name="regs"></param>
        /// <param name="frequencyModel"></param>
        /// <param name="isFirst">是否第一次，首次进入页面为true</param>
        public override void Init(object chipTemp, List<Register> regs,
            AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            // The cast throws InvalidCastException if chipTemp is any other chip type.
            Chip = (Chip_MBS7252) chipTemp;
            Registers = regs;
            FrequencyModel = frequencyModel;
            // Lists are built only on first entry and reused by later calls. On the first call
            // DclkClock is still null, so InitPMNList returns early. The PMN list is then built
            // when UpdateReceiverCardToUIParam selects the clock.
            if (isFirst)
            {
                InitDclkClockItemSourse();
                InitDclkPhaseItemSourse();
                InitGrayDepth_ItemSourse();
                InitPMNList();
                InitPartNumPerRefItemSourse();
            }
            // After the registers are decoded, InitGclkStr selects the PMN entry and
            // UpdateCapability recomputes the derived values.
            UpdateReceiverCardToUIParam();
            InitGclkStr();
            UpdateCapability();
        }

        public void Update(ReceiverCard receiver, AddFrequencyModel model)
        {
            // Takes the chip from the global current selection. The receiver argument is not used,
            // and the Registers list from Init is kept.
            Chip = (Chip_MBS7252)ChipCommon.ConstValue.NowSelectChipCommon;
            FrequencyModel = model;
            UpdateReceiverCardToUIParam();
            UpdateCapability();
        }

        /// <summary>
        ///     负责把receiverCard 传入的值赋值给UI属性
        /// </summary>
        public override void UpdateReceiverCardToUIParam()
        {
            base.UpdateReceiverCardToUIParam();
            // DCLK is decoded first because the phase list, the duty and the PMN list depend on
            // its cycle.
            UpdateDclkClock();
            UpdateDclkPhase();
            UpdateDclkDuty();
            // 更新PLL相关 
            UpdatePLL_Param();
            UpdateLineStartTime();
            UpdatePll_O();
            UpdateGrayDepth();
            UpdatePartNumPerRef();
            UpdateRefNumPer();
        }

        /// <summary>
        ///     UI参数回写到ReceiverCard的参数中
        /// </summary>
        public override void SaveUIParamToReceiverCard()
        {
            base.SaveUIParamToReceiverCard();
            // The clock is saved before duty and phase because both use its cycle. SaveDclkClock
            // already saves the duty, so SaveDclkDuty repeats that work.
            SaveDclkClock();
            SaveDclkDuty();
            SaveDclkPhase();
            SaveLineStartTime();
        }

        /// <summary>
        ///     更新四个Cablility的值
        /// </summary>
        public override void UpdateCapability(float vsfreq = -1f)
        {
            //带到接受卡的参数计算
            if (vsfreq.Equals(-1f))
                vsfreq = 60f;
            // A frequency model overrides both the 60 Hz default and any passed frequency.
            if (FrequencyModel != null)
                vsfreq = FrequencyModel.FixedValue;
            if (receiverCard == null) return;
            try
            {
                var calcHelpMethodTest = new Chip_MBS7252_Caculator();
                // Without a chip the calculator runs at 60 Hz, but RefreshRate below still uses
                // vsfreq.
                var t = Chip == null ? 60 : vsfreq;
                calcHelpMethodTest.UpdateCapability<ModuleChipType>(receiverCard, t, false);
                // Refreshes per VS times the field rate: 12 refreshes at 60 Hz give 720.
                RefreshRate =
                    (int) (receiverCard.ConstData.CapabilityParam.RefNumPerVs * vsfreq);
                BrightEfficiency =(decimal)(receiverCard.ConstData.CapabilityParam.BrightEfficiency * 100);
                GclkClockstr = GetGclkRate();
                // PLL output from the 125 MHz base: with cycle 10, M 16, N 1 and O 1 this is 12.5
                // × 16 = 200.
                PllNum =
                    (float) Math.Round(
                        125.0f / receiverCard.ConstData.CapabilityParam.DclkUnitCycle * M / (N * O), 2);

                // Re-derives the four GCLK factors from the Red bits of groups 4 and 2 so that
                // CapabilityParam matches the registers. This undoes the O encoding (2^(3 -
                // field)) and the Div minus-one.
                _receiverCard.ConstData.CapabilityParam.GclkFreqM =
                    (byte) _receiverCard.ConstData.ChipRegisterGroups[4].Red.GetBitsValue(6, 0);
                _receiverCard.ConstData.CapabilityParam.GclkFreqN =
                    (byte) _receiverCard.ConstData.ChipRegisterGroups[4].Red.GetBitsValue(11, 7);
                _receiverCard.ConstData.CapabilityParam.GclkFreqG =
                    (byte) Math.Pow(2, 3 - _receiverCard.ConstData.ChipRegisterGroups[4].Red.GetBitsValue(13, 12));
                _receiverCard.ConstData.CapabilityParam.GclkFreqDIV =
                    (byte) (_receiverCard.ConstData.ChipRegisterGroups[2].Red.GetBitsValue(10, 8) + 1);

                var GclkRate = _receiverCard.ConstData.CapabilityParam.GclkFreqM * 1f /
                               (_receiverCard.ConstData.CapabilityParam.GclkFreqN *
                                _receiverCard.ConstData.CapabilityParam.GclkFreqG *
                                _receiverCard.ConstData.CapabilityParam.GclkFreqDIV);
                // Stored in bits 9..0 of group 1 VRed. With GCLK ratio 16 and cycle 10 this is 600
                // × 16 / 80 = 120.
                var ClkRefExt = 600 * GclkRate / (8 * receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
                receiverCard.ConstData.ChipRegisterGroups[1].VRed =
                    (uint) receiverCard.ConstData.ChipRegisterGroups[1].VRed.SetBitsValue(9, 0, (uint) ClkRefExt);

                // RangCheck and CheckData run only when nothing above threw. Any exception is
                // logged with its stack trace and not rethrown.
                RangCheck();
                // 增加对输入值的合法性检查
                CheckData();
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "MBS7252公式计算异常",
                    Content = string.Format("Function = UpdateCapability, ex = ${0}", e.StackTrace),
                    ErrLevel = ErrLevel.Error
                });
            }
        }

        /// <summary>
        /// Selects the PMN entry that matches the current registers and fills the GCLK text.
        /// Setting PMN runs SavePMN, which locks or unlocks the PLL fields.
        /// </summary>
        private void InitGclkStr()
        {
            if(_receiverCard == null
                || PMN_ItemSourse == null
                || Registers == null
                || Registers.Count <= 0)
            {
                return;
            }
            try
            {
                var m = (byte)Registers[4].R.GetBitsValue(6, 0);
                var n = (byte)Registers[4].R.GetBitsValue(11, 7);
                var g = (byte)Math.Pow(2, 3 - Registers[4].R.GetBitsValue(13, 12));
                var div = (byte)(Registers[2].R.GetBitsValue(10, 8) + 1);
                // m, n, div and g are bytes, so these are integer divisions: 16/1/1/1 gives 16,
                // and 60/4/1/2 gives 7. A zero divisor throws DivideByZeroException, which is
                // caught below.
                var gclkFeq = Math.Round(m / n / div / g * 1.0);
                var isSelfTest = Registers[1].V.GetBitsValue(13, 13);
                // A set self-test bit selects the custom entry, the last item. Otherwise the
                // preset whose key equals the ratio is used, falling back to custom when none
                // matches.
                if (isSelfTest == 1)
                {
                    PMN = PMN_ItemSourse.LastOrDefault();
                }
                else
                {
                    PMN = PMN_ItemSourse.FirstOrDefault(x => WriteRegisterHelper.Equals(x.Key, gclkFeq, 1e-10))
                            ?? PMN_ItemSourse.LastOrDefault();
                }
                // Custom shows the computed rate, and a preset shows its number.
                GclkClockstr = PMN.Key == 255 ? GetGclkRate() : PMN.Key.ToString();
            }
            catch (DivideByZeroException e)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "MBS7252初始化Gclk频率",
                    Content = string.Format("Function = InitGclkStr(), ex = ${0}", e.StackTrace),
                    ErrLevel = ErrLevel.Error
                });
            }
        }

        /// <summary>
        /// Computes GCLK as the DCLK frequency, parsed from the selected entry's label, times the
        /// PLL ratio M / (N × G × Div). It stores the result in TargetGclk and returns it with two
        /// decimals: label 12.50 MHz and ratio 16 give 200.00.
        /// </summary>
        private string GetGclkRate()
        {
            if (receiverCard == null)
            {
                return "0";
            }
            try
            {
                // With no clock selected the text is 0, which gives 0.00. A label that does not
                // parse returns null, which the GclkClockstr setter ignores.
                if (!float.TryParse(_dclkClock?.DispalyName.Replace("MHz", "") ?? "0", out float dclkFeq))
                {
                    return null;
                }
                var m = (byte)Registers[4].R.GetBitsValue(6, 0);
                var n =(byte)Registers[4].R.GetBitsValue(11, 7);
                var g = (byte)Math.Pow(2, 3 - Registers[4].R.GetBitsValue(13, 12));
                var div = (byte)(Registers[2].R.GetBitsValue(10, 8) + 1);
                // Multiplying by 1.0 makes this a double division, unlike the integer ratio in
                // InitGclkStr.
                var gclkRate = Math.Round(m / (n * g * div * 1.0), 2);
                _receiverCard.ConstData.CapabilityParam.TargetGclk =((float)gclkRate * dclkFeq);
                return (gclkRate * dclkFeq).ToString("F2");
            }
            catch(Exception e)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "MBS7252获取Gclk频率",
                    Content = string.Format("Function = GetGclkRate(), ex = ${0}", e.StackTrace),
                    ErrLevel = ErrLevel.Error
                });
                return "0";
            }
        }


    /// <summary>
    /// Limits the GCLK duty field in the same way as the DCLK duty, so a GCLK cycle of 8 gives a
    /// range of 12 to 87.
    /// </summary>
    public void RangCheck()
    {
            //GclkDuty
            var gclkDutyBox = ExpandHelper.FindFrequencyControl("GclkDuty", FreqyencyGroupEnum.PllGroup) as NovaNumberField;
            if (gclkDutyBox != null)
            {
                NovaNumFiledControlOperation.SetControlMaxValue(gclkDutyBox,
                (int)((receiverCard.ConstData.CapabilityParam.GclkUnitCycle - 1d) * 100d / receiverCard.ConstData.CapabilityParam.GclkUnitCycle));
                NovaNumFiledControlOperation.SetControlMinValue(gclkDutyBox,
                    (int)(100d / receiverCard.ConstData.CapabilityParam.GclkUnitCycle));
            }
            //LineStartTime
            var lineStartTimeBox = ExpandHelper.FindFrequencyControl("LineStartTime", FreqyencyGroupEnum.PllGroup) as NovaNumberField;
            if (lineStartTimeBox != null)
            {
                // Line start time may not exceed the blank send time in units of 8 DCLK cycles:
                // blank 800 with cycle 10 gives 10.
                NovaNumFiledControlOperation.SetControlMaxValue(lineStartTimeBox,
                (decimal)receiverCard.ConstData.DecodeParamCBB.BlankTimeSend / receiverCard.ConstData.CapabilityParam.DclkUnitCycle / 8);
            }
    }

        /// <summary>
        ///     清理掉引用结构
        /// </summary>
        public void ClearReferences()
        {
            // Drops the references and unsubscribes the language handler that the constructor
            // attached.
            receiverCard = null;
            Chip = null;
            FrequencyModel = null;
            Common.Params.ConstValue.SwitchLanguage -= UpdateLanguage;
        }

        /// <summary>
        /// 
        /// 往成员变量两处一起赋值MV
        /// </summary>
        /// <param name="index"></param>
        /// <param name="index1"></param>
        /// <param name="index2"></param>
        /// <param name="value"></param>
        public void SaveValueToReceiverAndRegisters(int index, byte index1, byte index2, byte value)
        {
            // Same as SaveValueToReceiverAndRegistersV, but only the Red, Green and Blue channels
            // are written and V is left unchanged.
            if (_receiverCard == null) return;
            _receiverCard.ConstData.ChipRegisterGroups[index].Red = UIntOperation.SetBitsValue
                (
                _receiverCard.ConstData.ChipRegisterGroups[index].Red
                , index1, index2, value);
            _receiverCard.ConstData.ChipRegisterGroups[index].Green = UIntOperation.SetBitsValue
                (
                _receiverCard.ConstData.ChipRegisterGroups[index].Green
                , index1, index2, value);
            _receiverCard.ConstData.ChipRegisterGroups[index].Blue = UIntOperation.SetBitsValue
                (
                _receiverCard.ConstData.ChipRegisterGroups[index].Blue
                , index1, index2, value);
            if (Chip != null && Chip.Register[Chip.SelectIndex].Registers != null &&
                Chip.Register[Chip.SelectIndex].Registers.Count > 1)
            {
                Chip.Register[Chip.SelectIndex].Registers[index].R = UIntOperation.SetBitsValue
                    (
                    Chip.Register[Chip.SelectIndex].Registers[index].R
                    , index1, index2, value);
                Chip.Register[Chip.SelectIndex].Registers[index].G = UIntOperation.SetBitsValue
                    (
                    Chip.Register[Chip.SelectIndex].Registers[index].G
                    , index1, index2, value);
                Chip.Register[Chip.SelectIndex].Registers[index].B = UIntOperation.SetBitsValue
                    (
                    Chip.Register[Chip.SelectIndex].Registers[index].B
                    , index1, index2, value);
            }
        }

        /// <summary>
        /// 注：因为外部参数修改后需要指定定频率对应的频率计算能力值，所以在这里要有返回！
        /// </summary>
        public AddFrequencyModel GetFrequencyModel()
        {
            // Finds this instance's position in the selected chip's CardParam and returns the
            // default frequency model at the same index, or null when the instance is not listed.
            var chip = (Chip_MBS7252)ChipCommon.ConstValue.NowSelectChipCommon;
            var idx = chip.CardParam.IndexOf(this);
            if (idx < 0) return null;
            return chip.FrequencyDefaults[idx];
        }


        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            // Always writes the scan count to group 0 bits 11..7, ignoring the passed index and
            // bit range.
            base.SetScanCountToRegister(registers, 0, 11, 7);
        }

        private void CheckData()
        {
            // Skipped until a DCLK entry is selected, because the N check divides by its key.
            if (DclkClock == null) return;
            // 数据检查
            var grayScaleEnhanceMode
                = ExpandHelper.FindFrequencyControl("GrayScaleEnhanceMode", FreqyencyGroupEnum.PllGroup) as NovaCheckBox;
            var rfnumper
                = ExpandHelper.FindFrequencyControl("RefNumPer", FreqyencyGroupEnum.PllGroup) as NovaComboBox;
            var gclkClockStr
                = ExpandHelper.FindFrequencyControl("GclkClockstr", FreqyencyGroupEnum.PllGroup) as NovaTextBlock;
            var pllNum = ExpandHelper.FindFrequencyControl("PllNum", FreqyencyGroupEnum.PllGroup) as NovaTextBlock;
            var uCNN = ExpandHelper.FindFrequencyControl("N", FreqyencyGroupEnum.PllGroup) as NovaNumberField;
            if (grayScaleEnhanceMode != null)
            {
                // Gray-scale enhance is available only when the depth code is nonzero, that is,
                // when the depth is below 16.
                grayScaleEnhanceMode.IsEnabled = _receiverCard.ConstData.ChipRegisterGroups[0].Red.GetBitsValue(6, 5) != 0;
            }
            //刷新效率 亮度效率
            if (rfnumper != null)
            {
                // Brightness efficiency above 100 percent marks the refresh-count control as an
                // error.
                rfnumper.IsError = BrightEfficiency > 100;
                RaisePropertyChanged("RefNumPer");
            }
            
            if (gclkClockStr != null)
            {
                // Flagged when the GCLK units available per scan are fewer than the count needed
                // per scan.
                gclkClockStr.IsError = _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan <
                                           _receiverCard.ConstData.CapabilityParam.GclkCountPerScan;
                RaisePropertyChanged("GclkClockstr");
            }

            if (pllNum != null)
            {
                // PLL output must lie between 60 and 180, so the default 200 is flagged.
                pllNum.IsError = PllNum < 60 || PllNum > 180;
                RaisePropertyChanged("PllNum");
            }

            if (uCNN != null)
            {
                _receiverCard.ConstData.CapabilityParam.GclkFreqM =
                    (byte) _receiverCard.ConstData.ChipRegisterGroups[4].Red.GetBitsValue(6, 0);
                _receiverCard.ConstData.CapabilityParam.GclkFreqN =
                    (byte) _receiverCard.ConstData.ChipRegisterGroups[4].Red.GetBitsValue(11, 7);
                _receiverCard.ConstData.CapabilityParam.GclkFreqG =
                    (byte) Math.Pow(2, 3 - _receiverCard.ConstData.ChipRegisterGroups[4].Red.GetBitsValue(13, 12));
                _receiverCard.ConstData.CapabilityParam.GclkFreqDIV =
                    (byte) (_receiverCard.ConstData.ChipRegisterGroups[2].Red.GetBitsValue(10, 8) + 1);
                var gclk = _receiverCard.ConstData.CapabilityParam.GclkFreqM * 1f /
                        (_receiverCard.ConstData.CapabilityParam.GclkFreqN *
                            _receiverCard.ConstData.CapabilityParam.GclkFreqG *
                            _receiverCard.ConstData.CapabilityParam.GclkFreqDIV);
                // bkfeq and lineTime scale the Red counts in group 1 bits 9..0 and group 2 bits
                // 7..0 by 8 × cycle / GCLK ratio.
                var bkfeq = (receiverCard.ConstData.ChipRegisterGroups[1].Red.GetBitsValue(9, 0) / gclk) * 8 *
                            receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
                var lineTime = (receiverCard.ConstData.ChipRegisterGroups[2].Red.GetBitsValue(7, 0) / gclk) * 8 *
                            receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
                // Input to the PLL after the N divider: divisor 10 with N 8 gives 1.5625, while N
                // 1 gives 12.5. N is flagged only when this value is outside 0.7 to 2.5 and both
                // derived times are under 600.
                var temp = 125.0f / DclkClock.Key / N;
                uCNN.IsError = ((temp < 0.7 || temp > 2.5) && bkfeq < 600 && lineTime < 600);
                RaisePropertyChanged("N");
            }
        }

        /// <summary>
        /// Reapplies enabled states, ranges and error flags to the named controls. The PMN lock
        /// state is restored only when a PMN is selected.
        /// </summary>
        public override void SetControlStatus()
        {
            UpdateFrameStatus();
            UpdateFrameStatu();
            RangCheck();
            CheckData();
            if (pMN != null)
                UpdatePllNumControlState(pMN.Key == 255);
        }


        private void UpdateLanguage()
        {
            // Relabels the config button in the current language when the button exists.
            if (ExpandHelper.FindFrequencyControl("BtnSettingConfig", FreqyencyGroupEnum.PllGroup) is NovaButton control)
            {
                control.Text = ModeBase.GetLangStrEx("频率选择", "chipF_SelectGclkRate");
            }

            RaisePropertyChanged("BtnSettingConfig");
        }
        #endregion
    }
}
