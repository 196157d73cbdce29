using ChipCommon.Enums;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.ScanBoard;
using System;
using System.Collections.Generic;
using System.Linq;
using ChipCommon.Interfaces;
using ChipCommon.Model;

namespace Nova.PDLayer.Plugins.ChipCommon.Abstracts
{
    /// <summary>
    /// The base of a frame-rate 3.x driver-chip plug-in: its presets share global parameters, and
    /// it gives the clock limits the preset dialog checks a frame rate against.
    /// </summary>
    public abstract class ChipAbstract3<T> : ChipAbstract2<T>
        where T : class, ICapabilityBase, new()
    {
        public override float VsFreqVersion => 3.1f;

        /// <summary>
        /// Copies one global parameter of the selected preset to every preset.
        /// </summary>
        public abstract void UpdateGlobalParam(ReceiverParamEnum paramEnum);

        /// <summary>
        /// Recomputes every preset from the global parameters.
        /// </summary>
        public abstract override void UpdateAllPreinstallsParams();

        /// <summary>
        /// Writes the PLL dividers found for a frame rate into a preset.
        /// </summary>
        public abstract void UpdatePMNToSelectFreq(SampleConfig sample, int index);

        public abstract double GetDclkFreMin();

        public abstract double GetDclkFreMin(float filedRate);

        public abstract double GetDclkTMin();

        public abstract double GetDclkTMin(float filedRate);

        public abstract double GetGclkFreMin();

        public abstract double GetGclkFreMax();

        public abstract double GetRefeshVsFreMax();

        /// <summary>
        /// Derives the refresh count of the selected preset for a target frame rate; false when the
        /// chip does not derive it.
        /// </summary>
        public virtual bool RefNumSelectFreDerive(float targetFieldRate)
        {
            return false;
        }

        #region frame-rate limits

        /// <summary>
        /// The DCLK range (MHz) the presets allow: the highest from the fastest preset clock, the
        /// lowest from the highest frame rate.
        /// </summary>
        public double DclkFreMax { get; set; }

        public double DclkFreMin { get; set; }

        /// <summary>
        /// The lowest brightness efficiency (%) over the presets.
        /// </summary>
        public decimal BrightEfficiency { get; set; }

        /// <summary>
        /// The DCLK cycles of a frame beside its data: the chip's configuration cycles.
        /// </summary>
        public int ConfgDcyc { get; set; }

        /// <summary>
        /// The DCLK cycles that clock out one channel's data of a scan line: the card's shift units.
        /// </summary>
        public virtual uint DataOutDcyc => CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam.ShiftUnitCount;

        /// <summary>
        /// The frame's front porch (ns) before its first DCLK cycle.
        /// </summary>
        public double VsFrontporchNs { get; set; } = 150;

        /// <summary>
        /// The highest frame rate of the presets: a fixed preset's rate, a range preset's upper end;
        /// 60 without presets.
        /// </summary>
        public float GetMaxFrequency()
        {
            return FrequencyDefaults.Count == 0 ? 60f : FrequencyDefaults.Max(x => Math.Max(x.FixedValue, x.RangeValueMax));
        }

        #endregion

        #region frame-rate derivation

        /// <summary>
        /// The frame rates (ascending, each twice the one before) a preset's refresh count and gray
        /// depth are derived along: one step up halves the refreshes and takes one gray bit.
        /// </summary>
        public List<float> SpecialFreList { get; set; } = new List<float> { 60f, 120f, 240f };

        /// <summary>
        /// What RefNumSelectFreDerive found for the target frame rate, for UpdatePMNToSelectFreq.
        /// </summary>
        protected SampleConfig _sampleConfig;

        /// <summary>
        /// Finds the PLL dividers that take a preset from originFre to targetFieldRate, into
        /// _sampleConfig; false when the chip finds none.
        /// </summary>
        protected virtual bool PMNFind(float originFre, float targetFieldRate)
        {
            return false;
        }

        #endregion

        /// <summary>
        /// Takes the chip registers read back from a card (its ChipRegisterGroups, filled from the
        /// read) into the selected preset's registers, as far as both go.
        /// </summary>
        protected void AnalysisChipRelatedDataV3_1(CabinetConvertHelper.RecviverCardReadParam readScanBoardParam, ref ReceiverCard card)
        {
            var registers = Register.ElementAtOrDefault(SelectIndex)?.Registers;
            var groups = card?.ConstData.ChipRegisterGroups;
            for (int i = 0; registers != null && groups != null && i < registers.Count && i < groups.Length; i++)
            {
                registers[i].R = groups[i].Red;
                registers[i].G = groups[i].Green;
                registers[i].B = groups[i].Blue;
                registers[i].V = groups[i].VRed;
            }
        }
    }
}
