using ChipCommon.Enums;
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
        public abstract void UpdateAllPreinstallsParams();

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
    }
}
