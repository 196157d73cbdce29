using ChipCommon.Interfaces;

namespace Nova.PDLayer.Plugins.ChipCommon.Abstracts
{
    /// <summary>
    /// The base of a frame-rate 2.x driver-chip plug-in. It is a ChipAbstract, so the pages that
    /// take the selected chip as a ChipAbstract of its capability type take these chips too.
    /// </summary>
    public abstract class ChipAbstract2<T> : ChipAbstract<T>
        where T : class, ICapabilityBase, new()
    {
        public override float VsFreqVersion => 2f;
    }
}
