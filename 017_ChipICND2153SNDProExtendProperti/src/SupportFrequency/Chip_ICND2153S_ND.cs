using ChipCommon.Attributes;
using Common.Public.Enums;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;

namespace Chip_ICND2153S_ND_Pro.SupportFrequency
{
    /// <summary>
    /// ICND2153S_ND, frame rate 2.x: the presets, registers and packages are the base's; each
    /// preset's timing page is a Chip_ICND2153S_ND_Capability.
    /// </summary>
    [ChipPlugin("ICND2153S_ND", "1", true, "1.0.0.1", "222222",
        MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2",
        UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp", VsFreqVersion = FreVerionEnum.V2)]
    public class Chip_ICND2153S_ND : ChipAbstract2<Chip_ICND2153S_ND_Capability>
    {
    }
}
