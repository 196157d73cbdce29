using Chip_ICND3069_ND_Pro.SupportFrequency2_1;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Nova.DMLayer.Object.ScanBoard;

namespace Chip_ICND3069_ND_Pro.SmartSettings
{
    /// <summary>
    /// The smart-setting steps of ICND3069_ND. Each step computes the card's timing anew at the
    /// timing page's default frame rate (60 Hz) and writes the chip registers that follow it: the
    /// little refresh count (register 1 bits 6..0, as the timing page writes it) and the modules'
    /// scan count less one (register 0 bits 6..0). A card without modules is left as it is.
    /// </summary>
    public static class Chip_ICND3069_ND_AutoSetProperty
    {
        private const float DefaultFieldRate = 60f;

        /// <summary>
        /// 扫描前的接收卡模组信息写入接收卡中
        /// </summary>
        public static bool FilledModuleInfoToScanBoardProperty(ReceiverCard receiverCard)
        {
            return UpdateChipParam(receiverCard);
        }

        /// <summary>
        /// 扫描板向导设置完成需要重设逻辑地址扫描类型到Capability中
        /// </summary>
        public static bool UpdateScanBoardParamAfterScanSetting(ReceiverCard receiverCard)
        {
            return UpdateChipParam(receiverCard);
        }

        /// <summary>
        /// 数据分配完成后，需要重设逻辑地址扫描类型到Capability中
        /// </summary>
        public static bool UpdateScanBoardParamAfterDistributionFinish(ReceiverCard receiverCard)
        {
            return UpdateChipParam(receiverCard);
        }

        /// <summary>
        /// 智能设置从下一步回到扫描设置前更新接收卡参数
        /// </summary>
        public static void UpdateScanParamBeforeReturnScanSetting(ReceiverCard receiverCard)
        {
            UpdateChipParam(receiverCard);
        }

        private static bool UpdateChipParam(ReceiverCard receiverCard)
        {
            var modules = receiverCard?.ConstData.CabinetConstructionInfo?.ModuleInfos;
            if (modules == null || modules.Length == 0)
            {
                return false;
            }
            var caculator = new Chip_ICND3069_ND_Caculator();
            caculator.UpdateCapability<float>(receiverCard, DefaultFieldRate, false);
            receiverCard.WriteReceiverRegister(RGBType.RGB, 1, 6, 0, (uint)caculator.LittleRefNumPerVs);
            receiverCard.WriteReceiverRegister(RGBType.RGB, 0, 6, 0, (uint)((int)modules[0].ScanType - 1));
            return true;
        }
    }
}
