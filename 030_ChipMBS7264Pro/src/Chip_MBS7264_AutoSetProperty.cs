/*
 * Fills fixed driving constants into the shared receiver card from CommonConstValue, runs
 * Chip_MBS7264_Caculator over the card, then writes a scan-dependent value into the red, green and
 * blue registers of the first chip register group. Every call writes the same constants, so only
 * the first module's scan type changes the outcome.
 */
namespace Chip_MBS7264_Pro
{
    using Chip_MBS7264_Pro.Capability.SupportFrequencyV1;
    using ChipCommon.Interfaces;
    using Common.SmartSetting.CommonData;
    using Nova.DMLayer.Object;
    using Nova.DMLayer.Object.ScanBoard;
    using Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation;

    internal class Chip_MBS7264_AutoSetProperty
    {
        public static bool UpdateScanBoardParamAfterScanSetting(IUpdateCapability updateCapability, AutoSetStepParam param)
        {
            ReceiverCard interfaceacceptCard = CommonConstValue.Instance.ReceiverCardInstance;
            interfaceacceptCard.ConstData.CapabilityParam.GrayDepth = 16;
            interfaceacceptCard.ConstData.CapabilityParam.SubFields = 4;
            interfaceacceptCard.ConstData.CapabilityParam.ShiftUnitCount = 320;
            interfaceacceptCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = 83;
            interfaceacceptCard.ConstData.CapabilityParam.DclkUnitCycle = 20;
            interfaceacceptCard.ConstData.CapabilityParam.GclkCountPerScan = 67;
            var caculator = new Chip_MBS7264_Caculator();
            // Runs after the six constants above are set and before the two below, so it sees the
            // new values of the first group but not of the second.
            caculator.UpdateParameters(interfaceacceptCard, 60.0f);
            interfaceacceptCard.ConstData.CapabilityParam.RefNumPerVs = 64;
            interfaceacceptCard.ConstData.CapabilityParam.BlankUintNumPerScan = 10;
            // Only the first module's scan type is read, and an empty ModuleInfos throws here.
            byte scanNumber = (byte)interfaceacceptCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;

            // Stores scanNumber minus one in the bit field given by 12 and 7: scan type 32 stores
            // 31, while a scan type of 0 gives -1, which wraps to 65535 when cast to ushort.
            interfaceacceptCard.ConstData.ChipRegisterGroups[0].Red = UIntOperationUtils.SetBitsValue(interfaceacceptCard.ConstData.ChipRegisterGroups[0].Red, 12, 7, (ushort)(scanNumber - 1));
            interfaceacceptCard.ConstData.ChipRegisterGroups[0].Green = UIntOperationUtils.SetBitsValue(interfaceacceptCard.ConstData.ChipRegisterGroups[0].Green, 12, 7, (ushort)(scanNumber - 1));
            interfaceacceptCard.ConstData.ChipRegisterGroups[0].Blue = UIntOperationUtils.SetBitsValue(interfaceacceptCard.ConstData.ChipRegisterGroups[0].Blue, 12, 7, (ushort)(scanNumber - 1));

            // Returns true on every path that does not throw.
            return true;
        }
    }
}
