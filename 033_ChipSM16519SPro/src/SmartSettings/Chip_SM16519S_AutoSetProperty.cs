/*
 * Pushes SM16519S scan settings onto a receiver card at several setup stages. Every method builds
 * a fresh calculator, has it update the card's capability with a fixed float argument (20f or
 * 60f), writes its LittleRefNumPerVs and LittlePeriodCount to registers 0x1 and 0x21, then writes
 * the first module's scan type minus one to register 0x0. Only the fill method also sets group and
 * shift counts. No state is kept between calls, and each method reads ModuleInfos[0], so the card
 * needs at least one module.
 */
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ScanBoard;
using Chip_SM16519S_Pro.SupportFrequency2_1;


namespace Chip_SM16519S_Pro.SmartSettings
{
    public static class Chip_SM16519S_AutoSetProperty
    {
        #region 初始化扫描板参数
        public static bool FilledModuleInfoToScanBoardProperty(ReceiverCard receiverCard)
        {
            // Only the first module's driver type is checked: Type237_128 gets 32 logical groups
            // and 960 shift units, any other type gets 16 and 320.
            if (receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType == ModuleScreenDriverType.Type237_128)
            {
                receiverCard.VarData.LogicalDataGroupCount = 32;
                receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 960;
            }
            else
            {
                receiverCard.VarData.LogicalDataGroupCount = 16;
                receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 320;
            }

            Chip_SM16519S_Pro.SupportFrequency2_1.Chip_SM16519S_Caculator sm = new Chip_SM16519S_Caculator();
            // The calculator runs with the counts just set already on the card, so its results can
            // depend on them.
            sm.UpdateCapability<ModuleChipType>(receiverCard, 20f, false);

            // These values are set after the calculation, so the 960 shift units chosen for
            // Type237_128 only reach the calculator; afterwards the card holds 320 in every case.
            receiverCard.ConstData.CapabilityParam.AddrExtend = 0x05;
            receiverCard.ConstData.CapabilityParam.PointCountPerDriver = 320;
            receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 320;

            // Both results are cast to uint and written with the same 7 and 0 arguments; register
            // 0x1 gets LittleRefNumPerVs and 0x21 gets LittlePeriodCount.
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(receiverCard, ChipCommon.Interfaces.RGBType.RGB, 0x1, 7, 0, (uint)sm.LittleRefNumPerVs);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(receiverCard, ChipCommon.Interfaces.RGBType.RGB, 0x21, 7, 0, (uint)sm.LittlePeriodCount);


            //扫描方式 写到芯片
            byte scanid = (byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            // The scan type is cast to byte and reduced by one. A ScanType of 32 is written as 31,
            // and a ScanType of 0 wraps to 255.
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, ChipCommon.Interfaces.RGBType.RGB, 0x0, 5, 0, (byte)(scanid - 1));
            // The writes' outcomes are not checked; the method returns true whenever it gets here.
            return true;
        }

        /// <summary>
        /// Runs the same calculator and register sequence as the fill step with 60f, but leaves the
        /// counts unchanged and uses whatever the card already holds.
        /// </summary>
        public static bool UpdateScanBoardParamAfterScanSetting(ReceiverCard receiverCard)
        {

            Chip_SM16519S_Pro.SupportFrequency2_1.Chip_SM16519S_Caculator sm = new Chip_SM16519S_Caculator();
            sm.UpdateCapability<bool>(receiverCard, 60f, false);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(receiverCard, ChipCommon.Interfaces.RGBType.RGB, 0x1, 7, 0, (uint)sm.LittleRefNumPerVs);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(receiverCard, ChipCommon.Interfaces.RGBType.RGB, 0x21, 7, 0, (uint)sm.LittlePeriodCount);

            //扫描方式 写到芯片
            byte scanid = (byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(receiverCard, ChipCommon.Interfaces.RGBType.RGB, 0x0, 5, 0, (byte)(scanid - 1));
            return true;
        }

        /// <summary>
        /// Matches the scan-setting update step for step, also with 60f.
        /// </summary>
        public static bool UpdateScanBoardParamAfterDistributionFinish(ReceiverCard receiverCard)
        {
            Chip_SM16519S_Pro.SupportFrequency2_1.Chip_SM16519S_Caculator sm = new Chip_SM16519S_Caculator();
            sm.UpdateCapability<bool>(receiverCard, 60f, false);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(receiverCard, ChipCommon.Interfaces.RGBType.RGB, 0x1, 7, 0, (uint)sm.LittleRefNumPerVs);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(receiverCard, ChipCommon.Interfaces.RGBType.RGB, 0x21, 7, 0, (uint)sm.LittlePeriodCount);

            //扫描方式 写到芯片
            byte scanid = (byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(receiverCard, ChipCommon.Interfaces.RGBType.RGB, 0x0, 5, 0, (byte)(scanid - 1));
            return true;
        }

        /// <summary>
        /// Runs the same sequence with 20f, the value the fill step uses, and returns nothing.
        /// </summary>
        public static void UpdateScanParamBeforeReturnScanSetting(ReceiverCard receiverCard)
        {
            Chip_SM16519S_Pro.SupportFrequency2_1.Chip_SM16519S_Caculator sm = new Chip_SM16519S_Caculator();
            sm.UpdateCapability<bool>(receiverCard, 20f, false);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(receiverCard, ChipCommon.Interfaces.RGBType.RGB, 0x1, 7, 0, (uint)sm.LittleRefNumPerVs);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(receiverCard, ChipCommon.Interfaces.RGBType.RGB, 0x21, 7, 0, (uint)sm.LittlePeriodCount);

            //扫描方式 写到芯片
            byte scanid = (byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(receiverCard, ChipCommon.Interfaces.RGBType.RGB, 0x0, 5, 0, (byte)(scanid - 1));
        }
        #endregion

    }
}
