/*
 * Works as the frequency and capability view model for one receiver card driving a CFD325E chip,
 * mapping UI choices to capability parameters and chip register bits. Init or Update fill the
 * option lists, pull the card's stored values into the bound properties, and then run
 * UpdateCapability. Each property setter saves its value into the card's CapabilityParam and
 * register groups, mirrors any register write into the chip's selected register set, and then
 * recomputes. Recomputing runs a calculator over the card, publishes the refresh rate, brightness
 * and gray depth, and flags out-of-range controls through CheckData.
 */
using ChipCommon.Enums;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using LangStrResource;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.UI.Wpf.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Common.Controls;

namespace Chip_CFD325E_Pro.SupportFrequency
{
    /// <summary>
    /// CFD325E
    /// </summary>
    [ChipCommon.Attributes.ChipChild("Chip_CFD325E_Pro.ExtendProperties.UC_CFD325E_Extend")]
    public class Chip_CFD325E_Capability : Nova.PDLayer.Plugins.ChipCommon.Abstracts.Chip_CapabilityBase
    {
        /// <summary>
        /// 初始化更新频率所需的Frequency模型，会添加标准频率，此时请不要断开Frequency与模型之间的绑定，因为这些数值会同步更新
        /// </summary>
        public AddFrequencyModel FrequencyModel { get; set; }

        /// <summary>
        /// Chip whose selected register set mirrors every register write. While it is null, only
        /// the receiver card's register groups are written, and UpdateCapability passes a fixed 60
        /// to the calculator.
        /// </summary>
        private Chip_CFD325E Chip = null;

        /// <summary>
        /// Once receiverCard is null, the save and update helpers that guard on it return early
        /// without writing anything.
        /// </summary>
        public void ClearReferences()
        {
   
            receiverCard = null;
            Chip = null;
            FrequencyModel = null;



        }
        #region A 方式 计算过程 参数保存

        /// <summary>
        /// Backing list of DCLK divider choices, built by InitDclkClockItemSourse. Each Key is the
        /// divider and each Value is the rounded MHz text.
        /// </summary>
        private ObservableCollection<KeyAndValue> _dclkClock_ItemSourse;
        /// <summary>
        /// DCLK 选择的 ItemSource
        /// </summary>
        public ObservableCollection<KeyAndValue> DclkClock_ItemSourse
        {
            get { return _dclkClock_ItemSourse; }
            set { 
                _dclkClock_ItemSourse = value;
                RaisePropertyChanged("DclkClock_ItemSourse");
            }
        }

        /// <summary>
        /// Receiver card whose ConstData this class reads and writes, taken from the shared
        /// instance when the object is constructed.
        /// </summary>
        private ReceiverCard receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
        /// <summary>
        /// Always holds an item from DclkClock_ItemSourse, or null, so that the combo box's
        /// selection compares equal to one of its items.
        /// </summary>
        private KeyAndValue _dclkClock;
        /// <summary>
        /// DCLK 选择值，同时需要写入进去
        /// </summary>
        public KeyAndValue DclkClock
        {
            get { return _dclkClock; }
            set
            {
                // Assignments are ignored until the option list exists, so a binding that fires
                // before Init changes nothing.
                if (value == null || DclkClock_ItemSourse == null) return;

                // Matches the incoming item by Key, so any object with the right divider selects
                // the list's own instance. An unknown key leaves the field null, and SaveDclkClock
                // then returns early.
                _dclkClock = DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("DclkClock");

                // The new divider must be written before the duty range below is computed, because
                // that range reads DclkUnitCycle from the card.
                SaveDclkClock();
                //更改占空比调整范围
                NovaNumberField nf = ExpandHelper.FindFrequencyControl("DclkDuty", FreqyencyGroupEnum.Frequency) as NovaNumberField;
                if(nf!=null)
                {
                    // The duty maximum is (cycle−1)/cycle as a percentage, truncated. For a cycle
                    // of 8 this is 7×100/8 = 87.5, which becomes 87.
                    NovaNumFiledControlOperation.SetControlMaxValue(nf, (decimal)(int)(((double)receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1d) * 100d / (double)receiverCard.ConstData.CapabilityParam.DclkUnitCycle));
                    // The duty minimum is one unit of the cycle as a percentage, truncated. For a
                    // cycle of 8 this is 100/8 = 12.5, which becomes 12.
                    NovaNumFiledControlOperation.SetControlMinValue(nf, (decimal)(int)(100d / (double)receiverCard.ConstData.CapabilityParam.DclkUnitCycle));
                }
              
                // This setter has no equal-value check, so reassigning the same item still saves
                // and recomputes.
                UpdateCapability();
            }
        }

        /// <summary>
        /// 定位初始化DCLK的选项列表
        /// </summary>
        private void InitDclkClockItemSourse()
        {
            // Clears the old collection in place for any view still bound to it, then replaces it
            // with a new collection further down.
            if (DclkClock_ItemSourse != null)
            {
                DclkClock_ItemSourse.Clear();
            }


            // Dividers run from 4 to 64 of a 125 MHz base, so the choices span 125/64 up to 125/4
            // MHz.
            byte start = 4;//DCLK范围起始值               
            byte end = 64;//DCLK范围结束值
            float value;
            string displayValue;
            List<KeyAndValue> list = new List<KeyAndValue>();
            List<string> collectingFrequency = new List<string>();
            // Walks from the largest divider down, so the list runs from the lowest frequency to
            // the highest, and the first entry is key 64.
            for (int i = end; i >= start; i--)
            {

                // For example, i = 5 gives 125/5 = 25, shown as "25.0".
                value = 125f / i;
                displayValue = value.ToString("f1");
                // Several neighbouring dividers round to the same one-decimal text, and only the
                // first one reached (the largest divider) is kept. For example, 64, 63 and 62 give
                // 1.953, 1.984 and 2.016, which all show "2.0", so only 64 is added.
                if (!collectingFrequency.Contains(displayValue))
                {
                    list.Add(new KeyAndValue()
                    {
                        Key = i,
                        Value = displayValue,
                        DispalyName = displayValue + " MHz"
                    });

                    collectingFrequency.Add(displayValue);
                }
            }

            DclkClock_ItemSourse = new ObservableCollection<KeyAndValue>(list);
        }

        /// <summary>
        /// 更新DCLK显示
        /// </summary>
        private void UpdateDclkClock()
        {

            // This loop sets DclkClock through its setter, so a matching divider is saved back to
            // the card and the phase list and duty are rebuilt as well.
            if (receiverCard == null) return;

            foreach (KeyAndValue item in DclkClock_ItemSourse)
            {
                if (item.Key == receiverCard.ConstData.CapabilityParam.DclkUnitCycle)
                {
                    DclkClock = item;
                    RaisePropertyChanged("DclkClock");
                    break;
                }
            }

            // This fallback applies only when nothing is selected yet; an earlier selection is
            // kept when the stored divider is not in the list.
            if (DclkClock == null)
            {
                // Falls back to the first entry, the 64 divider, because the list is ordered from
                // the lowest frequency up.
                DclkClock = DclkClock_ItemSourse[0];
                RaisePropertyChanged("DclkClock");
            }
        }

        /// <summary>
        /// 保存DCLK数据
        /// </summary>
        private void SaveDclkClock()
        {
            // Nothing is written when no divider is selected, for example after a key that is not
            // in the list.
            if (receiverCard == null || DclkClock == null) return;

            // The phase list and the duty high count both depend on this unit cycle, so it must be
            // stored before the steps below run.
            receiverCard.ConstData.CapabilityParam.DclkUnitCycle = (uint)DclkClock.Key;

            //重新初始化DclkPhase_ItemSourse
            InitDclkPhaseItemSourse();
            //更新DclkPhase显示
            bool isFind = false;
            // The phase list covers 0 to cycle−1, so a stored phase from a larger cycle may no
            // longer be present.
            for (int i = 0; i < _dclkPhase_ItemSourse.Count; i++)
            {
                if (_dclkPhase_ItemSourse[i] == receiverCard.ConstData.CapabilityParam.DclkPhase)
                {
                    DclkPhase = _dclkPhase_ItemSourse[i];
                    RaisePropertyChanged("DclkPhase");
                    isFind = true;
                    break;
                }
            }
            // When the stored phase is out of range, the last phase (cycle−1) is chosen. It is
            // written to the field directly, skipping the setter's save and recompute; the card
            // value is written on the next line instead.
            if (!isFind)
            {
                _dclkPhase = _dclkPhase_ItemSourse[_dclkPhase_ItemSourse.Count - 1];
                RaisePropertyChanged("DclkPhase");
            }
            // Writes the chosen phase back, so the card never keeps a phase at or beyond the new
            // unit cycle.
            receiverCard.ConstData.CapabilityParam.DclkPhase = (uint)DclkPhase;


            // Reapplies the stored ratio so DclkHigh is recomputed for the new unit cycle.
            DclkDuty = (int)receiverCard.ConstData.CapabilityParam.DclkHighRatio;
            // The DclkDuty setter does nothing when the ratio is unchanged, so this explicit call
            // makes sure DclkHigh is still recomputed for the new cycle.
            SaveDclkDuty();
        }

        #region Phase
        /// <summary>
        /// Default start phase until the card's value is loaded.
        /// </summary>
        private int _dclkPhase = 2;
        /// <summary>
        /// DCLK 起始位置
        /// </summary>
        public int DclkPhase
        {
            get { return _dclkPhase; }

            set
            {
                // Skips the save and recompute when the value is unchanged, which also stops
                // repeat writes from UpdateDclkPhase.
                if (_dclkPhase == value) { return; }

                _dclkPhase = value;
                RaisePropertyChanged("DclkPhase");

                // Saves before recomputing so the calculator sees the new phase.
                SaveDclkPhase();
                UpdateCapability();
            }
        }

        private ObservableCollection<int> _dclkPhase_ItemSourse;
        /// <summary>
        /// DCLK 起始位置的选项列表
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

        /// <summary>
        /// 初始化DCLK起始位置的选项列表
        /// </summary>
        private void InitDclkPhaseItemSourse()
        {
            // Builds one entry per unit of the DCLK cycle. For example, a cycle of 8 gives phases
            // 0 to 7.
            if (receiverCard == null) return;

            List<int> list = new List<int>();
            for (int i = 0; i < receiverCard.ConstData.CapabilityParam.DclkUnitCycle; i++)
            {
                list.Add(i);
            }

            DclkPhase_ItemSourse = new ObservableCollection<int>(list);
        }

        /// <summary>
        /// 更新DCLK起始位置的显示
        /// </summary>
        private void UpdateDclkPhase()
        {
            if (receiverCard == null) return;

            bool isFind = false;
            // Selects the stored phase through the setter, which saves it and recomputes if it
            // differs from the current value.
            for (int i = 0; i < _dclkPhase_ItemSourse.Count; i++)
            {
                if (_dclkPhase_ItemSourse[i] == receiverCard.ConstData.CapabilityParam.DclkPhase)
                {
                    DclkPhase = _dclkPhase_ItemSourse[i];
                    isFind = true;
                    break;
                }
            }

            // A stored phase outside 0 to cycle−1 falls back to the last phase, and the setter
            // then writes that phase back to the card. This line throws if the phase list is
            // empty.
            if (!isFind)
            {
                DclkPhase = _dclkPhase_ItemSourse[_dclkPhase_ItemSourse.Count - 1];
            }
        }

        private void SaveDclkPhase()
        {
            if (receiverCard == null) return;

            receiverCard.ConstData.CapabilityParam.DclkPhase = (uint)DclkPhase;
        }
        #endregion

        #region Duty
        /// <summary>
        /// Duty percentage for DCLK, stored as DclkHighRatio. The high count DclkHigh is derived
        /// from it.
        /// </summary>
        private int _dclkDuty = 50;
        /// <summary>
        /// 数据时钟占空比
        /// <![CDATA[ 现场不提供
        /// ]]>
        /// </summary>
        public int DclkDuty
        {
            get { return _dclkDuty; }
            set
            {
                // The equal-value check means callers that need DclkHigh recomputed must call
                // SaveDclkDuty themselves, as SaveDclkClock does.
                if (_dclkDuty == value) { return; }

                _dclkDuty = value;
                RaisePropertyChanged("DclkDuty");

                SaveDclkDuty();
                UpdateCapability();
            }
        }

        /// <summary>
        /// 更新 DclkDuty 显示
        /// </summary>
        private void UpdateDclkDuty()
        {
            if (receiverCard == null)
            { return; }

            DclkDuty = (int)receiverCard.ConstData.CapabilityParam.DclkHighRatio;
        }

        private void SaveDclkDuty()
        {
            if (receiverCard == null) return;

            receiverCard.ConstData.CapabilityParam.DclkHighRatio = (uint)DclkDuty;

            // Converts the percentage into whole clock units with integer division. For example,
            // duty 50 and cycle 8 give 400/100 = 4.
            byte dclkHigh = Convert.ToByte(_dclkDuty * receiverCard.ConstData.CapabilityParam.DclkUnitCycle / 100);
            // Keeps at least one low unit. For example, duty 100 and cycle 8 give 8, which is
            // clamped to 7.
            dclkHigh = (byte)Math.Min(dclkHigh,receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1);

            receiverCard.ConstData.CapabilityParam.DclkHigh = dclkHigh;


        }
        #endregion

        #endregion

        #region B 方式 计算过程 参数保存

        /// <summary>
        /// Builds the GCLK divider choices with the same 125 MHz base, 4 to 64 range and
        /// one-decimal de-duplication as the DCLK list.
        /// </summary>
        private void InitGclkClockItemList()//初始化选项
        {
            byte start = 4;
            byte end = 64;
            float gclk;
            string displayName;
            List<KeyAndValue> list = new List<KeyAndValue>();
            List<string> collectingFrequency = new List<string>();
            for (int i = end; i >= start; i--)
            {
                gclk = 125f / i;
                displayName = gclk.ToString("f1");
                // As with DCLK, only the largest divider for each rounded frequency text is kept,
                // so the first entry is key 64.
                if (!collectingFrequency.Contains(displayName))
                {
                    collectingFrequency.Add(displayName);
                    // Unlike the DCLK list, Value here holds the divider as a uint rather than the
                    // frequency text.
                    list.Add(new KeyAndValue() {  Key = i,Value = (uint)i, DispalyName  = displayName + " MHz" });
                }
            }

            GclkClock_ItemSourse = new ObservableCollection<KeyAndValue>(list);
        }

        private ObservableCollection<KeyAndValue> _gclkClock_ItemSourse;
        /// <summary>
        /// GCLK 频率的选项
        /// </summary>
        public ObservableCollection<KeyAndValue> GclkClock_ItemSourse
        {
            get { return _gclkClock_ItemSourse; }
            set { 
                _gclkClock_ItemSourse = value;
                RaisePropertyChanged("GclkClock_ItemSourse");
            }
        }

        private KeyAndValue _gclkClock;
        /// <summary>
        /// GCLK的频率
        /// </summary>
        public KeyAndValue GclkClock
        {
            get { return _gclkClock; }
            set
            {
                if (value == null || GclkClock_ItemSourse == null) return;

                // Matches by Key to the list's own instance. An unknown key leaves the field null,
                // and SaveGclkClock then returns early.
                _gclkClock = GclkClock_ItemSourse.FirstOrDefault(x => value.Key ==x.Key);

                // Saves before raising PropertyChanged, so bound views read a phase list already
                // rebuilt for the new cycle.
                SaveGclkClock();

                RaisePropertyChanged("GclkClock");                
                UpdateCapability();
            }
        }


        /// <summary>
        /// 保存GCLK数据
        /// </summary>
        private void SaveGclkClock()
        {
            if (receiverCard == null || GclkClock == null) return;

            // The unit cycle must be stored first because InitGclkPhaseItemSourse and the GclkHigh
            // calculation both read it.
            receiverCard.ConstData.CapabilityParam.GclkUnitCycle = (uint)GclkClock.Key;
            // Rebuilds the phase choices as 0 to cycle−1 for the new cycle.
            InitGclkPhaseItemSourse();

            bool isFind = false;
            //更新GclkPhase显示
            for (int i = 0; i < _gclkPhase_ItemSourse.Count; i++)
            {
                if (_gclkPhase_ItemSourse[i] == receiverCard.ConstData.CapabilityParam.GclkPhase)
                {
                    GclkPhase = _gclkPhase_ItemSourse[i];
                    RaisePropertyChanged("GclkPhase");
                    isFind = true;
                    break;
                }
            }

            // When the stored phase is outside the new range, the last phase (cycle−1) is chosen.
            // It is written to the field directly, bypassing the setter's save and recompute.
            if (!isFind)
            {
                _gclkPhase = _gclkPhase_ItemSourse[_gclkPhase_ItemSourse.Count - 1];
                RaisePropertyChanged("GclkPhase");
            }
            // Writes the chosen phase back so the card never keeps a phase beyond the new unit
            // cycle.
            receiverCard.ConstData.CapabilityParam.GclkPhase = (uint)GclkPhase;          

            // Reapplies the stored duty so GclkHigh is recomputed for the new unit cycle.
            GclkDuty = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].VRed, 6, 0);
            // The explicit call recomputes GclkHigh even when the duty read back from the register
            // has not changed, because in that case the setter skips saving.
            SaveGclkDuty();
        }

        /// <summary>
        /// 更新GCLK显示
        /// </summary>
        private void UpdateGclkClock()
        {

            if (receiverCard == null) return;

            // Setting GclkClock through its setter also saves the divider and rebuilds the phase
            // list.
            foreach (KeyAndValue item in GclkClock_ItemSourse)
            {
                if (item.Key == receiverCard.ConstData.CapabilityParam.GclkUnitCycle)
                {
                    GclkClock = item;
                    RaisePropertyChanged("GclkClock");
                    break;
                }
            }

            // When no divider was ever selected and the stored one is not in the list, the first
            // entry (divider 64) is used.
            if (GclkClock == null)
            {
                GclkClock = GclkClock_ItemSourse[0];
                RaisePropertyChanged("GclkClock");
            }      

            // The GCLK duty is held only in bits 6..0 of register group 2's VRed, not in
            // CapabilityParam, so it is read from there.
            GclkDuty = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].VRed, 6, 0);
        }

        #region GclkPhase
        /// <summary>
        /// Default GCLK phase until the card's value is loaded.
        /// </summary>
        private int _gclkPhase = 5;
        /// <summary>
        /// GLCK相位
        /// </summary>
        public int GclkPhase
        {
            get { return _gclkPhase; }

            set
            {
                if (_gclkPhase == value) { return; }

                _gclkPhase = value;
                RaisePropertyChanged("GclkPhase");

                SaveGclkPhase();
                UpdateCapability();
            }
        }

        private ObservableCollection<int> _gclkPhase_ItemSourse;
        /// <summary>
        /// GCLK相位的选项
        /// </summary>
        public ObservableCollection<int> GclkPhase_ItemSourse
        {
            get { return _gclkPhase_ItemSourse; }
            set
            {
                _gclkPhase_ItemSourse = value;
                RaisePropertyChanged("GclkPhase_ItemSourse");
            }
        }

        private void InitGclkPhaseItemSourse()
        {

            if (receiverCard == null) return;

            List<int> list = new List<int>();
            // Builds one phase per GCLK unit. For example, a cycle of 10 gives phases 0 to 9.
            for (int i = 0; i < receiverCard.ConstData.CapabilityParam.GclkUnitCycle; i++)
            {
                list.Add(i);
            }

            GclkPhase_ItemSourse = new ObservableCollection<int>(list);
        }

        /// <summary>
        /// 更新GCLK相位的显示
        /// </summary>
        private void UpdateGclkPhase()
        {
            if (receiverCard == null) return;

            bool isFind = false;
            // Selects the stored phase through the setter, which saves and recomputes only when it
            // differs from the current value.
            for (int i = 0; i < _gclkPhase_ItemSourse.Count; i++)
            {
                if (_gclkPhase_ItemSourse[i] == receiverCard.ConstData.CapabilityParam.GclkPhase)
                {
                    GclkPhase = _gclkPhase_ItemSourse[i];
                    isFind = true;
                    break;
                }
            }


            // An out-of-range stored phase falls back to cycle−1, and the setter writes that
            // fallback back to the card. This line throws if the phase list is empty.
            if (!isFind)
            {
                GclkPhase = _gclkPhase_ItemSourse[_gclkPhase_ItemSourse.Count - 1];
            }

            // Raised unconditionally so the view refreshes even when the setter skipped because
            // the value was unchanged.
            RaisePropertyChanged("GclkPhase");
        }

        /// <summary>
        /// 保存GCLK相位
        /// </summary>
        private void SaveGclkPhase()
        {
            if (receiverCard == null) return;

            receiverCard.ConstData.CapabilityParam.GclkPhase = (uint)GclkPhase;
        }
        #endregion

        #region GckDuty

        /// <summary>
        /// GCLK duty percentage. It is kept in register group 2 VRed bits 6..0, and GclkHigh is
        /// derived from it.
        /// </summary>
        private int _gclkDuty = 0;
        /// <summary>
        /// GCLK高电平占空比
        /// </summary>
        public int GclkDuty
        {
            get { return _gclkDuty; }
            set
            {
                if (_gclkDuty == value) { return; }

                _gclkDuty = value;
                RaisePropertyChanged("GclkDuty");

                SaveGclkDuty();

                UpdateCapability();
            }
        }

        private void SaveGclkDuty()
        {
            if (receiverCard == null) return;
            // Writes the duty into the 7-bit field of register group 2's V channel, on both the
            // card and the chip's selected register set.
            SaveValueToReceiverCardAndRegisters2(2, 6, 0, (byte)_gclkDuty);

            // Converts the percentage into whole GCLK units with integer division. For example,
            // duty 30 and cycle 10 give 300/100 = 3.
            byte gclkHigh = Convert.ToByte(GclkDuty * receiverCard.ConstData.CapabilityParam.GclkUnitCycle / 100);
            // Keeps at least one low unit. For example, duty 100 and cycle 10 give 10, which is
            // clamped to 9.
            gclkHigh = (byte)Math.Min(gclkHigh, receiverCard.ConstData.CapabilityParam.GclkUnitCycle - 1);
            receiverCard.ConstData.CapabilityParam.GclkHigh = gclkHigh;
        }
        #endregion


        #endregion

        /// <summary>
        /// Display refresh rate, set only by UpdateCapability as RefNumPerVs times the frame
        /// frequency.
        /// </summary>
        private int _refreshRate = 720;
        /// <summary>
        /// 显示刷新频率
        /// </summary>
        public int RefreshRate
        {
            get { return _refreshRate; }
            set { 
                _refreshRate = value;
                RaisePropertyChanged("RefreshRate");
            }
        }

        private decimal _brightEfficiency;
        /// <summary>
        /// 显示亮度
        /// </summary>
        public decimal BrightEfficiency
        {
            get { return _brightEfficiency; }
            set {
                // Rounds to two decimals by formatting and parsing again. For example, 87.654
                // becomes 87.65.
                _brightEfficiency = (decimal)float.Parse(value.ToString("f2"));
                RaisePropertyChanged("BrightEfficiency");
            }
        }

        /// <summary>
        /// Number of gray-scale bits. It is assigned from the card in UpdateCapability and
        /// UpdateReceiverCardToUIParam, and any change writes both the card parameter and the
        /// register field.
        /// </summary>
        private int _grayDepth = 14;
        public int GrayDepth
        {
            get { return _grayDepth; }
            set { 
                // Unlike most setters here, this one does not call UpdateCapability, so assigning
                // it from inside UpdateCapability does not recurse.
                if (_grayDepth == value) { return; }

                _grayDepth = value;
                SaveGrayDepth();
                RaisePropertyChanged("GrayDepth");
            }
        }

        private void SaveGrayDepth()
        {
            if (receiverCard == null) return;

            // Stores the raw bit count; the register only holds a 2-bit code, set below.
            receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)_grayDepth;//灰度数
            byte grayDepth;
            // Maps 16, 15 and 14 bits to codes 0, 1 and 2. Every other depth, for example 13,
            // becomes 3.
            switch (_grayDepth)//灰度
            {
                case 16:
                    grayDepth = 0;
                    break;
                case 15:
                    grayDepth = 1;
                    break;
                case 14:
                    grayDepth = 2;
                    break;
                default:
                    grayDepth = 3;
                    break;
            }

            // The code goes into bits 1..0 of register group 1, in the R, G and B channels.
            SaveValueToReceiverCardAndRegisters(1, 1, 0, grayDepth);
        }

        private ObservableCollection<int> _pMN_ItemSourse;
        /// <summary>
        /// 像素合并
        /// </summary>
        public ObservableCollection<int> PMN_ItemSourse
        {
            get { return _pMN_ItemSourse; }
            set
            {
                _pMN_ItemSourse = value;
                RaisePropertyChanged("PMN_ItemSourse");
            }
        }

        /// <summary>
        /// Pixel-merge choices are limited to 1, 2 and 4, which are the values SavePMN encodes.
        /// </summary>
        private void InitPMNItemSourse()
        {
            if (PMN_ItemSourse != null)
            {
                PMN_ItemSourse.Clear();
            }

            List<int> list = new List<int>();
            list.Add(1);
            list.Add(2);
            list.Add(4);
            PMN_ItemSourse = new ObservableCollection<int>(list);
        }

        /// <summary>
        /// Stays at 0 until UpdatePMN selects a list value, and the fallback in UpdatePMN checks
        /// for that 0.
        /// </summary>
        private int _pMN = 0;
        /// <summary>
        /// 像素合并
        /// </summary>
        public int PMN
        {
            get { return _pMN; }
            set
            {
                // Skips the save and recompute when the value is unchanged.
                if (_pMN == value) { return; }

                _pMN = value;
                RaisePropertyChanged("PMN");

                SavePMN();
                UpdateCapability();
            }
        }

        private void SavePMN()
        {
            byte pmn;
            // Encodes 1, 2 and 4 as 0, 1 and 2. Any other value is written as 0, the same code as
            // 1.
            switch (PMN)
            {
                case 1:
                    pmn = 0;
                    break;
                case 2:
                    pmn = 1;
                    break;
                case 4:
                    pmn = 2;
                    break;
                default:
                    pmn = 0;
                    break;
            }

            // The code goes into bits 11..10 of register group 2 in all three channels. Unlike the
            // other save methods, there is no receiverCard check here because the helper performs
            // it.
            SaveValueToReceiverCardAndRegisters(2,11,10, pmn);
        }

        /// <summary>
        /// 更新 PMN 显示
        /// </summary>
        private void UpdatePMN()
        {
            if (receiverCard == null)
                return;

           
            int pmn;
            // Decodes bits 11..10 of group 2's Red channel. Codes 0, 1 and 2 become 1, 2 and 4,
            // and code 3 is read as 1.
            switch (UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 11, 10))
            {
                case 0:
                    pmn = 1;
                    break;
                case 1:
                    pmn = 2;
                    break;
                case 2:
                    pmn = 4;
                    break;
                default:
                    pmn = 1;
                    break;
            }

            // Assigns through the setter, so a value that differs from the current one is written
            // back to the registers and recomputed.
            foreach (int item in PMN_ItemSourse)
            {
                if (item == pmn)
                {
                    PMN = item;
                    RaisePropertyChanged("PMN");
                    break;
                }
            }

            // The fallback applies only when PMN is still at its initial 0 after the search.
            if (PMN == 0)
            {
                PMN = PMN_ItemSourse[0];
                RaisePropertyChanged("PMN");
            }
        }
        private ObservableCollection<int> _refreshNum_ItemSourse;
        /// <summary>
        /// 刷新次数
        /// </summary>
        public ObservableCollection<int> RefreshNum_ItemSourse
        {
            get { return _refreshNum_ItemSourse; }
            set
            {
                _refreshNum_ItemSourse = value;
                RaisePropertyChanged("RefreshNum_ItemSourse");
            }
        }

        /// <summary>
        /// Refresh-count choices 1, 2, 4 and 8, matching the four 2-bit codes used by
        /// SaveRefreshNum.
        /// </summary>
        private void InitRefreshNumItemSourse()
        {
            if (RefreshNum_ItemSourse != null)
            {
                RefreshNum_ItemSourse.Clear();
            }

            List<int> list = new List<int>();
            list.Add(1);
            list.Add(2);
            list.Add(4);
            list.Add(8);
            RefreshNum_ItemSourse = new ObservableCollection<int>(list);
        }

        /// <summary>
        /// Stays at 0 until UpdateRefreshNum selects a value from the list.
        /// </summary>
        private int _refreshNum = 0;
        /// <summary>
        /// 刷新次数
        /// </summary>
        public int RefreshNum
        {
            get { return _refreshNum; }
            set
            {
                if (_refreshNum == value) { return; }

                _refreshNum = value;
                RaisePropertyChanged("RefreshNum");

                SaveRefreshNum();
                UpdateCapability();
            }
        }

        /// <summary>
        /// 保存刷新次数
        /// </summary>
        private void SaveRefreshNum()
        {
            byte refreshNum;
            // Encodes 1, 2, 4 and 8 as codes 0 to 3. Any other value is written as 0.
            switch (RefreshNum)
            {
                case 1:
                    refreshNum = 0;
                    break;
                case 2:
                    refreshNum = 1;
                    break;
                case 4:
                    refreshNum = 2;
                    break;
                case 8:
                    refreshNum = 3;
                    break;
                default:
                    refreshNum = 0;
                    break;
            }

            // The code goes into bits 11..10 of register group 0, in the R, G and B channels.
            SaveValueToReceiverCardAndRegisters(0, 11,10, refreshNum);

        }

        /// <summary>
        /// 更新RefreshNum 显示
        /// </summary>
        private void UpdateRefreshNum()
        {
            if (receiverCard == null) return;

           
            int refreshNum;
            // Decodes bits 11..10 of group 0's Red channel. Codes 0 to 3 map back to 1, 2, 4 and
            // 8.
            switch (UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 11, 10))
            {
                case 0:
                    refreshNum = 1;
                    break;
                case 1:
                    refreshNum = 2;
                    break;
                case 2:
                    refreshNum = 4;
                    break;
                case 3:
                    refreshNum = 8;
                    break;
                default:
                    refreshNum = 1;
                    break;
            }

            foreach (int item in RefreshNum_ItemSourse)
            {
                if (item == refreshNum)
                {
                    RefreshNum = item;
                    RaisePropertyChanged("RefreshNum");
                    break;
                }
            }

            // Falls back to the first choice, 1, only if no list entry matched and the value is
            // still 0.
            if (RefreshNum == 0)
            {
                RefreshNum = RefreshNum_ItemSourse[0];
                RaisePropertyChanged("RefreshNum");
            }
        }

        /// <summary>
        /// The raw 2-bit value is written to register group 3, bits 7..6.
        /// </summary>
        private int _refLowGrayHighRef = 0;
        /// <summary>
        /// Ref 降低灰度阶位或者提高刷新率
        /// </summary>
        public int RefLowGrayHighRef
        {
            get { return _refLowGrayHighRef; }
            set
            {
                if (_refLowGrayHighRef == value)
                { return; }

                // This setter raises no PropertyChanged; it saves and then recomputes.
                _refLowGrayHighRef = value;

                SaveRefLowGrayHighRef();

                UpdateCapability();
            }
        }

        private void SaveRefLowGrayHighRef()
        {
            // Writes the value unmapped into bits 7..6 of group 3 in the R, G and B channels.
            SaveValueToReceiverCardAndRegisters(3, 7, 6, (byte)_refLowGrayHighRef);
        }

        /// <summary>
        /// 保存PM ，Ref，灰度数
        /// </summary>
        /// <param name="index"></param>
        /// <param name="index1"></param>
        /// <param name="index2"></param>
        /// <param name="value"></param>
        private void SaveValueToReceiverCardAndRegisters(int index, byte index1, byte index2, byte value)
        {
            // Writes only the bit range between index1 and index2 of register group `index`, and
            // keeps the other bits of each channel.
            if (receiverCard == null) return;

            // The same bit field is written in the Red, Green and Blue words, so all three colour
            // channels stay equal.
            receiverCard.ConstData.ChipRegisterGroups[index].Red = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[index].Red, index1, index2, (uint)value);
            receiverCard.ConstData.ChipRegisterGroups[index].Green = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[index].Green, index1, index2, (uint)value);
            receiverCard.ConstData.ChipRegisterGroups[index].Blue = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[index].Blue, index1, index2, (uint)value);

            // Without a chip, only the receiver card's copy is updated.
            if (Chip == null)
                return;

            // The chip's registers are touched only when its selected set holds at least one
            // register.
            if (Chip.Register[Chip.SelectIndex].Registers != null && Chip.Register[Chip.SelectIndex].Registers.Count > 0)
            {
                // Mirrors the same field into the chip's selected register set, so both copies
                // stay in step.
                Chip.Register[Chip.SelectIndex].Registers[index].R = UIntOperation.SetBitsValue(Chip.Register[Chip.SelectIndex].Registers[index].R, index1, index2, (uint)value);
                Chip.Register[Chip.SelectIndex].Registers[index].G = UIntOperation.SetBitsValue(Chip.Register[Chip.SelectIndex].Registers[index].G, index1, index2, (uint)value);
                Chip.Register[Chip.SelectIndex].Registers[index].B = UIntOperation.SetBitsValue(Chip.Register[Chip.SelectIndex].Registers[index].B, index1, index2, (uint)value);
            }
        }

        private void SaveValueToReceiverCardAndRegisters2(int index, byte index1, byte index2, byte value)
        {
            if (receiverCard == null) return;

            // Variant for fields that live only in the V channel, such as the GCLK duty in group
            // 2. The R, G and B words are left unchanged.
            receiverCard.ConstData.ChipRegisterGroups[index].VRed = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[index].VRed, index1, index2, (uint)value);

            if (Chip == null)
                return;

            // As in the three-channel version, the chip copy is written only when its selected set
            // has registers.
            if (Chip.Register[Chip.SelectIndex].Registers != null && Chip.Register[Chip.SelectIndex].Registers.Count > 0)
            {
                Chip.Register[Chip.SelectIndex].Registers[index].V = UIntOperation.SetBitsValue(Chip.Register[Chip.SelectIndex].Registers[index].V, index1, index2, (uint)value);
            }
        }
    

        /// <summary>
        /// 检测数据是否正确
        /// </summary>
        private void CheckData()
        {
            // Brightness is flagged as an error outside 0 to 100, which matches the percentage
            // form set in UpdateCapability.
            NovaTextBlock ntb = ExpandHelper.FindFrequencyControl("BrightEfficiency", FreqyencyGroupEnum.Frequency) as NovaTextBlock;
            if (ntb != null)
            {
                ntb.IsError = BrightEfficiency > 100 || BrightEfficiency < 0;

                RaisePropertyChanged("BrightEfficiency");
            }
            RaisePropertyChanged("BrightEfficiency");


            NovaTextBlock ntb2 = ExpandHelper.FindFrequencyControl("GrayDepth", FreqyencyGroupEnum.Frequency) as NovaTextBlock;
            // When the GrayDepth control is not present, the duty and GCLK checks below are
            // skipped as well.
            if (ntb2 == null) return;

            ntb2.DescWidth = new GridLength(100);
            // Shows the card's MaxGamma next to the bit depth in the control's unit text.
            ntb2.Unit = string.Format("Bit (GammaMax:{0})", receiverCard.ConstData.CapabilityParam.MaxGamma);

            //占空比
            NovaNumberField nf = ExpandHelper.FindFrequencyControl("DclkDuty", FreqyencyGroupEnum.Frequency) as NovaNumberField;
            if (nf != null)
            {
                // Resets the DCLK duty limits using the same truncated formula as the DclkClock
                // setter, so the limits follow the current unit cycle.
                NovaNumFiledControlOperation.SetControlMaxValue(nf, (decimal)(int)(((double)receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1d) * 100d / (double)receiverCard.ConstData.CapabilityParam.DclkUnitCycle));

                NovaNumFiledControlOperation.SetControlMinValue(nf, (decimal)(int)(100d / (double)receiverCard.ConstData.CapabilityParam.DclkUnitCycle));

            }

            // Accepts ratios between 100/cycle and (cycle−1)×100/cycle, compared as doubles. For
            // example, a cycle of 8 accepts 12.5 to 87.5, so 13 to 87 pass and 12 is flagged.
            if (receiverCard.ConstData.CapabilityParam.DclkHighRatio >= 100d / receiverCard.ConstData.CapabilityParam.DclkUnitCycle && receiverCard.ConstData.CapabilityParam.DclkHighRatio <= ((double)receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1d) * 100d / receiverCard.ConstData.CapabilityParam.DclkUnitCycle)
            {
                NovaNumberField nfCycle = ExpandHelper.FindFrequencyControl("DclkDuty", FreqyencyGroupEnum.Frequency) as NovaNumberField;
                if (nfCycle != null)
                {
                    nfCycle.IsError = false;
                }
            }
            else
            {
                NovaNumberField nfCycle = ExpandHelper.FindFrequencyControl("DclkDuty", FreqyencyGroupEnum.Frequency) as NovaNumberField;
                if (nfCycle != null)
                {
                    nfCycle.IsError = true;
                }
            }

            // When the calculator's total GCLK units per scan fall below the required GCLK count,
            // the GCLK clock, refresh count and PMN combo boxes are all flagged, because any of
            // them can be changed to fix the shortfall.
            if (receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan < receiverCard.ConstData.CapabilityParam.GclkCountPerScan)
            {
                NovaComboBox ncb1 = ExpandHelper.FindFrequencyControl("GclkClock", FreqyencyGroupEnum.Frequency) as NovaComboBox;
                if (ncb1 != null)
                {
                    ncb1.IsError = true;
                }

                NovaComboBox ncb2 = ExpandHelper.FindFrequencyControl("RefreshNum", FreqyencyGroupEnum.Frequency) as NovaComboBox;
                if (ncb2 != null)
                {
                    ncb2.IsError = true;
                }

                NovaComboBox ncb3 = ExpandHelper.FindFrequencyControl("PMN", FreqyencyGroupEnum.Frequency) as NovaComboBox;
                if (ncb3 != null)
                {
                    ncb3.IsError = true;
                }
            }
            else
            {
                NovaComboBox ncb1 = ExpandHelper.FindFrequencyControl("GclkClock", FreqyencyGroupEnum.Frequency) as NovaComboBox;
                if (ncb1 != null)
                {
                    ncb1.IsError = false;
                }

                NovaComboBox ncb2 = ExpandHelper.FindFrequencyControl("RefreshNum", FreqyencyGroupEnum.Frequency) as NovaComboBox;
                if (ncb2 != null)
                {
                    ncb2.IsError = false;
                }

                NovaComboBox ncb3 = ExpandHelper.FindFrequencyControl("PMN", FreqyencyGroupEnum.Frequency) as NovaComboBox;
                if (ncb3 != null)
                {
                    ncb3.IsError = false;
                }
            }

        }

        /// <summary>
        /// 初始化，为接收卡的参数进行赋值
        /// </summary>
        /// <param name="chipTemp">芯片类</param>
        /// <param name="regs">芯片寄存器</param>
        /// <param name="isFirst">是否第一次初始化</param>
        public override void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            // The cast throws for any chip object that is not a Chip_CFD325E.
            Chip = (Chip_CFD325E)chipTemp;

            FrequencyModel = frequencyModel;

            // The option lists are built only on the first call. They must exist before the update
            // step below, because the update methods iterate and index them.
            if (isFirst == true)
            {
                InitDclkClockItemSourse();
                InitDclkPhaseItemSourse();
                InitGclkClockItemList();
                InitGclkPhaseItemSourse();
                InitPMNItemSourse();
                InitRefreshNumItemSourse();
            }

            // Pulls the card's stored values into the properties; their setters write them back
            // and recompute along the way.
            UpdateReceiverCardToUIParam();

            // Runs one final recompute so the refresh rate, brightness and error flags reflect
            // every loaded value.
            UpdateCapability();
        }

        /// <summary>
        /// cx板计算扫描频率   不支持线上方式下载
        /// </summary>
        /// <param name="receiver">接收卡</param>
        /// <param name="model">当前模型类</param>        
        public void Update(ReceiverCard receiver, AddFrequencyModel model)
        {
            // Takes the chip from the globally selected chip rather than from an argument, and
            // expects the option lists to have been built by an earlier Init.
            Chip = (Chip_CFD325E)ChipCommon.ConstValue.NowSelectChipCommon;
         
            FrequencyModel = model;

            UpdateReceiverCardToUIParam();

            UpdateCapability();
        }

        /// <summary>
        /// 将接收卡中的参数更新到界面
        /// </summary>
        public override void UpdateReceiverCardToUIParam()
        {
            base.UpdateReceiverCardToUIParam();

            UpdateDclkClock();
            UpdateDclkPhase();
            UpdateDclkDuty();

            UpdateGclkClock();
            UpdateGclkPhase();

            UpdateRefreshNum();
            GrayDepth = (int)receiverCard.ConstData.CapabilityParam.GrayDepth;
            UpdatePMN();
        }

        /// <summary>
        /// 保存界面虚拟频率参数到接收卡
        /// </summary>
        public override void SaveUIParamToReceiverCard()
        {

            base.SaveUIParamToReceiverCard();

            SaveDclkClock();

            SaveDclkPhase();

            SaveDclkDuty();

            SaveGclkClock();

            SaveGclkPhase();

            SaveGclkDuty();

            SaveRefreshNum();

            SavePMN();

            SaveGrayDepth();

            
        }

        /// <summary>
        /// 获取扫描频率的参数
        /// </summary>
        /// <returns></returns>
        public AddFrequencyModel GetFrequencyModel()
        {
            // CardParam and FrequencyDefaults are read as parallel lists, so this object's
            // position in one picks its model in the other.
            Chip_CFD325E currrentChip = (Chip_CFD325E)ChipCommon.ConstValue.NowSelectChipCommon;
            // Returns null when this capability object is not among the selected chip's CardParam
            // entries.
            int index = currrentChip.CardParam.IndexOf(this);

            if (index < 0)
            {
                return null;
            }

            return currrentChip.FrequencyDefaults[index];

        }

        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            // Nothing is written when no registers are given.
            if (registers == null || registers.Count < 1)
            {
                return;
            }

            // Uses the base class's _receiverCard, not this class's receiverCard field, and stores
            // the scan type's numeric value minus one.
            int actScan = (byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleScanType - 1;

            // Writes that value into bits 9..6 of register 0 for all colour channels.
            ChipCommon.Helper.WriteRegisterHelper.SaveRegister(_receiverCard, registers, RGBType.All, 0, 9, 6, (uint)actScan);

        }


        /// <summary>
        /// 更新cx板显示参数
        /// </summary>
        public override void UpdateCapability(float vsfreq = -1f)
        {
            // The frame frequency is chosen in three steps: 60 by default, then the model's
            // FixedValue, then a positive argument.
            float vsFreq = 60f;

            if (FrequencyModel != null)
            {
                vsFreq = FrequencyModel.FixedValue;
            }
            // This check comes after reading FrequencyModel, so a cleared object still returns
            // without computing anything.
            if (receiverCard == null) return;

            if (vsfreq > 0f)
            {
                vsFreq = vsfreq;
            }

        
            Chip_CFD325E_Pro.SupportFrequency2_1.Chip_CFD325E_Caculator chip_CFD325E_Caculator = new Chip_CFD325E_Pro.SupportFrequency2_1.Chip_CFD325E_Caculator();
            // Without a chip, the calculator always receives 60, while RefreshRate below still
            // multiplies by vsFreq.
            float scanClock = Chip == null ? 60 : vsFreq;

            // The calculator updates the card's CapabilityParam, which is read back below.
            chip_CFD325E_Caculator.UpdateCapability<ModuleChipType>(new object[] { receiverCard, scanClock,false });

            // For example, RefNumPerVs 12 at 60 Hz gives 720, the same as the field's default.
            RefreshRate = (int)(receiverCard.ConstData.CapabilityParam.RefNumPerVs * vsFreq);
            // The calculator's fraction is shown as a percentage, so 0.8765 becomes 87.65.
            BrightEfficiency = (decimal)(receiverCard.ConstData.CapabilityParam.BrightEfficiency * 100);

            // A gray depth changed by the calculator goes through the setter, which writes the new
            // 2-bit code to register group 1.
            GrayDepth = (int)receiverCard.ConstData.CapabilityParam.GrayDepth;

          
            // Error flags are refreshed after every recompute so that they match the new
            // CapabilityParam values.
            CheckData();
            // The base class receives scanClock, not vsFreq, so both use the same frequency the
            // calculator used.
            base.UpdateCapability(scanClock);
        }

        public override void SetControlStatus()
        {
            // Reapplies the control limits and error flags from the card's current values without
            // recomputing.
            CheckData();
        }


    }

}
