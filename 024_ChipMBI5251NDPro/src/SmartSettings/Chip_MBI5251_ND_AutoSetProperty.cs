using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Chip_MBI5251_ND_Pro.SupportFrequency2_1;
using Nova.DMLayer.Object.ScanBoard;

namespace Chip_MBI5251_ND_Pro.SmartSettings
{
    /// <summary>
    /// The smart-setting steps of MBI5251_ND: each recomputes the card's capability with the chip's
    /// calculator and writes the scan count less one into register 0 bits 10..8, as the timing page
    /// does (Chip_MBI5251_ND_Capability.SetScanCountToRegister).
    /// </summary>
    internal static class Chip_MBI5251_ND_AutoSetProperty
    {
        public static bool FilledModuleInfoToScanBoardProperty(ReceiverCard receiverCard)
        {
            UpdateCapabilityAndScan(receiverCard, 20f);
            return true;
        }

        public static bool UpdateScanBoardParamAfterScanSetting(ReceiverCard receiverCard)
        {
            UpdateCapabilityAndScan(receiverCard, 60f);
            return true;
        }

        public static bool UpdateScanBoardParamAfterDistributionFinish(ReceiverCard receiverCard)
        {
            UpdateCapabilityAndScan(receiverCard, 60f);
            return true;
        }

        public static void UpdateScanParamBeforeReturnScanSetting(ReceiverCard receiverCard)
        {
            UpdateCapabilityAndScan(receiverCard, 20f);
        }

        private static void UpdateCapabilityAndScan(ReceiverCard receiverCard, float vsFreq)
        {
            new Chip_MBI5251_ND_Caculator().UpdateCapability<bool>(receiverCard, vsFreq, false);
            uint scanCount = (uint)(receiverCard.ConstData.CabinetConstructionInfo.ModuleScanType - 1);
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.All, 0, 10, 8, scanCount);
        }
    }
}
