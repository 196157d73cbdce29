/*
 * Configures a receiver card for CFD455C ND modules by setting capability fields and writing
 * receiver registers. There is one entry point per stage: filling module info, after scan setting,
 * after distribution finishes, and before returning from scan setting. Each entry builds a fresh
 * calculator and recalculates capability with a stage-specific float (20f or 60f). Each then
 * writes the first module's scan type minus one to the same register, and no state is kept between
 * calls.
 */
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ScanBoard;

namespace Chip_CFD455C_ND_Pro.SmartSettings
{
    /// <summary>
    ///     CFD455C系列自动配置属性
    /// </summary>
    public static class Chip_CFD455C_ND_AutoSetProperty
    {
        /// <summary>
        ///     根据模组信息和箱体构造信息以及初始化信息自动设置属性
        /// </summary>
        /// <param name="receiverCard"></param>
        public static bool FilledModuleInfoToScanBoardProperty(ReceiverCard receiverCard)
        {
            // Only the first module decides the branch, and an empty ModuleInfos throws before
            // anything is written.
            if (receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType ==
                ModuleScreenDriverType.CFD455C_240X4_Full_point)
            {
                receiverCard.VarData.LogicalDataGroupCount = 32; //逻辑通道数
                // 16 * 2 * 30 = 960 units for the full-point 240X4 type, against 16 * 20 = 320 in
                // the other branch.
                receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 16 * 2 * 30;
            }
            else
            {
                receiverCard.VarData.LogicalDataGroupCount = 16;
                receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 16 * 20;
            }

            SupportFrequency2_1.Chip_CFD455C_ND_Caculator caculator =
                new SupportFrequency2_1.Chip_CFD455C_ND_Caculator();
            // Capability is recalculated after the channel count above is set, and the fixed
            // values below are assigned after this call.
            caculator.UpdateCapability<ModuleChipType>(receiverCard, 20f);
            receiverCard.ConstData.CapabilityParam.AddrExtend = 5;
            receiverCard.ConstData.CapabilityParam.PointCountPerDriver = 16 * 20;
            receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 16 * 20;
            // Display and power-on get separate arrays with identical contents, so changing one
            // does not affect the other.
            receiverCard.ConstData.LatRamDisplay = new byte[8] {10, 8, 12, 22, 22, 0, 0, 0};
            receiverCard.ConstData.LatRamPowerOn = new byte[8] {10, 8, 12, 22, 22, 0, 0, 0};
            byte index = (byte) receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            // Writes ScanType minus one, so 8 becomes 7; the byte cast makes a ScanType of 0 wrap
            // to 255.
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.RGBW, 0, 11, 6, (byte) (index - 1));

            return true;
        }

        /// <summary>
        ///     根据扫描控制设置之后来自动更新能力参数及其它
        /// </summary>
        /// 
        /// <param name="receiverCard"></param>
        public static bool UpdateScanBoardParamAfterScanSetting(ReceiverCard receiverCard)
        {
            SupportFrequency2_1.Chip_CFD455C_ND_Caculator caculator = new SupportFrequency2_1.Chip_CFD455C_ND_Caculator();
            caculator.UpdateCapability<ModuleChipType>(receiverCard, 60f);
            byte index = (byte) receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            // Here index - 1u is unsigned arithmetic, so a ScanType of 0 yields uint.MaxValue
            // rather than 255.
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.RGBW, 0, 11, 6, index - 1u);
            return true;
        }

        /// <summary>
        /// Same steps as the scan-setting update, plus a second register write derived from gray
        /// depth.
        /// </summary>
        public static bool UpdateScanBoardParamAfterDistributionFinish(ReceiverCard receiverCard)
        {
            SupportFrequency2_1.Chip_CFD455C_ND_Caculator caculator = new SupportFrequency2_1.Chip_CFD455C_ND_Caculator();
            caculator.UpdateCapability<ModuleChipType>(receiverCard, 60f);
            byte index = (byte) receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.RGBW, 0, 11, 6, index - 1u);
            // Writes 14 minus GrayDepth, so a depth of 12 writes 2.
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.RGBW, 1, 1, 0, 14 - receiverCard.ConstData.CapabilityParam.GrayDepth);
            return true;
        }

        /// <summary>
        /// 将扫描设置参加回退再刷新其它问题
        /// </summary>
        /// <param name="receiverCard"></param>
        public static void UpdateScanParamBeforeReturnScanSetting(ReceiverCard receiverCard)
        {
            SupportFrequency2_1.Chip_CFD455C_ND_Caculator caculator = new SupportFrequency2_1.Chip_CFD455C_ND_Caculator();
            // Uses 20f, as in the initial fill, rather than the 60f of the two update stages.
            caculator.UpdateCapability<ModuleChipType>(receiverCard, 20f);
            byte index = (byte) receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.RGBW, 0, 11, 6, index - 1u);
        }
    }
}
