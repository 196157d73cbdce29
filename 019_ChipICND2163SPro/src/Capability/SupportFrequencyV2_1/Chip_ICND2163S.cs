using ChipCommon.Attributes;
using ChipCommon.Model;
using Chip_ICND2163S_Pro.ExtendProperties;
using Chip_ICND2163S_Pro.SmartSettings;
using Common.Public.Enums;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;

namespace Chip_ICND2163S_Pro.Capability.SupportFrequencyV2_1
{
    /// <summary>
    /// ICND2163S, frame rate 2.x: the presets, registers and packages are the base's; each
    /// preset's timing page is a Chip_ICND2163S_Capability; the smart setting fills the card in
    /// use with the chip's defaults (Chip_ICND2163S_AutoSetProperty).
    /// </summary>
    [ChipPlugin("ICND2163S", "1", true, "1.0.0.1", "222222",
        MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2",
        UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp", VsFreqVersion = FreVerionEnum.V2)]
    public class Chip_ICND2163S : ChipAbstract2<Chip_ICND2163S_Capability>
    {
        public override bool FilledModuleInfoToScanBoardProperty()
        {
            return base.FilledModuleInfoToScanBoardProperty()
                && Chip_ICND2163S_AutoSetProperty.FilledModuleInfoToScanBoardProperty(CommonConstValue.Instance.ReceiverCardInstance);
        }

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
                (item.UC_Resister?.DataContext as UC_ICND2163S_ExtendViewModel)?.ClearReferences();
            }
            base.ClearRegisterVMReferences();
        }
    }
}
