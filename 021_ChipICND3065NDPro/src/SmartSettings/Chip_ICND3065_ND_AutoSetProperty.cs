/*
 * Configures a receiver card for the ICND3065 driver chip by setting capability values, running
 * the chip calculator over the card and writing two registers derived from its results. Each
 * public method creates a fresh calculator, calls UpdateCapability with a float argument (20f or
 * 60f), then writes LittleRefNumPerVs and the scan type minus one to bank 1 and bank 0 at address
 * 0x06. Only the first module info is read, so at least one must exist. Every bool method returns
 * true unconditionally.
 */
using ChipCommon.AbstractRegisterUnit;
using ChipCommon.Enum;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ScanBoard;

namespace Chip_ICND3065_ND_Pro.SmartSettings
{
    /// <summary>
    /// 1.0 通过模组信息填充模组参数，此处填充驱动IC类型，FW 03版本需要默认写入一个指定的寄存器值以满足规范要求
    /// </summary>
    public static class Chip_ICND3065_ND_AutoSetProperty
    {
        /// <summary>
        /// Runs when module info is first filled in; it also sets the group and shift counts and
        /// AddrExtend, which the other methods leave as they are.
        /// </summary>
        public static bool FilledModuleInfoToScanBoardProperty(ReceiverCard receiverCard)
        {
            // Either ICND_3065 variant gets the smaller pair (16 groups, 320 shift units); any
            // other driver type gets 32 and 960.
            if (receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType == ModuleScreenDriverType.ICND_3065 ||
                receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType == ModuleScreenDriverType.ICND_3065_VHUB_1_2)
            {
                receiverCard.VarData.LogicalDataGroupCount = 16;
                receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 320;
            }
            else
            {
                receiverCard.VarData.LogicalDataGroupCount = 32;
                receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 960;
            }
            // These counts are set before this call, so the calculator works from the chosen pair.
            SupportFrequency2_1.Chip_ICND3065_ND_Caculator chipIcND3065NdCaculator = new SupportFrequency2_1.Chip_ICND3065_ND_Caculator();
            chipIcND3065NdCaculator.UpdateCapability<float>(receiverCard, 20f, false);

            // 1.0.1 FW版本0.3需要额外填充参数
            receiverCard.ConstData.CapabilityParam.AddrExtend = 0x05;   //20240911-老化台验证11520时，82行显示问题，地址偏移需要修改为5，解决82行显示问题
            // LittleRefNumPerVs is read from the same calculator instance after UpdateCapability,
            // so the two calls must stay in this order.
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.B, 1, 0x06, 0x00, (uint)chipIcND3065NdCaculator.LittleRefNumPerVs);
            byte scanType = (byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            // The byte is widened to int before subtracting, so scan type 8 writes 7.
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.B, 0, 0x06, 0x00, (uint)(scanType - 1));

            return true;
        }
        /// <summary>
        /// 扫描板向导设置完成需要重设逻辑地址扫描类型到Capability中
        /// </summary>
        public static bool UpdateScanBoardParamAfterScanSetting(ReceiverCard receiverCard)
        {
            SupportFrequency2_1.Chip_ICND3065_ND_Caculator chipIcND3065NdCaculator = new SupportFrequency2_1.Chip_ICND3065_ND_Caculator();
            chipIcND3065NdCaculator.UpdateCapability<float>(receiverCard, 60f, false);
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.B, 1, 0x06, 0x00, (uint)chipIcND3065NdCaculator.LittleRefNumPerVs);
            byte scanType = (byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.B, 0, 0x06, 0x00, (uint)(scanType - 1));

            return true;
        }
        /// <summary>
        /// 落榜完成后，需要重设逻辑地址扫描类型到Capability中
        /// </summary>
        public static bool UpdateScanBoardParamAfterDistributionFinish(ReceiverCard receiverCard)
        {
            SupportFrequency2_1.Chip_ICND3065_ND_Caculator chipIcND3065NdCaculator = new SupportFrequency2_1.Chip_ICND3065_ND_Caculator();
            chipIcND3065NdCaculator.UpdateCapability<float>(receiverCard, 60f, false);
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.B, 1, 0x06, 0x00, (uint)chipIcND3065NdCaculator.LittleRefNumPerVs);
            // Unlike the other methods, the difference is truncated to a byte before widening, so
            // the written value stays within 0 to 255.
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.B, 0, 0x06, 0x00, (uint)(byte)((int)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType - 1));

            return true;
        }
        /// <summary>
        /// 扫描板向导设置保存参数前更新90是否显示
        /// </summary>
        public static void UpdateScanParamBeforeReturnScanSetting(ReceiverCard receiverCard)
        {
            // Uses 20f like the first-fill path, not the 60f of the two post-setting methods.
            SupportFrequency2_1.Chip_ICND3065_ND_Caculator chipIcND3065NdCaculator = new SupportFrequency2_1.Chip_ICND3065_ND_Caculator();
            chipIcND3065NdCaculator.UpdateCapability<float>(receiverCard, 20f, false);
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.B, 1, 0x06, 0x00, (uint)chipIcND3065NdCaculator.LittleRefNumPerVs);
            byte scanType = (byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.B, 0, 0x06, 0x00, (uint)(scanType - 1));
        }
    }
}
