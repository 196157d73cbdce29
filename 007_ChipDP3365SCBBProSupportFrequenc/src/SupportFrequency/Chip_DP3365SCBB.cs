using ChipCommon.Attributes;
using Common.Public.Enums;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;

namespace Chip_DP3365SCBB_Pro.SupportFrequency
{
    /// <summary>
    /// CBB支持场频2.1: the presets, registers and packages are the base's; each preset's timing
    /// page is a Chip_DP3365SCBB_Capability.
    /// </summary>
    [ChipPlugin("DP3365S_CBB", "1", true, "1.0.0.1", "222222",
        MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2",
        UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp", VsFreqVersion = FreVerionEnum.Version2_1)]
    public class Chip_DP3365SCBB : ChipAbstract2<Chip_DP3365SCBB_Capability>
    {
        protected override void ClearCardParamReferences()
        {
            foreach (var param in CardParam)
            {
                param.ClearReferences();
            }
            base.ClearCardParamReferences();
        }
    }
}
