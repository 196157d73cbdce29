using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Chip_ICND2153U_Pro.SupportFrequency2_1;
using Nova.DMLayer.Object.ScanBoard;

namespace Chip_ICND2153U_Pro.SmartSettings
{
    /// <summary>
    /// The smart-setting steps of ICND2153U: each recomputes the card's capability with the chip's
    /// calculator and writes the refresh count (register 1 bits 7..0) and the scan count less one
    /// (register 0 bits 4..0) into the chip's colour channels, as the timing page does.
    /// </summary>
    public static class Chip_ICND2153U_AutoSetProperty
    {
        public static bool FilledModuleInfoToScanBoardProperty(ReceiverCard receiverCard)
        {
            UpdateRefAndScan(receiverCard, 20f);
            return true;
        }

        public static bool UpdateScanBoardParamAfterScanSetting(ReceiverCard receiverCard)
        {
            UpdateRefAndScan(receiverCard, 60f);
            return true;
        }

        public static bool UpdateScanBoardParamAfterDistributionFinish(ReceiverCard receiverCard)
        {
            UpdateRefAndScan(receiverCard, 60f);
            return true;
        }

        public static void UpdateScanParamBeforeReturnScanSetting(ReceiverCard receiverCard)
        {
            UpdateRefAndScan(receiverCard, 20f);
        }

        private static void UpdateRefAndScan(ReceiverCard receiverCard, float vsFreq)
        {
            var caculator = new Chip_ICND2153U_Caculator();
            caculator.UpdateCapability<bool>(receiverCard, vsFreq, false);
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.outs, 1, 7, 0, (uint)caculator.LittleRefNumPerVs);
            byte scanType = (byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.outs, 0, 4, 0, (byte)(scanType - 1));
        }
    }
}
