using ChipCommon.Attributes;
using ChipCommon.Model;
using Chip_SM16330_Pro.ExtendProperties;
using Common.Public.Enums;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;

namespace Chip_SM16330_Pro.SupportFrequency
{
    /// <summary>
    /// SM16330, frame rate 2.x: the presets, registers and packages are the base's; each preset's
    /// timing page is a Chip_SM16330_Capability, which computes with Chip_SM16330_Caculator.
    /// </summary>
    [ChipPlugin("SM16330", "1", true, "1.0.0.1", "222222",
        MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2",
        UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp", VsFreqVersion = FreVerionEnum.V2)]
    public class Chip_SM16330 : ChipAbstract2<Chip_SM16330_Capability>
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
                (item.UC_Resister?.DataContext as UC_SM16330_ExtendViewModel)?.ClearReferences();
            }
            base.ClearRegisterVMReferences();
        }
    }
}
