using ChipCommon.Attributes;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Public.Enums;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.SILayer.HardwareWrapper;
using Chip_CFD325E_Pro.ExtendProperties;

namespace Chip_CFD325E_Pro.SupportFrequency
{
    /// <summary>
    /// The CFD325E driver chip on the frame-rate 2.x pages: its presets, registers and packets are
    /// the base's, its timing the capability's (Chip_CFD325E_Capability).
    /// </summary>
    [ChipPlugin("CFD325E", "1", true, "1.0.0.1", "222222",
        MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2",
        UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp", VsFreqVersion = FreVerionEnum.V2)]
    public class Chip_CFD325E : ChipAbstract2<Chip_CFD325E_Capability>, ICommunication2, IConvertChipReadDataFromScanBoard
    {
        protected override void ClearCardParamReferences()
        {
            foreach (var param in CardParam)
            {
                param.ClearReferences();
            }
            base.ClearCardParamReferences();
        }

        protected override void ClearRegisterVMReferences()
        {
            foreach (RegisterModel item in Register)
            {
                (item.UC_Resister?.DataContext as UC_CFD325E_ExtendViewModel)?.ClearReferences();
            }
            base.ClearRegisterVMReferences();
        }
    }
}
