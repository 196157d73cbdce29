using ChipCommon;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Newtonsoft.Json;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ArrayOfDPChipsSetting;
using Nova.DMLayer.Object.ScanBoard;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nova.PDLayer.Plugins.ChipCommon.Abstracts
{
    /// <summary>
    /// The timing page of a DP driver chip for one preset. The DCLK is 125 MHz divided by the
    /// chosen key (DclkClock), the chip's PLL makes the GCLK from it (GCLK = DCLK * PLLM / PLLN),
    /// and the calculator (Chip_DP_CaculatorBase) gives the gray depth, refresh rate and
    /// brightness efficiency shown. SaveUIParamToReceiverCard puts the page's values on the card,
    /// UpdateReceiverCardToUIParam takes them back.
    /// </summary>
    public abstract class Chip_DP_CapabilityBase : Chip_CapabilityBaseV2_1
    {
        private const int DefaultDclkKey = 5;

        [JsonIgnore]
        protected DPChipsSetting _chipSetting = CommonConstValue.Instance.DPChipsSetting;

        private KeyAndValue _dclkClock;
        private decimal _gclkClock;
        private decimal _brightEfficiency;
        private int _grayDepth;
        private int _refreshRate;

        protected Chip_DP_CapabilityBase()
        {
            InitDclkItemList();
            _dclkClock = DclkClock_ItemSourse.FirstOrDefault(x => x.Key == DefaultDclkKey);
        }

        /// <summary>
        /// The DCLK clocks offered: keys 3 to 31 divide the 125 MHz clock (5 gives 25 MHz).
        /// </summary>
        public List<KeyAndValue> DclkClock_ItemSourse { get; set; }

        public override KeyAndValue DclkClock
        {
            get { return _dclkClock; }
            set { _dclkClock = value; RaisePropertyChanged(nameof(DclkClock)); }
        }

        public int PLLM { get; set; } = 1;

        public int PLLN { get; set; } = 1;

        /// <summary>The GCLK (MHz), and the range the PLL can bring it to (DCLK / 8 to DCLK * 8).</summary>
        public decimal GclkClock
        {
            get { return _gclkClock; }
            set { _gclkClock = value; RaisePropertyChanged(nameof(GclkClock)); }
        }

        public decimal GclkClockMin { get; set; }

        public decimal GclkClockMax { get; set; }

        public int GrayDepth
        {
            get { return _grayDepth; }
            set { _grayDepth = value; RaisePropertyChanged(nameof(GrayDepth)); }
        }

        /// <summary>The refreshes a second (refreshes a frame times the frame rate).</summary>
        public int RefreshRate
        {
            get { return _refreshRate; }
            set { _refreshRate = value; RaisePropertyChanged(nameof(RefreshRate)); }
        }

        /// <summary>The brightness efficiency (%); BrightEfficiencyIsError when it is outside 0 to 100.</summary>
        public decimal BrightEfficiency
        {
            get { return _brightEfficiency; }
            set { _brightEfficiency = value; RaisePropertyChanged(nameof(BrightEfficiency)); }
        }

        public bool BrightEfficiencyIsError { get; set; }

        /// <summary>The DCLK drive mode (0 normal, 1 stretched on both edges, 2 on one edge).</summary>
        public int DrivedDclkMode { get; set; }

        /// <summary>The DCLK high time (% of its cycle) and its phase (8 ns steps).</summary>
        public int DclkDuty { get; set; }

        public int DclkPhase { get; set; }

        public int BalnkStartTimecbb { get; set; }

        /// <summary>The most refreshes the highest gray can have of its own: the frame's refreshes.</summary>
        public int NUmerHighGrayMaxVal { get; set; }

        /// <summary>The highest gray's own refresh count (register 10, V bits 8..0).</summary>
        public int NUmerHighGrayIndependentRefresh { get; set; }

        /// <summary>The most GCLKs a line can be lit: the GCLKs of its slot.</summary>
        public int GclkNumLinesMaxVal { get; set; }

        public override void InitDclkItemList()
        {
            DclkClock_ItemSourse = Enumerable.Range(3, 29).Select(key => new KeyAndValue
            {
                Key = key,
                Value = Math.Round(125.0 / key, 2),
                DispalyName = Math.Round(125.0 / key, 2) + ConstValue.MHzUnit
            }).ToList();
        }

        /// <summary>
        /// Takes an edited preset's frame rate, shows the card's values and recomputes.
        /// </summary>
        public void Update(ReceiverCard receiver, AddFrequencyModel model)
        {
            FrequencyModel = model;
            UpdateReceiverCardToUIParam();
            UpdateCapability();
        }

        public void ClearReferences()
        {
            FrequencyModel = null;
        }

        /// <summary>
        /// Computes the card's timing with the chip's calculator at vsfreq, else at the preset's
        /// frame rate, else at 60 Hz, and shows it; register 13 bit 7 follows the refresh count.
        /// </summary>
        protected void UpdateCapability(Chip_DP_CaculatorBase caculator, float vsfreq)
        {
            float freq = vsfreq > 0 ? vsfreq : FrequencyModel?.FixedValue > 0 ? FrequencyModel.FixedValue : 60;
            if (_receiverCard == null || !caculator.UpdateCapability(_receiverCard, freq, false, _chipSetting))
            {
                return;
            }
            var capability = _receiverCard.ConstData.CapabilityParam;
            GrayDepth = (int)capability.GrayDepth;
            RefreshRate = (int)(capability.RefNumPerVs * freq);
            BrightEfficiency = (decimal)(capability.BrightEfficiency * 100);
            SetGclkClockToPLLjust();
            SetNUmerHighGrayMaxVal();
            SetNUmerHighGrayIndependentRefresh();
            SetReg13Bit7To6();
            SetGclkNumLinesMaxVal();
            CheckBrightEfficiency();
        }

        public override void SaveUIParamToReceiverCard()
        {
            if (_receiverCard == null)
            {
                return;
            }
            var capability = _receiverCard.ConstData.CapabilityParam;
            capability.DclkUnitCycle = (uint)(DclkClock?.Key ?? 0);
            capability.DclkPhase = (uint)DclkPhase;
            capability.DclkHighRatio = (uint)DclkDuty;
            capability.GclkFreqM = PLLM;
            capability.GclkFreqN = PLLN;
            _receiverCard.Scanboard02Info.DriverDclkMode = DrivedDclkMode;
            _receiverCard.ConstData.DecodeParamCBB.BlankTime = (uint)BlankTime;
            _receiverCard.ConstData.DecodeParamCBB.RowChangPointEndLabCbb = RowChangPointEndLabCbb;
            _receiverCard.ConstData.DecodeParamCBB.RowCtrlEnd = RowCtrlEndCbb;
        }

        public override void UpdateReceiverCardToUIParam()
        {
            if (_receiverCard == null)
            {
                return;
            }
            var capability = _receiverCard.ConstData.CapabilityParam;
            DclkClock = DclkClock_ItemSourse.FirstOrDefault(x => x.Key == capability.DclkUnitCycle) ?? DclkClock;
            DclkPhase = (int)capability.DclkPhase;
            DclkDuty = (int)capability.DclkHighRatio;
            PLLM = capability.GclkFreqM == 0 ? PLLM : capability.GclkFreqM;
            PLLN = capability.GclkFreqN == 0 ? PLLN : capability.GclkFreqN;
            DrivedDclkMode = _receiverCard.Scanboard02Info.DriverDclkMode;
            BlankTime = (int)_receiverCard.ConstData.DecodeParamCBB.BlankTime;
            RowChangPointEndLabCbb = _receiverCard.ConstData.DecodeParamCBB.RowChangPointEndLabCbb;
            RowCtrlEndCbb = _receiverCard.ConstData.DecodeParamCBB.RowCtrlEnd;
        }

        /// <summary>
        /// Keeps the top of register 13 in step with the refresh count, in the preset and on the
        /// card: bit 7 is the refresh count's bit above the low seven ((RefNumPerVs - 1) >> 7; the
        /// low seven are register 1 bits 6..0, as the cbb block reads them). Bits 6..0 hold the
        /// second-stage current gain and stay.
        /// </summary>
        public void SetReg13Bit7To6()
        {
            uint refNum = _receiverCard?.ConstData.CapabilityParam.RefNumPerVs ?? 0;
            if (refNum > 0)
            {
                WriteRegisterHelper.SaveRegister(_receiverCard, Registers, RGBType.RGB, 13, 7, 7, (refNum - 1) >> 7);
            }
        }

        /// <summary>
        /// The highest gray's own refresh count (register 10, V bits 8..0) can be at most the
        /// frame's refresh count.
        /// </summary>
        public void SetNUmerHighGrayMaxVal()
        {
            NUmerHighGrayMaxVal = (int)(_receiverCard?.ConstData.CapabilityParam.RefNumPerVs ?? 0);
        }

        /// <summary>
        /// The field of the highest gray's own refresh count shows the card's value, at most
        /// NUmerHighGrayMaxVal.
        /// </summary>
        public void SetNUmerHighGrayIndependentRefresh()
        {
            var groups = _receiverCard?.ConstData.ChipRegisterGroups;
            int value = groups?.Length > 10 ? (int)groups[10].VRed.GetBitsValue(8, 0) : 0;
            NUmerHighGrayIndependentRefresh = Math.Min(value, NUmerHighGrayMaxVal);
        }

        /// <summary>
        /// The GCLK the PLL makes of the DCLK, and the range it can be adjusted in.
        /// </summary>
        public void SetGclkClockToPLLjust()
        {
            decimal dclk = Convert.ToDecimal(DclkClock?.Value ?? 0);
            GclkClock = PLLN == 0 ? 0 : dclk * PLLM / PLLN;
            GclkClockMin = dclk / 8;
            GclkClockMax = dclk * 8;
        }

        public void SetGclkNumLinesMaxVal()
        {
            GclkNumLinesMaxVal = _receiverCard?.ConstData.CapabilityParam.TotalGclkUintCountPerScan ?? 0;
        }

        public void CheckBrightEfficiency()
        {
            BrightEfficiencyIsError = BrightEfficiency > 100 || BrightEfficiency < 0;
        }
    }
}
