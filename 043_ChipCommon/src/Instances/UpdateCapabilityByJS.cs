/*
 * Forwards to the shared ChipManager's CallToJs: param[0] must be a ModuleChipType, param[1] is
 * passed as its string, and param[2] must be an object array; T is unused.
 */
using ChipCommon.Interfaces;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ChipManager;
using Nova.SampleFrameWork.Common;

namespace ChipCommon.Instances
{
    public class UpdateCapabilityByJS : IUpdateCapability
    {
        public object UpdateCapability<T>(params object[] param)
        {
            return NormalSingleton<ChipManager>.Instance.CallToJs((ModuleChipType)param[0], param[1].ToString(), (object[])param[2]);
        }
    }
}
