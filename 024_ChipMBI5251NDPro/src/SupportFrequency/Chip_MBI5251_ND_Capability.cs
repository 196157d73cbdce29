/*
 * Exposes the MBI5251 ND clock and timing settings (DCLK and GCLK dividers, phases and duty
 * cycles, gray depth, refresh multiplier, GCLK multiplier mode and three timing counts) as
 * bindable properties. It keeps them in step with a register list and with a receiver card's
 * CapabilityParam data. Init stores the registers, chip and frequency model, builds the option
 * lists on first use, loads the current values through the Update methods, and then recomputes
 * capability. The setting setters save their value back, either to CapabilityParam fields or to R
 * and V register bit fields through WriteRegisterHelper, and most then call UpdateCapability.
 * UpdateCapability runs the calculator at the chosen frame rate, derives the refresh rate and
 * brightness efficiency, and flags the clock combo boxes when limits are not met.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using ChipCommon.Attributes;
using ChipCommon.Helper;
using Common.Log;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.SampleFrameWork.UI.Wpf.Controls;
using Nova.DMLayer.Common;
using Chip_MBI5251_ND_Pro.SupportFrequency2_1;
using ChipCommon.Enums;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Newtonsoft.Json;

namespace Chip_MBI5251_ND_Pro.SupportFrequency
{
    /// <summary>
    /// The attribute carries the full type name of the extension view model as a string.
    /// </summary>
    [ChipChild("Chip_MBI5251_ND_Pro.ViewModel.UC_MBI5251_ND_Extend")]
    public class Chip_MBI5251_ND_Capability : Chip_CapabilityBase
    {
        /// <summary>
        /// 主控+接收卡的芯片
        /// </summary>
        private object Chip = null;

        /// <summary>
        /// The calculator that UpdateCapability feeds with the receiver card and frame rate, and
        /// that SetControlRed asks for the lowest allowed DCLK frequency.
        /// </summary>
        private readonly Chip_MBI5251_ND_Pro.SupportFrequency2_1.Chip_MBI5251_ND_Caculator _caculator = new Chip_MBI5251_ND_Pro.SupportFrequency2_1.Chip_MBI5251_ND_Caculator();
        /// <summary>
        /// Taken once from the global receiver card instance when the object is built. It is read
        /// only to decide whether BrightEfficiency is refreshed; the value itself comes from
        /// _receiverCard.
        /// </summary>
        private readonly ReceiverCardConstData _receiverConstData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;

        /// <summary>
        /// Option lists bound to the combo boxes. The KeyAndValue setters below look up the chosen
        /// item in these lists by Key, and they fill an empty list before the lookup.
        /// </summary>
        private ObservableCollection<KeyAndValue> _refershMult_ItemSourse = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<KeyAndValue> _grayDepth_ItemSourse = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<KeyAndValue> _dclkClock_ItemSourse = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<int> _dclkPhase_ItemSourse = new ObservableCollection<int>();
        private ObservableCollection<KeyAndValue> _gclkFreq_ItemSourse = new ObservableCollection<KeyAndValue>();
        private ObservableCollection<int> _gclkPhase_ItemSourse = new ObservableCollection<int>();

        /// <summary>
        /// The KeyAndValue fields hold the matching item from their option list, or null when no
        /// item has the key, and never the object that was passed to the setter.
        /// </summary>
        private KeyAndValue _grayDepth;
        private decimal _brightEfficiency;
        private KeyAndValue _refershMult;
        private KeyAndValue _dclkClock;
        private int _dclkPhase;
        private KeyAndValue _gclkFreq;
        private int _gclkPhase;
        private int _gclkDuty;

        /// <summary>
        /// The displayed refresh rate. It stays at 720 until UpdateCapability computes RefNumPerVs
        /// times the frame rate, for example 12 × 60 = 720.
        /// </summary>
        private int _refreshRate = 720;
        /// <summary>
        /// DCLK NumOfCPT DCLK占空比
        /// </summary>
        private int _dclkDuty = 50;

        private bool _gclkMutiplier = false;

        /// <summary>
        /// The three timing counts start at 64, which fits the bit fields (7..0 or 6..0) that their
        /// Save methods write into V registers 2 to 4.
        /// </summary>
        private uint _tGclkExtendCycleNum = 64;

        private uint _tGclkExTendSequece = 64;

        private uint _tMBI515xDhT = 64;

        #region ItemSourse

        /// <summary>
        /// The list setters replace the whole collection and raise PropertyChanged, so the bound
        /// control gets the new list. The Init methods rely on this because they assign new
        /// collections.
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
        /// With Replace, Json.NET assigns a freshly built collection on deserialization instead of
        /// adding the items to the one created by the field initializer, so no duplicate entries
        /// appear.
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

        /// <summary>
        /// Phase lists hold 0 up to the unit cycle minus one, and they are rebuilt whenever the
        /// matching clock is set.
        /// </summary>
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
        #endregion

        #region 刷新率 初始化状态需要获取
        /// <summary>
        /// This is only assigned by UpdateCapability and has no save step, so it is display-only.
        /// </summary>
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

        #region 灰度
        public KeyAndValue GrayDepth
        {
            get { return _grayDepth; }
            set
            {
                // A null value is ignored, so clearing the selection keeps the previous depth.
                if (_grayDepth == value || value == null)
                    return;
                if (IsItemSourceNullOrEmpty(GrayDepth_ItemSourse))
                {
                    InitGrayDepthList();
                }
                // A key that is not in the list stores null, and SaveGrayDepth then skips the
                // register write because it returns on a null GrayDepth.
                _grayDepth = GrayDepth_ItemSourse.FirstOrDefault(x => value.Key == x.Key);

                RaisePropertyChanged("GrayDepth");
                // Saving first means UpdateCapability runs with the new GrayDepth already in
                // CapabilityParam and in R register 0.
                SaveGrayDepth();
                UpdateCapability();
            }
        }
        #endregion

        #region 亮度效能
        public decimal BrightEfficiency
        {
            get { return _brightEfficiency; }
            set
            {
                // The value is rounded to two decimals through text, for example 87.456 becomes
                // "87.46" and then 87.46.
                _brightEfficiency = (decimal)float.Parse(value.ToString("f2"));
                RaisePropertyChanged("BrightEfficiency");
            }
        }
        #endregion

        #region 亮度补偿等效刷新数
        /// <summary>
        // <summary>
        // 亮度补偿等效刷新数
        // </summary>
        /// </summary>
        public KeyAndValue RefershMult1
        {
            get { return _refershMult; }
            set
            {
                if (_refershMult == value || RefershMult1_ItemSourse == null || value == null)
                    return;
                if (IsItemSourceNullOrEmpty(RefershMult1_ItemSourse))
                {
                    InitPartNumPerRefList();
                }
                // Only the Key reaches R register 1 bit 10: Key 0 stands for 1 and Key 1 for 2, as
                // built by InitPartNumPerRefList.
                _refershMult = RefershMult1_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("RefershMult1");
                SaveRefershMult();
                UpdateCapability();
            }
        }
        #endregion

        #region DCLK时钟频率
        /// <summary>
        // <summary>
        // DCLK时钟频率,与DCLK的相位关系密切，需要修改DCLK相位
        // </summary>
        /// </summary>
        public KeyAndValue DclkClock
        {
            get { return _dclkClock; }
            set
            {
                // There is no equality check here. Setting the same item again still saves,
                // rebuilds the phase list and recomputes.
                if (value == null)
                    return;
                if (IsItemSourceNullOrEmpty(DclkClock_ItemSourse))
                {
                    InitDclkItemList();
                }
                _dclkClock = DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("DclkClock");
                // This must come before InitDclkPhaseItemList, because that method reads
                // DclkUnitCycle from CapabilityParam to size the phase list.
                SaveDclkFreq();
                InitDclkPhaseItemList();
                UpdateCapability();
            }
        }
        #endregion

        #region DCLK相位
        /// <summary>
        // <summary>
        // DCLK相位
        // </summary>
        /// </summary>
        public int DclkPhase
        {
            get { return _dclkPhase; }
            set
            {
                // The value is not checked against the list range here. UpdateDclkPhase clamps it
                // to the last list entry before assigning.
                if (_dclkPhase == value || DclkPhase_ItemSourse == null)
                    return;
                _dclkPhase = value;
                RaisePropertyChanged("DclkPhase");
                // The phase only goes to CapabilityParam.DclkPhase. No capability recalculation
                // follows.
                SaveDclkPhase();
            }
        }
        #endregion

        #region DLCK占空比
        /// <summary>
        // <summary>
        // DLCK占空比
        // </summary>
        /// </summary>
        public int DclkDuty
        {
            get { return _dclkDuty; }
            set
            {
                // DclkDuty is a percentage. SaveDclkHighRatio writes it to V register 1 bits 6..0
                // and derives DclkHigh from it.
                if (_dclkDuty == value)
                    return;
                _dclkDuty = value;
                RaisePropertyChanged("DclkDuty");
                SaveDclkHighRatio();
            }
        }
        #endregion

        #region GCLK约束时钟频率
        /// <summary>
        // <summary>
        // GCLK时钟频率
        // </summary>
        /// </summary>
        public KeyAndValue GclkFreq
        {
            get { return _gclkFreq; }
            set
            {
                if (value == null)
                    return;
                if (IsItemSourceNullOrEmpty(GclkFreq_ItemSourse))
                {
                    InitGclkItemList();
                }
                if (value != null)
                {
                    // As with DclkClock, the list's own item is stored. An unknown key stores null
                    // and leaves GclkUnitCycle unchanged.
                    _gclkFreq = GclkFreq_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                }
                RaisePropertyChanged("GclkFreq");

                // The save comes before the phase rebuild because InitGclkPhaseItemList sizes its
                // list from the saved GclkUnitCycle.
                SaveGclkFreq();
                InitGclkPhaseItemList();
                UpdateCapability();
            }
        }
        #endregion

        #region GCLK 相位
        /// <summary>
        // <summary>
        // GCLK相位
        // </summary>
        /// </summary>
        public int GclkPhase
        {
            get { return _gclkPhase; }
            set
            {
                if (_gclkPhase == value)
                    return;
                // Unlike DclkPhase, an empty list is filled first. The rebuild assigns its own
                // clamped phase, but the value passed in is stored right afterwards and replaces
                // it.
                if (IsItemSourceNullOrEmpty(GclkPhase_ItemSourse))
                {
                    InitGclkPhaseItemList();
                }
                _gclkPhase = value;
                RaisePropertyChanged("GclkPhase");
                // This saves only to CapabilityParam.GclkPhase.
                SaveGclkPhase();
            }
        }
        #endregion

        #region GCLK 占空
        /// <summary>
        // <summary>
        // GCLK占空
        // </summary>
        /// </summary>
        public int GclkDuty
        {
            get { return _gclkDuty; }
            set
            {
                if (_gclkDuty == value)
                    return;
                _gclkDuty = value;
                RaisePropertyChanged("GclkDuty");
                // SaveGclkDuty writes the percentage to V register 0 bits 6..0 and converts it to
                // GclkHigh in clock units.
                SaveGclkDuty();
            }
        }
        #endregion

        #region 灰度刷新模式
        /// <summary>
        // <summary>
        // 灰度刷新模式
        // </summary>
        /// </summary>
        public bool GclkMutiplier
        {
            get { return _gclkMutiplier; }
            set
            {
                if (_gclkMutiplier == value)
                    return;
                _gclkMutiplier = value;
                RaisePropertyChanged("GclkMutiplier");
                // This is stored as 1 or 0 in R register 1 bit 9.
                SaveGclkMutiplier();
                UpdateCapability();
            }
        }
        #endregion

        #region TGCLK约束增加时钟数属性
        /// <summary>
        // <summary>
        // TGCLK约束增加时钟数属性
        // </summary>
        /// </summary>
        public uint TGclkExtendCycleNum
        {
            get { return _tGclkExtendCycleNum; }
            set
            {
                // PropertyChanged is raised before the equality check, so the binding refreshes
                // even when the value does not change; the save and recalculation run only on a
                // change.
                RaisePropertyChanged("TGclkExtendCycleNum");
                if (_tGclkExtendCycleNum == value)
                    return;
                _tGclkExtendCycleNum = value;
                SaveTGclkExtendCycleNum();
                UpdateCapability();
            }
        }
        #endregion

        #region TGCLK约束延长时序属性
        /// <summary>
        // <summary>
        // TGCLK约束延长时序属性
        // </summary>
        /// </summary>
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
                UpdateCapability();
            }
        }
        #endregion

        #region TMBI515xDhT
        /// <summary>
        // <summary>
        // TMBI515xDhT
        // </summary>
        /// </summary>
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
                UpdateCapability();
            }
        }
        #endregion


        public int Line2Col4Empty { get; set; }

        public int Line4Col4Empty { get; set; }


        /// <summary>
        /// 从内存中更新参数到界面
        /// </summary>
        public override void UpdateReceiverCardToUIParam()
        {
            // Clocks are loaded before phases because the clock setters rebuild the phase lists
            // that UpdateDclkPhase and UpdateGclkPhase then index and clamp against.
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

            // The base update runs after all chip-specific values are in place.
            base.UpdateReceiverCardToUIParam();
        }

        #region 从内存中更新参数到界面
        private void UpdateDclkClock()
        {
            if (_receiverCard == null || DclkClock_ItemSourse == null)
                return;
            foreach (KeyAndValue keyval in DclkClock_ItemSourse)
            {
                // The list Key is the divider, so it is matched against the stored unit cycle.
                if (keyval.Key == _receiverCard.ConstData.CapabilityParam.DclkUnitCycle)
                {
                    DclkClock = keyval;
                    break;
                }
            }

            // If nothing matched, the previous selection is kept. Only when there is none does the
            // first item (divider 64, 1.95 MHz) become the selection.
            if (DclkClock == null)
            {
                DclkClock = DclkClock_ItemSourse[0];
            }
        }

        private void UpdateDclkPhase()
        {
            if (_receiverCard == null || DclkPhase_ItemSourse == null)
                return;
            // The stored phase is clamped to the last list entry. For example, with unit cycle 8
            // the list is 0..7, so a stored 10 becomes 7.
            if (_receiverCard.ConstData.CapabilityParam.DclkPhase > DclkPhase_ItemSourse[DclkPhase_ItemSourse.Count - 1])
            {
                DclkPhase = DclkPhase_ItemSourse[DclkPhase_ItemSourse.Count - 1];
            }
            else
            {
                DclkPhase = (int)_receiverCard.ConstData.CapabilityParam.DclkPhase;
            }
        }

        private void UpdateDclkDuty()
        {
            if (Registers == null)
                return;
            // Seven bits give a duty of 0 to 127. This is the same field that SaveDclkHighRatio
            // writes.
            DclkDuty = (int)Registers[1].V.GetBitsValue((byte)6, (byte)0);
        }

        private void UpdateGclkClock()
        {
            if (_receiverCard == null || GclkFreq_ItemSourse == null)
                return;
            foreach (KeyAndValue keyval in GclkFreq_ItemSourse)
            {
                if (keyval.Key == _receiverCard.ConstData.CapabilityParam.GclkUnitCycle)
                {
                    GclkFreq = keyval;
                    break;
                }
            }

            // This follows the same fallback as UpdateDclkClock: an existing selection is kept
            // when no key matches.
            if (GclkFreq == null)
            {
                GclkFreq = GclkFreq_ItemSourse[0];
            }
        }

        private void UpdateGclkPhase()
        {
            if (_receiverCard == null || GclkPhase_ItemSourse == null)
                return;
            // The clamp works as in UpdateDclkPhase, here against the GCLK phase list.
            if (_receiverCard.ConstData.CapabilityParam.GclkPhase > GclkPhase_ItemSourse[GclkPhase_ItemSourse.Count - 1])
            {
                GclkPhase = GclkPhase_ItemSourse[GclkPhase_ItemSourse.Count - 1];
            }
            else
            {
                GclkPhase = (int)_receiverCard.ConstData.CapabilityParam.GclkPhase;
            }

        }

        private void UpdateGclkDuty()
        {
            if (Registers == null) return;
            // This is V register 0 bits 6..0, the field that SaveGclkDuty writes.
            GclkDuty = (int)Registers[0].V.GetBitsValue((byte)6, (byte)0);
        }

        private void UpdateGrayDepth()
        {
            if (_receiverCard == null || GrayDepth_ItemSourse == null || Registers == null)
                return;
            // The two bits give a key of 0 to 3, which maps to 16 down to 13 bits. A value with no
            // matching item leaves GrayDepth unchanged.
            int grayDepthResult = (int)Registers[0].R.GetBitsValue((byte)7, (byte)6);
            KeyAndValue target = GrayDepth_ItemSourse
                .FirstOrDefault(item => item.Key == grayDepthResult);
            if (target != null)
            {
                GrayDepth = target;
            }
        }

        private void UpdateRefershMult()
        {
            if (RefershMult1_ItemSourse == null || Registers == null) return;

            // Bit 10 of R register 1 holds the refresh multiplier key, which is 0 or 1.
            uint itemKey = Registers[1].R.GetBitsValue((byte)10, (byte)10);
            KeyAndValue target = RefershMult1_ItemSourse.FirstOrDefault(item => item.Key == itemKey);
            if (target != null)
            {
                RefershMult1 = target;
            }
        }

        private void UpdateGclkMutiplier()
        {
            if (Registers == null) return;
            uint tempValue = Registers[1].R.GetBitsValue((byte)9, (byte)9);
            // Any nonzero bit value turns the multiplier mode on.
            GclkMutiplier = (tempValue != 0);
        }

        private void UpdateTGclkExtendCycleNum()
        {
            if (Registers == null)
            {
                return;
            }
            // Bits 7..0 of V register 2, where SaveTGclkExtendCycleNum writes it.
            TGclkExtendCycleNum = Registers[2].V.GetBitsValue((byte)7, (byte)0);
        }

        private void UpdateTGclkExTendSequece()
        {
            if (Registers == null)
            {
                return;
            }
            // This is V register 3 bits 7..0, the field SaveTGclkExTendSequece writes.
            TGclkExTendSequece = Registers[3].V.GetBitsValue((byte)7, (byte)0);
        }

        private void UpdateTMBI515xDhT()
        {
            if (Registers == null)
            {
                return;
            }
            // The read takes bits 7..0 of V register 4, but SaveTMBI515xDhT writes only bits 6..0.
            TMBI515xDhT = Registers[4].V.GetBitsValue((byte)7, (byte)0);
        }
        #endregion

        #region 初始化列表
        /// <summary>
        // <summary>
        // 刷新每组子场数
        // </summary>
        /// </summary>
        private void InitPartNumPerRefList()
        {
            // The key is the register bit and the value is the multiplier count it stands for.
            RefershMult1_ItemSourse = new ObservableCollection<KeyAndValue>
            {
                new KeyAndValue()
                {
                    Key = 0, Value = 1, DispalyName = "1"
                },
                new KeyAndValue()
                {
                    Key = 1, Value = 2, DispalyName = "2"
                }
            };
        }
        /// <summary>
        // <summary>
        // 灰度位宽
        // </summary>
        /// </summary>
        private void InitGrayDepthList()
        {
            // The key is the two-bit register code and the value is the bit depth; SaveGrayDepth
            // stores 16 − Key, which equals Value (Key 2 gives 14).
            GrayDepth_ItemSourse = new ObservableCollection<KeyAndValue>
            {
                new KeyAndValue()
                {
                    Key = 0, Value = 16, DispalyName = "16Bit"
                },
                new KeyAndValue()
                {
                    Key = 1, Value = 15, DispalyName = "15Bit"
                },
                new KeyAndValue()
                {
                    Key = 2, Value = 14, DispalyName = "14Bit"
                },
                new KeyAndValue()
                {
                    Key = 3, Value = 13, DispalyName = "13Bit"
                }
            };
        }

        /// <summary>
        /// 刷新DCLK
        /// </summary>
        private void InitDclkItemList()
        {
            // Clearing first empties the collection still bound to the control before the new one
            // replaces it.
            DclkClock_ItemSourse.Clear();

            byte hz_default_min = 4;
            byte hz_default_max = 64;
            List<KeyAndValue> items = new List<KeyAndValue>();
            List<string> keys = new List<string>();
            // The divider runs from 64 down to 4, so frequencies rise from 125/64 ≈ 1.95 MHz to
            // 125/4 = 31.25 MHz.
            for (int i = hz_default_max;i>= hz_default_min; --i)
            {
                //目前上屏的FPGA时钟是125M的
                float value = 125.0f / i;
                // The two-decimal text is the duplicate check, so only one divider per displayed
                // frequency is kept.
                string key = value.ToString("f2");
                if (!keys.Contains(key))
                {
                    // For DCLK the Value is the formatted string, while the GCLK list stores the
                    // float.
                    items.Add(new KeyAndValue() { Key = i, Value = key, DispalyName = key+" MHz" });
                    keys.Add(key);
                }
            }
            DclkClock_ItemSourse = new ObservableCollection<KeyAndValue>(items);
        }

        private void InitGclkPhaseItemList()
        {
            // Without a receiver card the list is not built and keeps its previous contents.
            if (_receiverCard == null) return;
            int gclkPhaseBefore = (int)_receiverCard.ConstData.CapabilityParam.GclkPhase;
            List<int> list = new List<int>();
            // The list runs from 0 to GclkUnitCycle − 1; a unit cycle of 8 gives 0..7. At least
            // one entry is expected, because the last item is read by index.
            for (int i = 0; i < _receiverCard.ConstData.CapabilityParam.GclkUnitCycle; i++)
            {
                list.Add(i);
            }

            GclkPhase_ItemSourse = new ObservableCollection<int>(list);
            if (gclkPhaseBefore > GclkPhase_ItemSourse[GclkPhase_ItemSourse.Count - 1])
                gclkPhaseBefore = GclkPhase_ItemSourse[GclkPhase_ItemSourse.Count - 1];
            // Assigning through the setter saves the clamped phase to CapabilityParam.GclkPhase
            // when it changes.
            GclkPhase = GclkPhase_ItemSourse.FirstOrDefault(x => x == gclkPhaseBefore);
        }

        private void InitGclkItemList()
        {
            byte hz_default_min = 4;
            byte hz_default_max = 64;
            GclkFreq_ItemSourse.Clear();
            List<KeyAndValue> items = new List<KeyAndValue>();
            List<string> keys = new List<string>();
            for (int i = hz_default_max; i >= hz_default_min; --i)
            {
                float value = 125.0f / i;
                string key = value.ToString("f2");
                if (!keys.Contains(key))
                {
                    // Unlike the DCLK list, Value holds the float frequency, for example 3.125f
                    // for divider 40.
                    items.Add(new KeyAndValue() { Key = i, Value = value, DispalyName = key + " MHz" });
                    keys.Add(key);
                }
            }
            GclkFreq_ItemSourse = new ObservableCollection<KeyAndValue>(items);
        }

        /// <summary>
        ///  根据当前时钟是否发生变化，刷新当前相位的ItemSours
        /// </summary>
        public void InitDclkPhaseItemList()
        {
            if (_receiverCard == null) return;
            List<int> gclkPhaseList = new List<int>();
            int dclkPhaseBefore = (int)_receiverCard.ConstData.CapabilityParam.DclkPhase;
            // The list is sized from the DclkUnitCycle already saved in CapabilityParam, not from
            // the DclkClock selection.
            for (byte i = 0; i < _receiverCard.ConstData.CapabilityParam.DclkUnitCycle; i++)
            {
                gclkPhaseList.Add(i);
            }
            DclkPhase_ItemSourse = new ObservableCollection<int>(gclkPhaseList);
            // A previous phase beyond the new range is clamped to the last entry, for example 12
            // becomes 5 for a unit cycle of 6.
            if (dclkPhaseBefore > DclkPhase_ItemSourse[DclkPhase_ItemSourse.Count - 1])
                dclkPhaseBefore = DclkPhase_ItemSourse[DclkPhase_ItemSourse.Count - 1];
            // The backing field is set directly, so neither SaveDclkPhase nor the setter's checks
            // run. CapabilityParam.DclkPhase keeps the unclamped value until DclkPhase is saved
            // again.
            _dclkPhase = DclkPhase_ItemSourse.FirstOrDefault(x => x == dclkPhaseBefore);
            RaisePropertyChanged("DclkPhase");
        }
        #endregion

        /// <summary>
        /// 执行AllInit和RefreshParamOnly的时候调用
        /// </summary>
        public override void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            // Registers must be set before the Update methods run, because every register-based
            // update returns early on null.
            Registers = regs;
            Chip = chipTemp;
            FrequencyModel = frequencyModel;
            // Option lists are built only on the first call; later refreshes reuse them and only
            // reload values.
            if (isFirst)
            {
                InitDclkItemList();
                InitDclkPhaseItemList();
                InitPartNumPerRefList();
                InitGclkItemList();
                InitGclkPhaseItemList();
                InitGrayDepthList();
            }
            UpdateReceiverCardToUIParam();
            // This recalculates once after all values are loaded, because several of the setters
            // skip the recalculation.
            UpdateCapability();
        }

        /// <summary>
        /// 用户点击读取参数的时候和用户并不点击主控的读取参数的时候调用
        /// </summary>
        public override void SaveUIParamToReceiverCard()
        {
            // The clocks are saved before the duties because SaveDclkHighRatio and SaveGclkDuty
            // derive DclkHigh and GclkHigh from the saved unit cycles.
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
        }

        #region 保存参数到内存
        private void SaveDclkFreq()
        {
            if (DclkClock == null || _receiverCard == null)
                return;
            // The divider key is saved as the DCLK unit cycle.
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


            // The same bit field is written twice, once through the Registers list and once
            // through the receiver card.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.V, 1, 6, 0, (uint)DclkDuty);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.V, 1, 6, 0, (uint)DclkDuty);

            // DclkHigh is the unit cycle times the duty, truncated. For example, 7 × 50 / 100 =
            // 3.5 gives 3.
            _receiverCard.ConstData.CapabilityParam.DclkHigh = (uint)(_receiverCard.ConstData.CapabilityParam.DclkUnitCycle * DclkDuty / 100f);
        }

        private void SaveGrayDepth()
        {
            if (_receiverCard == null || Registers == null || GrayDepth == null)
                return;
            // The key is inverted to a bit count, for example Key 1 gives 15, and only the key
            // goes into R register 0 bits 7..6.
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)(16 - GrayDepth.Key);
            WriteRegisterHelper.WriteRegister(Registers, RGBType.R, 0, 7, 6, (uint)GrayDepth.Key);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.R, 0, 7, 6, (uint)GrayDepth.Key);
          
        }

        private void SaveRefershMult()
        {
            if (_receiverCard == null || Registers == null || RefershMult1 == null) return;

            WriteRegisterHelper.WriteRegister(Registers, RGBType.R, 1, 10, 10, (uint)RefershMult1.Key);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.R, 1, 10, 10, (uint)RefershMult1.Key);
           
        }

        public void SaveGclkFreq()
        {
            if (GclkFreq == null || _receiverCard == null)
                return;
            // The GCLK divider key becomes the GCLK unit cycle that the phase list and GclkHigh
            // depend on.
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

            WriteRegisterHelper.WriteRegister(Registers, RGBType.V, 0, 6, 0, (uint)GclkDuty);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.V, 0, 6, 0, (uint)GclkDuty);

            // Integer arithmetic truncates, for example duty 50 × unit 8 / 100 = 4. Convert.ToByte
            // throws if the result exceeds 255.
            byte highRatio = Convert.ToByte(GclkDuty * _receiverCard.ConstData.CapabilityParam.GclkUnitCycle / 100);
            // The high count is capped at the unit cycle minus one: duty 100 with unit 8 gives 8,
            // which is capped to 7.
            highRatio = (byte)Math.Min(highRatio, _receiverCard.ConstData.CapabilityParam.GclkUnitCycle - 1);
            _receiverCard.ConstData.CapabilityParam.GclkHigh = highRatio;
        }

        private void SaveGclkMutiplier()
        {
            if (_receiverCard == null || Registers == null) return;

            WriteRegisterHelper.WriteRegister(Registers, RGBType.R, 1, 9, 9, (uint)(GclkMutiplier ? 1 : 0));
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.R, 1, 9, 9, (uint)(GclkMutiplier ? 1 : 0));

        }

        private void SaveTMBI515xDhT()
        {
            if (_receiverCard == null || Registers == null)
                return;
            WriteRegisterHelper.WriteRegister(Registers, RGBType.V, 4, 6, 0, TMBI515xDhT);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.V, 4, 6, 0, TMBI515xDhT);
        }

        private void SaveTGclkExTendSequece()
        {
            if (_receiverCard == null || Registers == null)
                return;
            // This writes V register 3 bits 7..0, which UpdateTGclkExTendSequece reads back.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.V, 3, 7, 0, TGclkExTendSequece);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.V, 3, 7, 0, TGclkExTendSequece);
        }

        private void SaveTGclkExtendCycleNum()
        {
            if (_receiverCard == null || Registers == null)
                return;
            // This writes V register 2 bits 7..0, which UpdateTGclkExtendCycleNum reads back.
            WriteRegisterHelper.WriteRegister(Registers, RGBType.V, 2, 7, 0, TGclkExtendCycleNum);
            WriteRegisterHelper.WriteReceiverRegister(_receiverCard, RGBType.V, 2, 7, 0, TGclkExtendCycleNum);
        }
        #endregion

        #region 计算数据
        /// <summary>
        /// 会在界面初始化刷新带载和代码刷新带载调用
        /// </summary>
        public override void RegisterUpdateCapability(float vsfreq = -1)
        {
            // The resync runs only with cabinet module data present and a frame rate equal to the
            // model's FixedValue. A call with the default −1 therefore does nothing unless
            // FixedValue is also −1.
            if (_receiverCard.ConstData.CabinetConstructionInfo != null
                && _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos != null
                && vsfreq == FrequencyModel.FixedValue)
            {
                SyncRegisterData();
                UpdateCapability();
            }

        }

        /// <summary>
        /// 扫描数已经作废，直接从扫描列表获取
        /// </summary>
        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            // The arguments passed in are ignored; the scan count always goes to register 0 bits
            // 10..8.
            base.SetScanCountToRegister(registers, 0, 10, 8);
        }

        /// <summary>
        /// 返回带载页面如果没有选中值返回null
        /// </summary>
        public override AddFrequencyModel GetFrequencyModel()
        {
            // The globally selected chip must be a Chip_MBI5251_ND, otherwise the cast throws
            // InvalidCastException.
            Chip_MBI5251_ND chipInstance = (Chip_MBI5251_ND)ChipCommon.ConstValue.NowSelectChipCommon;
            // This capability's position in CardParam selects the matching default model. An index
            // that is missing or outside the defaults returns null.
            int index = chipInstance.CardParam.IndexOf(this);
            if (index >= 0 && index < chipInstance.FrequencyDefaults.Count)
            {
                return chipInstance.FrequencyDefaults[index];
            }
            return null;
        }

        /// <summary>
        ///  计算并刷新界面
        /// </summary>
        public override void UpdateCapability(float vsfreq = -1)
        {
            // The frame rate is chosen in steps: 60 by default, then the model's FixedValue, then
            // an explicit vsfreq unless it is −1. With FixedValue 50 and no argument, vs is 50.
            float vs = 60f;
            if (!(Chip != null && _receiverCard != null) || Registers == null)
                return;

            #region 获取需要刷新的带载
            if (FrequencyModel != null)
            {
                vs = FrequencyModel.FixedValue;
            }
            if (vsfreq != -1)
            {
                vs = vsfreq;
            }
            #endregion

            // The calculator updates the receiver card's CapabilityParam, and the lines below read
            // the results back.
            _caculator.UpdateCapability<ModuleChipType>(new object[] { _receiverCard, vs, false });

            try
            {
                // For example, RefNumPerVs 12 at 60 Hz gives 720.
                RefreshRate = (int)(_receiverCard.ConstData.CapabilityParam.RefNumPerVs * vs);
                if (_receiverConstData.CapabilityParam.BrightEfficiency > 0)
                    BrightEfficiency = decimal.Parse((_receiverCard.ConstData.CapabilityParam.BrightEfficiency * 100).ToString("f2"));
            }
            catch (DivideByZeroException e)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "计算参数错误",
                    Content = "Function = UpdateCapability, Exception=" + e.StackTrace,
                    ErrLevel = ErrLevel.Exception
                });
            }
            // Control highlighting runs after every successful recalculation, even when the block
            // above logged an exception.
            SetControlStatus();
        }

        /// <summary>
        /// 对一些控件状态进行处理
        /// </summary>
        public override void SetControlStatus()
        {

            // Highlighting is skipped while a send is in progress.
            if (!Nova.DMLayer.Object.CommonConstValue.Instance.IsSending)
            {
                SetControlRed();
            }
        }

        /// <summary>
        ///  DCLk时钟如果小于理论值.........
        /// </summary>
        public void SetControlRed()
        {
            // Both combo boxes are looked up by their bound property name; if either is missing,
            // nothing is marked.
            NovaComboBox dclk = ExpandHelper.FindFrequencyControl("DclkClock", FreqyencyGroupEnum.DEFAULTFREQ) as NovaComboBox;
            NovaComboBox gclk = ExpandHelper.FindFrequencyControl("GclkFreq", FreqyencyGroupEnum.DEFAULTFREQ) as NovaComboBox;
            if (GclkFreq == null || DclkClock == null || dclk == null || gclk == null || _receiverCard == null || FrequencyModel == null)
                return;

            // Keys are dividers of the 125 MHz clock, so key 25 gives 5 MHz.
            float gclkFreq = 125.0f / GclkFreq.Key;
            float dclkFreq = 125.0f / DclkClock.Key;

            //根据当前使用的DCLK可以算出GCLK最大值，只要是设置的GCLK值小于这个最大值则GCLK计数不达标
            bool noentry1 = gclkFreq / dclkFreq < 0.2;
            // GCLK is also flagged when the total GCLK units available per scan are fewer than the
            // count needed.
            bool noentry2 = _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan < _receiverCard.ConstData.CapabilityParam.GclkCountPerScan;
            gclk.IsError = noentry1 || noentry2;

            // DCLK is flagged when its frequency is below the calculator's minimum for the model's
            // fixed frame rate.
            double dclkFreqMin = _caculator.GetDclkFreMin(_receiverCard, FrequencyModel.FixedValue);
            dclk.IsError = (125.0f / DclkClock.Key) < dclkFreqMin;
        }
        #endregion

        #region 界面用到的方法Common
        public void ClearReferences()
        {
            // With Chip null, UpdateCapability returns immediately until Init sets it again.
            Chip = null;
            FrequencyModel = null;
        }


        /// <summary>
        /// 比较列表是为null或者count为0
        /// </summary>
        public static bool IsItemSourceNullOrEmpty<T>(ObservableCollection<T> itemSource)
        {
            // A list with no items counts the same as a missing list, which makes the setters
            // rebuild it.
            return itemSource == null || !(itemSource.Count > 0);
        }
        #endregion
    }
}
