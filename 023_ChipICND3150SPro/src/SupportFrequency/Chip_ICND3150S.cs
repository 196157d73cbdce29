using ChipCommon.Attributes;
using ChipCommon.Model;
using Chip_ICND3150S_Pro.ExtendProperties;
using Common.Public.Enums;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;

namespace Chip_ICND3150S_Pro.SupportFrequency
{
    /// <summary>
    /// ICND3150S, frame rate 2.x: the presets, registers and packages are the base's; each
    /// preset's timing page is a Chip_ICND3150S_Capability; registers read back from a card go
    /// into the selected preset.
    /// </summary>
    [ChipPlugin("ICND3150S", "1", true, "1.0.0.1", "222222",
        MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2",
        UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp", VsFreqVersion = FreVerionEnum.V2)]
    public class Chip_ICND3150S : ChipAbstract2<Chip_ICND3150S_Capability>
    {
        public override void AnalysisChipRelatedData(CabinetConvertHelper.RecviverCardReadParam readScanBoardParam, ref ReceiverCard card)
        {
            AnalysisChipRelatedDataV2_1(readScanBoardParam, ref card);
        }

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
                (item.UC_Resister?.DataContext as UC_ICND3150S_ExtendViewModel)?.ClearReferences();
            }
            base.ClearRegisterVMReferences();
        }
    }
}
