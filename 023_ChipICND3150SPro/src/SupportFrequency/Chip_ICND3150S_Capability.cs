/*
 * Keeps the ICND3150S chip's clock and scan settings for a UI page in step with the shared
 * receiver card, turning each edited value into card capability fields and into bits of register 1
 * of the card and of the selected chip register. Init or Update attaches the chip and frequency
 * preset, then UpdateReceiverCardToUIParam reads the card into the properties. Setting DclkClock,
 * DclkPhase, DclkDuty, PartNumPerRef, RefNumPer, GclkClock, GclkPhase, GclkDuty or GrayEnable
 * writes the change back to the card and reruns UpdateCapability. UpdateCapability recalculates
 * through the calculator, copies the derived refresh rate, gray depth and brightness efficiency
 * back, and sets limits and error flags on the page's controls.
 */
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Model;
using Common.Controls;
using Microsoft.Win32;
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

namespace Chip_ICND3150S_Pro.SupportFrequency
{
    /// <summary>
    /// Chip的参数实体，和UI层绑定
    /// </summary>
    [ChipChildAttribute("Chip_ICND3150S_Pro.ExtendProperties.UC_ICND3150S_Extend")]
    public class Chip_ICND3150S_Capability : Chip_CapabilityBase
    {
        #region 变量声明

        /// <summary>
        /// Preset whose FixedValue is the frame rate UpdateCapability uses when no rate is passed
        /// in.
        /// </summary>
        public AddFrequencyModel FrequencyModel { get; set; }

        /// <summary>
        /// Selected chip, set by Init or Update; register-1 bits are mirrored into it only while it
        /// is non-null and its selected register list has more than one entry.
        /// </summary>
        Chip_ICND3150S Chip = null;
        /// <summary>
        /// Card taken from the shared instance when the object is built; every Save and Update
        /// method reads or writes its ConstData.
        /// </summary>
        ReceiverCard receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
        private int _refreshRate = 720;
        /// <summary>
        /// 扫描频率
        /// </summary>
        public int RefreshRate
        {
            get { return _refreshRate; }
            set
            {
                // There is no equality check, so each UpdateCapability pass notifies the view even
                // when the rate has not changed.
                _refreshRate = value;
                RaisePropertyChanged("RefreshRate");
            }
        }
        private int _grayDepth = 14;
        /// <summary>
        /// 灰度值
        /// </summary>
        public int GrayDepth
        {
            get { return _grayDepth; }
            set
            {
                if (_grayDepth == value)
                    return;
                _grayDepth = value;
                RaisePropertyChanged("GrayDepth");
            }
        }
        private ObservableCollection<KeyAndValue> _dclkClock_ItemSourse;
        /// <summary>
        /// DCLK时钟可选声明
        /// </summary>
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
        /// <summary>
        /// DCLK时钟当前值
        /// </summary>
        public KeyAndValue DclkClock
        {
            get { return _dclkClock; }
            set
            {
                // A null value or an option list that has not been built yet leaves the current
                // clock untouched.
                if (value == null || DclkClock_ItemSourse == null)
                    return;
                // The match is by Key, so the stored item is always an instance from the option
                // list; a key that is not in the list stores null, and SaveDclkClock then returns
                // without writing.
                _dclkClock = DclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                RaisePropertyChanged("DclkClock");
                // Saving comes before the limits below because it writes the new DclkUnitCycle
                // that those limits divide by.
                SaveDclkClock();
                var dclkDuty = ExpandHelper.FindFrequencyControl("DclkDuty", FreqyencyGroupEnum.FREQUENCY_2) as NovaNumberField;
                if (dclkDuty != null)
                {
                    // Duty limits follow the cycle length: with DclkUnitCycle 5 the maximum is
                    // (5-1)*100/5 = 80 and the minimum is 100/5 = 20 percent.
                    NovaNumFiledControlOperation.SetControlMaxValue(dclkDuty, (decimal)((int)(((double)receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1) * 100 / receiverCard.ConstData.CapabilityParam.DclkUnitCycle)));
                    NovaNumFiledControlOperation.SetControlMinValue(dclkDuty, (decimal)((int)(((double)100) / receiverCard.ConstData.CapabilityParam.DclkUnitCycle)));
                }
                UpdateCapability();
            }
        }
        private int _dclkPhase = 2;
        /// <summary>
        /// DCLK初始相位
        /// </summary>
        public int DclkPhase
        {
            get { return _dclkPhase; }
            set
            {
                // The equality guard stops Update and Save methods from re-saving and
                // recalculating when they assign the value that is already set.
                if (_dclkPhase == value)
                    return;
                _dclkPhase = value;
                RaisePropertyChanged("DclkPhase");
                // Only the card's DclkPhase changes here; no register bits depend on it in this
                // class.
                SaveDclkPhase();
                UpdateCapability();
            }
        }
        private ObservableCollection<int> _dclkPhase_ItemSourse;
        /// <summary>
        /// DCLK初始相位可选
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
        private int _dclkDuty = 50;
        /// <summary>
        /// DCLK时钟占空比
        /// </summary>
        public int DclkDuty
        {
            get { return _dclkDuty; }
            set
            {
                if (_dclkDuty == value)
                    return;
                _dclkDuty = value;
                RaisePropertyChanged("DclkDuty");
                // SaveDclkDuty turns the percentage into a DclkHigh count of clock units.
                SaveDclkDuty();
                UpdateCapability();
            }
        }
        private int _partNumPerRef = 8;
        /// <summary>
        /// Created up front so InitPartNumPerRefItemSourse can Clear and refill it without a null
        /// check.
        /// </summary>
        ObservableCollection<int> _partNumPerRef_ItemSourse = new ObservableCollection<int>();
        /// <summary>
        /// 节纹波数
        /// </summary>
        public int PartNumPerRef
        {
            get { return _partNumPerRef; }
            set
            {
                if (_partNumPerRef == value)
                    return;
                _partNumPerRef = value;
                RaisePropertyChanged("PartNumPerRef");
                // SavePartNumPerRef also rewrites bits 13 to 12 of register 1, so the chip picks
                // up the change before the recalculation.
                SavePartNumPerRef();
                UpdateCapability();
            }
        }
        /// <summary>
        /// 节纹波数可选值
        /// </summary>
        public ObservableCollection<int> PartNumPerRef_ItemSourse
        {
            get { return _partNumPerRef_ItemSourse; }
            set
            {
                _partNumPerRef_ItemSourse = value;
                RaisePropertyChanged("PartNumPerRef_ItemSourse");
            }
        }
        /// <summary>
        /// Options for RefNumPer; filled with 32, 64, 128 and 256 by InitPartNumPerRefItemSourse.
        /// </summary>
        ObservableCollection<int> _refNumPer_ItemSourse = new ObservableCollection<int>();
        public ObservableCollection<int> RefNumPer_ItemSourse
        {
            get { return _refNumPer_ItemSourse; }
            set
            {
                _refNumPer_ItemSourse = value;
                RaisePropertyChanged("RefNumPer_ItemSourse");
            }
        }
        private int _refNumPer = 32;
        public int RefNumPer
        {
            get { return _refNumPer; }
            set
            {
                if (_refNumPer == value)
                    return;
                _refNumPer = value;
                RaisePropertyChanged("RefNumPer");
                // SaveRefNumPer writes RefNumPerVs and bits 15 to 14 of register 1.
                SaveRefNumPer();
                UpdateCapability();
            }
        }
        private ObservableCollection<KeyAndValue> _gclkClock_ItemSourse;
        /// <summary>
        /// GCLK时钟可选声明
        /// </summary>
        public ObservableCollection<KeyAndValue> GclkClock_ItemSourse
        {
            get { return _gclkClock_ItemSourse; }
            set
            {
                _gclkClock_ItemSourse = value;
                RaisePropertyChanged("GclkClock_ItemSourse");
            }
        }
        private KeyAndValue _gclkClock;
        /// <summary>
        /// GCLK时钟当前值
        /// </summary>
        public KeyAndValue GclkClock
        {
            get { return _gclkClock; }
            set
            {
                if (value == null || GclkClock_ItemSourse == null)
                    return;
                // As with DclkClock, a key that is not in the list stores null and makes
                // SaveGclkClock return early.
                _gclkClock = GclkClock_ItemSourse.FirstOrDefault(x => value.Key == x.Key);
                // Saving first rebuilds the phase options for the new cycle before the view is
                // told about the new clock.
                SaveGclkClock();
                RaisePropertyChanged("GclkClock");
                UpdateCapability();

            }
        }
        /// <summary>
        /// Sets the GCLK duty field's limits from the card's cycle: with GclkUnitCycle 8 the
        /// maximum is (int)(7*100/8) = 87 and the minimum is (int)(100/8) = 12.
        /// </summary>
        public void RangCheck()
        {
            var gclkDuty = ExpandHelper.FindFrequencyControl("GclkDuty", FreqyencyGroupEnum.FREQUENCY_2) as NovaNumberField;
            if (gclkDuty != null)
            {
                NovaNumFiledControlOperation.SetControlMaxValue(gclkDuty, (decimal)((int)(((double)receiverCard.ConstData.CapabilityParam.GclkUnitCycle - 1) * 100 / receiverCard.ConstData.CapabilityParam.GclkUnitCycle)));
                NovaNumFiledControlOperation.SetControlMinValue(gclkDuty, (decimal)((int)(((double)100) / receiverCard.ConstData.CapabilityParam.GclkUnitCycle)));
            }
        }

        private int _gclkPhase = 2;
        /// <summary>
        /// GCLK初始相位
        /// </summary>
        public int GclkPhase
        {
            get { return _gclkPhase; }
            set
            {
                if (_gclkPhase == value)
                    return;
                _gclkPhase = value;
                RaisePropertyChanged("GclkPhase");
                SaveGclkPhase();
                UpdateCapability();
            }
        }
        private ObservableCollection<int> _gclkPhase_ItemSourse;
        /// <summary>
        /// GCLK初始相位可选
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
        private int _gclkDuty = 50;
        /// <summary>
        /// GCLK时钟占空比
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
                SaveGclkDuty();
                UpdateCapability();
            }
        }

        /// <summary>
        /// Backing field for the value of bit 3 in register 1; UpdateCapability reads it back from
        /// the chip register.
        /// </summary>
        int grayEnable;
        public int GrayEnable
        {
            get { return grayEnable; }
            set
            {
                // The guard also ends the recursion when UpdateCapability assigns GrayEnable and
                // the setter calls UpdateCapability again.
                if (grayEnable == value) return;
                grayEnable = value;
                UpdateGrayEnable(grayEnable);
                UpdateCapability();
                RaisePropertyChanged("GrayEnable");
            }
        }

        /// <summary>
        /// Writes the current GrayDepth into the card, then puts enabledInt into bit 3 of the Red,
        /// Green and Blue words of card register group 1 and, when a chip is attached, of its
        /// selected register 1.
        /// </summary>
        private void UpdateGrayEnable(int enabledInt)
        {
            // GrayDepth is copied first so that the following UpdateCapability call computes with
            // the depth shown on the page.
            receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)GrayDepth;
            receiverCard.ConstData.ChipRegisterGroups[1].Red = receiverCard.ConstData.ChipRegisterGroups[1].Red.SetBitsValue(3, 3,
                (byte)enabledInt);
            receiverCard.ConstData.ChipRegisterGroups[1].Green = receiverCard.ConstData.ChipRegisterGroups[1].Green.SetBitsValue(3, 3,
                (byte)enabledInt);
            receiverCard.ConstData.ChipRegisterGroups[1].Blue = receiverCard.ConstData.ChipRegisterGroups[1].Blue.SetBitsValue(3, 3,
                (byte)enabledInt);
            // A chip with no register list, or with fewer than two registers, gets only the card
            // update.
            if (Chip != null && Chip.Register[Chip.SelectIndex].Registers != null && Chip.Register[Chip.SelectIndex].Registers.Count > 1)
            {
                Chip.Register[Chip.SelectIndex].Registers[1].R = Chip.Register[Chip.SelectIndex].Registers[1].R.SetBitsValue(3, 3,
                (byte)enabledInt);
                Chip.Register[Chip.SelectIndex].Registers[1].G = Chip.Register[Chip.SelectIndex].Registers[1].G.SetBitsValue(3, 3,
                (byte)enabledInt);
                Chip.Register[Chip.SelectIndex].Registers[1].B = Chip.Register[Chip.SelectIndex].Registers[1].B.SetBitsValue(3, 3,
                (byte)enabledInt);
            }
        }

        private decimal _brightEfficiency;
        /// <summary>
        /// 理论亮度效率
        /// </summary>
        public decimal BrightEfficiency
        {
            get { return _brightEfficiency; }
            set
            {
                // Rounds to two decimals by formatting and parsing back, so 85.674 is stored as
                // 85.67.
                _brightEfficiency = (decimal)float.Parse(value.ToString("f2"));
                RaisePropertyChanged("BrightEfficiency");
            }
        }

        /// <summary>
        /// 释放引用
        /// </summary>
        public void ClearReferences()
        {
            // Once these are null, every Save and Update method returns early and UpdateCapability
            // returns null without recalculating.
            receiverCard = null;
            Chip = null;
            FrequencyModel = null;
        }
        #endregion
        /// <summary>
        /// 创建DCLK时钟可选
        /// </summary>
        private void InitDclkClockItemSourse()
        {
            // Walks divisors from 64 down to 4 of a 125 MHz base; the key is the divisor and the
            // label is 125/divisor to one decimal.
            byte endIndex = 0x4;
            byte startIndex = 0x40;
            float dwCurrentRate;
            string strRate;
            List<KeyAndValue> clkList = new List<KeyAndValue>();
            List<string> strList = new List<string>();
            for (int i = startIndex; i >= endIndex; i--)
            {
                dwCurrentRate = 125.0F / i;
                strRate = dwCurrentRate.ToString("f1");
                var val = (byte)i;
                // Divisors whose labels collide keep only the first, which is the larger divisor:
                // 64 gives 125/64 = 1.95, shown as "2.0MHz", so 63 (also "2.0") is skipped.
                if (!strList.Contains(strRate))
                {
                    clkList.Add(new KeyAndValue()
                    {
                        Key = val,
                        Value = (uint)val,
                        DispalyName = strRate + "MHz"
                    });
                    strList.Add(strRate);
                }
            }
            DclkClock_ItemSourse = new ObservableCollection<KeyAndValue>(clkList);
        }

        /// <summary>
        /// 更新Dclk
        /// </summary>
        private void UpdateDclkClock()
        {
            // Selects the option whose key equals the card's DclkUnitCycle; assigning through the
            // setter also saves it and rebuilds the phase list.
            if (receiverCard == null)
                return;
            foreach (var k in DclkClock_ItemSourse)
            {
                if (k.Key == receiverCard.ConstData.CapabilityParam.DclkUnitCycle)
                {
                    DclkClock = k;
                    RaisePropertyChanged("DclkClock");
                    break;
                }
            }
            // Falls back to the first option, divisor 64, only when nothing was ever selected; a
            // previous selection is kept if the card's cycle matches no option.
            if (DclkClock == null)
            {
                DclkClock = DclkClock_ItemSourse[0];
                RaisePropertyChanged("DclkClock");
            }
        }
        /// <summary>
        /// 保存DCLK时钟
        /// </summary>
        private void SaveDclkClock()
        {
            // Card's cycle is written first because InitDclkPhaseItemSourse builds its list from
            // it.
            if (receiverCard == null || DclkClock == null)
                return;
            receiverCard.ConstData.CapabilityParam.DclkUnitCycle = (uint)DclkClock.Key;
            InitDclkPhaseItemSourse();
            bool isFind = false;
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
            // Phase not valid for the new cycle: with cycle 4 and a stored phase of 6 the list is
            // 0..3, so the phase becomes 3; the field is set directly, so SaveDclkPhase and
            // UpdateCapability do not run from here.
            if (!isFind)
            {
                _dclkPhase = _dclkPhase_ItemSourse[_dclkPhase_ItemSourse.Count - 1];
                RaisePropertyChanged("DclkPhase");
            }
            // Writes the phase back to the card, which covers the fallback case where the setter
            // was skipped.
            receiverCard.ConstData.CapabilityParam.DclkPhase = (uint)DclkPhase;
        }
        /// <summary>
        /// 创建DCLK初始相位可选
        /// </summary>
        private void InitDclkPhaseItemSourse()
        {
            if (receiverCard == null)
                return;
            List<int> list = new List<int>();
            // One entry per clock unit in the cycle: DclkUnitCycle 5 gives phases 0 to 4, in a new
            // collection each time.
            for (int i = 0; i < receiverCard.ConstData.CapabilityParam.DclkUnitCycle; i++)
            {
                list.Add(i);
            }
            DclkPhase_ItemSourse = new ObservableCollection<int>(list);
        }
        /// <summary>
        /// 更新DCLK初始相位
        /// </summary>
        private void UpdateDclkPhase()
        {
            if (receiverCard == null)
                return;
            // Takes the card's DclkPhase if the current phase list holds it, otherwise the last
            // phase; both go through the setter, which saves the value to the card.
            bool isFind = false;
            for (int i = 0; i < _dclkPhase_ItemSourse.Count; i++)
            {
                if (_dclkPhase_ItemSourse[i] == receiverCard.ConstData.CapabilityParam.DclkPhase)
                {
                    DclkPhase = _dclkPhase_ItemSourse[i];
                    isFind = true;
                    break;
                }
            }
            if (!isFind)
            {
                DclkPhase = _dclkPhase_ItemSourse[_dclkPhase_ItemSourse.Count - 1];
            }
        }
        /// <summary>
        /// 保存DCLK初始相位
        /// </summary>
        private void SaveDclkPhase()
        {
            if (receiverCard == null)
                return;
            receiverCard.ConstData.CapabilityParam.DclkPhase = (uint)DclkPhase;
        }
        /// <summary>
        /// 更新DCLK时钟占空比
        /// </summary>
        private void UpdateDclkDuty()
        {
            if (receiverCard == null)
                return;
            // Reads duty back from the card as DclkHigh*100/DclkUnitCycle in integer math, so
            // DclkHigh 2 over a cycle of 5 gives 40; the field is written directly so SaveDclkDuty
            // does not run.
            _dclkDuty = (int)(receiverCard.ConstData.CapabilityParam.DclkHigh * 100 / receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            RaisePropertyChanged("DclkDuty");
        }
        /// <summary>
        /// 保存DCLK时钟占空比
        /// </summary>
        private void SaveDclkDuty()
        {
            if (receiverCard == null)
                return;
            // Keeps the raw percentage in DclkHighRatio next to the derived unit count.
            receiverCard.ConstData.CapabilityParam.DclkHighRatio = (uint)DclkDuty;
            // Duty 50 with a cycle of 5 gives 250/100 = 2 high units, rounded down.
            var dclkHigh = Convert.ToByte(_dclkDuty * receiverCard.ConstData.CapabilityParam.DclkUnitCycle / 100);
            // Duty 100 would give the whole cycle (5 of 5), so the result is capped at cycle-1
            // (4).
            dclkHigh = (byte)Math.Min(dclkHigh, receiverCard.ConstData.CapabilityParam.DclkUnitCycle - 1);//限制DCLK
            receiverCard.ConstData.CapabilityParam.DclkHigh = dclkHigh;
        }

        /// <summary>
        /// 创建节纹波数可选值
        /// </summary>
        private void InitPartNumPerRefItemSourse()
        {
            // Clear and Add keep the same collection instances, so bound combo boxes stay
            // attached.
            PartNumPerRef_ItemSourse.Clear();
            PartNumPerRef_ItemSourse.Add(1);
            PartNumPerRef_ItemSourse.Add(2);
            PartNumPerRef_ItemSourse.Add(4);
            PartNumPerRef_ItemSourse.Add(8);
            RefNumPer_ItemSourse.Clear();
            RefNumPer_ItemSourse.Add(32);
            RefNumPer_ItemSourse.Add(64);
            RefNumPer_ItemSourse.Add(128);
            RefNumPer_ItemSourse.Add(256);
        }
        /// <summary>
        /// 更新节纹波数
        /// </summary>
        private void UpdatePartNumPerRef()
        {
            if (receiverCard == null)
                return;
            bool isFind = false;
            foreach (var item in PartNumPerRef_ItemSourse)
            {
                // Matches the card's SubFields against 1, 2, 4 and 8; through the setter a match
                // is also saved back into register 1.
                if (item == receiverCard.ConstData.CapabilityParam.SubFields)
                {
                    PartNumPerRef = item;
                    RaisePropertyChanged("PartNumPerRef");
                    isFind = true;
                    break;
                }
            }
            // An unlisted value such as 3 falls back to the first option, 1.
            if (!isFind && PartNumPerRef_ItemSourse.Count > 0)
            {
                PartNumPerRef = PartNumPerRef_ItemSourse[0];
                RaisePropertyChanged("PartNumPerRef");
            }
        }
        /// <summary>
        /// 更新RefNumPer
        /// </summary>
        private void UpdateRefNumPer()
        {
            if (receiverCard == null)
                return;
            bool isFind = false;
            foreach (var item in RefNumPer_ItemSourse)
            {
                // Matches the card's RefNumPerVs against 32, 64, 128 and 256; an unlisted value
                // falls back to 32.
                if (item == receiverCard.ConstData.CapabilityParam.RefNumPerVs)
                {
                    RefNumPer = item;
                    RaisePropertyChanged("RefNumPer");
                    isFind = true;
                    break;
                }
            }
            if (!isFind && RefNumPer_ItemSourse.Count > 0)
            {
                RefNumPer = RefNumPer_ItemSourse[0];
                RaisePropertyChanged("RefNumPer");
            }
        }
        /// <summary>
        /// 保存节纹波数
        /// </summary>
        private void SavePartNumPerRef()
        {
            if (receiverCard == null)
                return;
            receiverCard.ConstData.CapabilityParam.SubFields = (uint)PartNumPerRef;
            // Mode is 3 - log2(count): 1 gives 3, 2 gives 2, 4 gives 1 and 8 gives 0, written to
            // bits 13 to 12.
            byte subFieldsMode = (byte)(3 - Math.Log(PartNumPerRef, 2));
            // Only the Red word of the card's register group 1 gets these bits; the chip register
            // below gets R, G and B.
            receiverCard.ConstData.ChipRegisterGroups[1].Red = receiverCard.ConstData.ChipRegisterGroups[1].Red.SetBitsValue(13, 12, subFieldsMode);
            if (Chip != null && Chip.Register[Chip.SelectIndex].Registers != null && Chip.Register[Chip.SelectIndex].Registers.Count > 1)
            {
                Chip.Register[Chip.SelectIndex].Registers[1].R = Chip.Register[Chip.SelectIndex].Registers[1].R.SetBitsValue(13, 12, subFieldsMode);
                Chip.Register[Chip.SelectIndex].Registers[1].G = Chip.Register[Chip.SelectIndex].Registers[1].G.SetBitsValue(13, 12, subFieldsMode);
                Chip.Register[Chip.SelectIndex].Registers[1].B = Chip.Register[Chip.SelectIndex].Registers[1].B.SetBitsValue(13, 12, subFieldsMode);
            }
        }

        /// <summary>
        /// 保存RefNumPer
        /// </summary>
        private void SaveRefNumPer()
        {
            if (receiverCard == null)
                return;
            receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)RefNumPer;
            // Mode is log2(count/32): 32 gives 0, 64 gives 1, 128 gives 2 and 256 gives 3, written
            // to bits 15 to 14.
            var refNumMode = (byte)Math.Log(RefNumPer / 32d, 2);
            receiverCard.ConstData.ChipRegisterGroups[1].Red = receiverCard.ConstData.ChipRegisterGroups[1].Red.SetBitsValue(15, 14, refNumMode);
            if (Chip != null && Chip.Register[Chip.SelectIndex].Registers != null && Chip.Register[Chip.SelectIndex].Registers.Count > 1)
            {
                Chip.Register[Chip.SelectIndex].Registers[1].R = Chip.Register[Chip.SelectIndex].Registers[1].R.SetBitsValue(15, 14, refNumMode);
                Chip.Register[Chip.SelectIndex].Registers[1].G = Chip.Register[Chip.SelectIndex].Registers[1].G.SetBitsValue(15, 14, refNumMode);
                Chip.Register[Chip.SelectIndex].Registers[1].B = Chip.Register[Chip.SelectIndex].Registers[1].B.SetBitsValue(15, 14, refNumMode);
            }
        }
        /// <summary>
        /// 创建GCLK时钟可选
        /// </summary>
        private void InitGclkClockItemSourse()
        {
            byte endIndex = 0x4;
            byte startIndex = 0x20;
            float dwCurrentRate;
            string strRate;
            List<KeyAndValue> clkList = new List<KeyAndValue>();
            List<string> strList = new List<string>();
            // Same scheme as the DCLK list but with divisors 32 down to 4 and two decimals, so 25
            // gives "5.00MHz".
            for (int i = startIndex; i >= endIndex; i--)
            {
                dwCurrentRate = 125.0F / i;
                strRate = dwCurrentRate.ToString("f2");
                if (!strList.Contains(strRate))
                {
                    clkList.Add(new KeyAndValue()
                    {
                        Key = i,
                        Value = (uint)i,
                        DispalyName = strRate + "MHz"
                    });
                    strList.Add(strRate);
                }
            }
            GclkClock_ItemSourse = new ObservableCollection<KeyAndValue>(clkList);
        }
        /// <summary>
        /// 更新Gclk
        /// </summary>
        private void UpdateGclkClock()
        {
            if (receiverCard == null)
                return;
            bool isFind = false;
            // Selects the option whose key equals GclkUnitCycle, or the first option (divisor 32)
            // when none matches; either way the setter saves it.
            foreach (var k in GclkClock_ItemSourse)
            {
                if (k.Key == receiverCard.ConstData.CapabilityParam.GclkUnitCycle)
                {
                    GclkClock = k;
                    RaisePropertyChanged("GclkClock");
                    isFind = true;
                    break;
                }
            }
            if (!isFind && GclkClock_ItemSourse.Count > 0)
            {
                GclkClock = GclkClock_ItemSourse[0];
                RaisePropertyChanged("GclkClock");
            }
        }
        /// <summary>
        /// 保存GCLK时钟
        /// </summary>
        private void SaveGclkClock()
        {
            if (receiverCard == null || GclkClock == null)
                return;
            // Cycle is written before the phase list is rebuilt because the list length comes from
            // it.
            receiverCard.ConstData.CapabilityParam.GclkUnitCycle = (uint)GclkClock.Key;
            InitGclkPhaseItemSourse();
            bool isFind = false;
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
            // Fallback to the last phase sets only the field; the card's GclkPhase is updated when
            // SaveGclkPhase runs, which SaveUIParamToReceiverCard calls after SaveGclkClock.
            if (!isFind)
            {
                _gclkPhase = _gclkPhase_ItemSourse[_gclkPhase_ItemSourse.Count - 1];
                RaisePropertyChanged("GclkPhase");
            }
        }
        /// <summary>
        /// 创建GCLK初始相位可选
        /// </summary>
        private void InitGclkPhaseItemSourse()
        {
            if (receiverCard == null)
                return;
            List<int> list = new List<int>();
            // GclkUnitCycle 8 gives phases 0 to 7.
            for (int i = 0; i < receiverCard.ConstData.CapabilityParam.GclkUnitCycle; i++)
            {
                list.Add(i);
            }
            GclkPhase_ItemSourse = new ObservableCollection<int>(list);
        }
        /// <summary>
        /// 更新Gclk
        /// </summary>
        private void UpdateGclk()
        {
            if (receiverCard == null)
                return;
            // Card phases outside 0 to 9 are replaced by 5 before the lookup.
            int temp = (int)receiverCard.ConstData.CapabilityParam.GclkPhase;
            if (temp < 0 || temp > 9)
            {
                temp = 5;
            }
            bool isFind = false;
            for (int i = 0; i < _gclkPhase_ItemSourse.Count; i++)
            {
                if (_gclkPhase_ItemSourse[i] == temp)
                {
                    GclkPhase = _gclkPhase_ItemSourse[i];
                    isFind = true;
                    break;
                }
            }
            // A phase missing from the list falls back to the first entry, 0.
            if (!isFind && _gclkPhase_ItemSourse.Count > 0)
            {
                GclkPhase = _gclkPhase_ItemSourse[0];
            }
            // Duty is read back in float math: GclkHigh 3 over a cycle of 8 is 37.5, truncated to
            // 37; the field is set directly so SaveGclkDuty is skipped.
            _gclkDuty = (int)(((float)receiverCard.ConstData.CapabilityParam.GclkHigh / (float)receiverCard.ConstData.CapabilityParam.GclkUnitCycle) * 100);
            RaisePropertyChanged("GclkDuty");
        }
        /// <summary>
        /// 保存GCLK初始相位
        /// </summary>
        private void SaveGclkPhase()
        {
            if (receiverCard == null)
                return;
            receiverCard.ConstData.CapabilityParam.GclkPhase = (uint)GclkPhase;

        }
        /// <summary>
        /// 保存GCLK时钟占空比
        /// </summary>
        private void SaveGclkDuty()
        {
            if (receiverCard == null)
                return;
            InitGclkPhaseItemSourse();//保存了时钟GCLK的时钟后，时钟值会改变，需要再次初始化一下GCLKPhase的值
            var gclkHigh = Convert.ToByte((GclkDuty * receiverCard.ConstData.CapabilityParam.GclkUnitCycle) / 100);//当值为100时，该值会等于UnitCycle，需要减1处理
            gclkHigh = (byte)Math.Min(gclkHigh, receiverCard.ConstData.CapabilityParam.GclkUnitCycle - 1);//限制GCLK
            receiverCard.ConstData.CapabilityParam.GclkHigh = gclkHigh;
        }

        /// <summary>
        /// isFirst builds all option lists; later calls only reread the card and recalculate,
        /// keeping the existing lists.
        /// </summary>
        public override void Init(object chipTemp, List<Register> regs, AddFrequencyModel frequencyModel, bool isFirst = true)
        {
            Chip = (Chip_ICND3150S)chipTemp;
            FrequencyModel = frequencyModel;
            if (isFirst)
            {
                // Clock lists are built before phase lists, and the phase lists size themselves
                // from the card's current cycles.
                InitDclkClockItemSourse();
                InitDclkPhaseItemSourse();
                InitPartNumPerRefItemSourse();
                InitGclkClockItemSourse();
                InitGclkPhaseItemSourse();
            }
            // Each selection made while reading goes through its setter, so the card and registers
            // are normalized to listed options before the final recalculation.
            UpdateReceiverCardToUIParam();
            UpdateCapability();
        }

        /// <summary>
        /// Takes the chip from the shared current selection; reading and writing still use the
        /// receiverCard field.
        /// </summary>
        public void Update(ReceiverCard receiver, AddFrequencyModel model)
        {
            Chip = (Chip_ICND3150S)ChipCommon.ConstValue.NowSelectChipCommon;
            FrequencyModel = model;
            UpdateReceiverCardToUIParam();
            UpdateCapability();
        }

        public override void UpdateReceiverCardToUIParam()
        {
            base.UpdateReceiverCardToUIParam();
            // Each clock is read before its phase and duty, because selecting the clock rebuilds
            // the phase list and sets the cycle that duty is divided by.
            UpdateDclkClock();
            UpdateDclkPhase();
            UpdateDclkDuty();
            UpdatePartNumPerRef();
            UpdateRefNumPer();
            UpdateGclkClock();
            UpdateGclk();
        }

        public override void SaveUIParamToReceiverCard()
        {
            base.SaveUIParamToReceiverCard();
            // Clocks are saved before their duties, because the high-unit counts are computed from
            // the unit cycle just written.
            SaveDclkClock();
            SaveDclkDuty();
            SaveGclkClock();
            SaveGclkDuty();
            SaveGclkPhase();
            SavePartNumPerRef();
            SaveRefNumPer();
        }

        /// <summary>
        /// Finds this object's position in the current chip's CardParam and returns the preset at
        /// the same index in FrequencyDefaults, or null if it is not listed.
        /// </summary>
        public AddFrequencyModel GetFrequencyModel()
        {
            Chip_ICND3150S chip = (Chip_ICND3150S)ChipCommon.ConstValue.NowSelectChipCommon;
            int index = chip.CardParam.IndexOf(this);
            if (index < 0)
                return null;
            return chip.FrequencyDefaults[index];
        }

        public override void SetScanCountToRegister(List<Register> registers, ushort index = 0, byte startBit = 5, byte endBit = 0)
        {
            // The caller's index and bit range are replaced by register 1, bits 11 to 8.
            base.SetScanCountToRegister(registers, 1, 11, 8);
        }

        /// <summary>
        /// The form the chip and the pages call: a frame rate below 0 means the preset's own.
        /// </summary>
        public override void UpdateCapability(float vsfreq = -1.0f)
        {
            // A negative rate calls the params overload with no arguments, which uses the preset's
            // rate; C# prefers the params method declared in this class over the inherited
            // override for both calls.
            if (vsfreq < 0) UpdateCapability(); else UpdateCapability((object)vsfreq);
        }

        public object UpdateCapability(params object[] param)
        {
            // Defaults to 60 when no preset is attached.
            float currntFre = 60;
            if (FrequencyModel != null) { currntFre = FrequencyModel.FixedValue; }
            if (receiverCard == null)
            {
                return null;
            }
            // An explicit rate overrides the preset; it must be a boxed float because it is
            // unboxed with a float cast.
            if (param.Length > 0)
            {
                currntFre = (float)param[0];
            }
            Chip_ICND3150S_Pro.SupportFrequency2_1.Chip_ICND3150S_Caculator rsm = new Chip_ICND3150S_Pro.SupportFrequency2_1.Chip_ICND3150S_Caculator();
            // The calculator updates the card's capability values from the current settings; with
            // no chip attached it is run at 60.
            rsm.UpdateCapability<ModuleChipType>(receiverCard, Chip == null ? 60 : currntFre, false);

            GrayDepth = (int)receiverCard.ConstData.CapabilityParam.GrayDepth;
            // Refresh rate is refreshes per frame times frame rate: 32 at 60 gives 1920.
            RefreshRate = (int)(receiverCard.ConstData.CapabilityParam.RefNumPerVs * currntFre);
            BrightEfficiency = (decimal)(receiverCard.ConstData.CapabilityParam.BrightEfficiency * 100);
            if (Chip != null && Chip.Register[Chip.SelectIndex].Registers != null && Chip.Register[Chip.SelectIndex].Registers.Count > 1)
            {
                // Reads bit 3 back from the chip register; if it differs from GrayEnable, the
                // setter rewrites the bit everywhere and recalculates once more.
                GrayEnable = (int)(Chip.Register[Chip.SelectIndex].Registers[1].R.GetBitsValue(3, 3));
            }
            // Limits are set before CheckData so the duty error test compares against the current
            // cycle's bounds.
            RangCheck();
            CheckData();
            return null;
        }

        /// <summary>
        /// Flags the page's controls: GCLK duty outside its limits, brightness efficiency over 100
        /// percent, and a scan that needs more GCLK units than it has.
        /// </summary>
        private void CheckData()
        {
            NovaNumberField gclkDuty = ExpandHelper.FindFrequencyControl("GclkDuty", FreqyencyGroupEnum.FREQUENCY_2) as NovaNumberField;
            NovaComboBox refNumper = ExpandHelper.FindFrequencyControl("RefNumPer", FreqyencyGroupEnum.FREQUENCY_2) as NovaComboBox;
            NovaComboBox partNumPerRef = ExpandHelper.FindFrequencyControl("PartNumPerRef", FreqyencyGroupEnum.FREQUENCY_2) as NovaComboBox;
            if (gclkDuty != null)
            {
                // Raising the change notification makes the view re-evaluate the bound value
                // against the new error state.
                gclkDuty.IsError = gclkDuty.MaxValue < GclkDuty || gclkDuty.MinValue > GclkDuty;
                RaisePropertyChanged("GclkDuty");
            }
            if (refNumper != null)
            {
                refNumper.IsError = BrightEfficiency > 100;
                RaisePropertyChanged("RefNumPer");
            }
            if (partNumPerRef != null)
            {
                // This test reads the _receiverCard field rather than receiverCard.
                partNumPerRef.IsError = _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan < _receiverCard.ConstData.CapabilityParam.GclkCountPerScan;
                RaisePropertyChanged("PartNumPerRef");
            }
        }
        /// <summary>
        /// Reapplies the GCLK duty limits and error flags without recalculating.
        /// </summary>
        public override void SetControlStatus()
        {
            RangCheck();
            CheckData();
        }
    }
}
