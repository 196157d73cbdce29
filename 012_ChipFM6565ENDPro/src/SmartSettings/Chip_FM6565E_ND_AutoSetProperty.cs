/*
 * Prepares a ReceiverCard for the FM6565E_ND_Pro module at several smart-setting hooks. Each
 * public hook builds a calculator and runs UpdateCapability with a float argument: 20.0f for the
 * initial fill and the return to scan setting, 60.0f after scan setting or distribution. Each hook
 * then writes the calculator's LittleRefNumPerVs and the first module's scan type minus one into
 * blue-channel receiver registers. The fill and before-return hooks first call UpdateScanCount,
 * which updates module scan types, cabinet info and register group 0. Every hook reads
 * ModuleInfos[0], so the card needs at least one module.
 */
using ChipCommon;
using ChipCommon.AccessSupportBoard.Common;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Newtonsoft.Json;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.CabinetConstruction;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.SILayer.HardwareWrapper;
using ProtocalLibComomon.Package.Comomon;
using System.Linq;
using ThirdGenProtocolLib.Encode.ParamJson;
using ThirdGenProtocolLib.Encode.SupportBoardParamJson;
using ThirdGenProtocolLib.PackageDefinition;

namespace Chip_FM6565E_ND_Pro.SmartSettings
{
    /// <summary>
    /// 自动设置属性
    /// </summary>
    public static class Chip_FM6565E_ND_AutoSetProperty
    {
        /// <summary>
        /// 为扫描板属性填充扫描板信息
        /// </summary>
        /// <param name="receiverCard">扫描板信息</param>
        public static bool FilledModuleInfoToScanBoardProperty(ReceiverCard receiverCard)
        {
            // The first module's driver type picks the layout, and the thirty-two shift clock
            // variant doubles the logical group count from 16 to 32.
            if (receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType
                == ModuleScreenDriverType.FM6565E_ND_Pro_ThirtyTwoShiftClkSixteenScan)
            {
                receiverCard.VarData.LogicalDataGroupCount = 32;
                // 32 * 30 gives 960 shift units, against 32 * 10 = 320 in the other branch.
                receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 32 * 30;
            }
            else
            {
                receiverCard.VarData.LogicalDataGroupCount = 16;
                receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 32 * 10;
            }
            // Group count and shift units are already set when the scan count is updated and
            // UpdateCapability is called.
            UpdateScanCount(receiverCard);

            SupportFrequency2_1.Chip_FM6565E_ND_Caculator caculator = new SupportFrequency2_1.Chip_FM6565E_ND_Caculator();
            caculator.UpdateCapability<ModuleChipType>(receiverCard, 20.0f);
            receiverCard.ConstData.CapabilityParam.AddrExtend = 5;
            // The cast to uint truncates the calculator's value before it is written.
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.BLUE, 1, 6, 0x0, (uint)caculator.LittleRefNumPerVs);

            byte scanNum = (byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            // Writes scan count minus one, so an enum value of 16 goes out as 15; a value of 0
            // wraps to 255 in the byte cast.
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.BLUE, 0, 5, 0, (byte)(scanNum - 1));
            return true;
        }

        /// <summary>
        /// 在扫描设置之后更新扫描参数信息
        /// </summary>
        /// <param name="receiverCard"></param>
        public static bool UpdateScanBoardParamAfterScanSetting(ReceiverCard receiverCard)
        {
            SupportFrequency2_1.Chip_FM6565E_ND_Caculator caculator = new SupportFrequency2_1.Chip_FM6565E_ND_Caculator();
            // Follows the same write sequence as the fill hook, but uses 60.0f and does not touch
            // scan counts, group count or shift units.
            caculator.UpdateCapability<ModuleChipType>(receiverCard, 60.0f);
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.BLUE, 1, 6, 0x0, (uint)caculator.LittleRefNumPerVs);

            byte scanNum = (byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.BLUE, 0, 5, 0, (byte)(scanNum - 1));
            return true;
        }

        /// <summary>
        /// 在扫描板设置完成属性后
        /// </summary>
        /// <param name="receiverCard"></param>
        public static bool UpdateScanBoardParamAfterDistributionFinish(ReceiverCard receiverCard)
        {
            SupportFrequency2_1.Chip_FM6565E_ND_Caculator caculator = new SupportFrequency2_1.Chip_FM6565E_ND_Caculator();
            // The body matches UpdateScanBoardParamAfterScanSetting, and both methods always
            // return true.
            caculator.UpdateCapability<ModuleChipType>(receiverCard, 60.0f);
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.BLUE, 1, 6, 0x0, (uint)caculator.LittleRefNumPerVs);

            byte scanNum;
            scanNum = (byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.BLUE, 0, 5, 0, (byte)(scanNum - 1));
            return true;
        }
        /// <summary>
        /// 返回扫描设置之前更新扫描板参数
        /// </summary>
        /// <param name="receiverCard"></param>
        public static void UpdateScanParamBeforeReturnScanSetting(ReceiverCard receiverCard)
        {
            // Updates scan data before capability is recalculated at 20.0f, as the fill hook does,
            // but leaves group count and shift units unchanged.
            UpdateScanCount(receiverCard);

            SupportFrequency2_1.Chip_FM6565E_ND_Caculator caculator = new SupportFrequency2_1.Chip_FM6565E_ND_Caculator();
            caculator.UpdateCapability<ModuleChipType>(receiverCard, 20.0f);
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.BLUE, 1, 6, 0x0, (uint)caculator.LittleRefNumPerVs);

            byte scanNum = (byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.BLUE, 0, 5, 0, (byte)(scanNum - 1));
        }

        /// <summary>
        /// 更新扫描数量信息
        /// </summary>
        /// <param name="scan">扫描板信息用于更新信息</param>
        private static void UpdateScanCount(ReceiverCard scan)
        {
            // A null card makes this method return without changes.
            if (scan is null)
            {
                return;
            }

            // ForEach assigns Undefined to ScanType on each element of the list built by ToList.
            scan.ConstData.CabinetConstructionInfo.ModuleInfos.ToList().ForEach(x => x.ScanType = ModuleScanType.Undefined);
            // The cabinet-level scan type copies the first module's current value as an int.
            scan.ConstData.CabinetConstructionInfo.ModuleScanType = (int)scan.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            byte scanNum = (byte)scan.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            // SetBitsValue(5, 0, ...) places the same scan-minus-one value into the red, green and
            // blue registers of group 0; the ushort cast wraps 0 to 65535.
            scan.ConstData.ChipRegisterGroups[0].Red = scan.ConstData.ChipRegisterGroups[0].Red.SetBitsValue(5, 0, (ushort)(scanNum - 1));
            scan.ConstData.ChipRegisterGroups[0].Green = scan.ConstData.ChipRegisterGroups[0].Green.SetBitsValue(5, 0, (ushort)(scanNum - 1));
            scan.ConstData.ChipRegisterGroups[0].Blue = scan.ConstData.ChipRegisterGroups[0].Blue.SetBitsValue(5, 0, (ushort)(scanNum - 1));
        }

        /// <summary>
        /// 获取最大扫描数
        /// </summary>
        /// <param name="scan"></param>
        public static int GetMaxScanCount(ReceiverCard scan)
        {
            if (scan is null)
            {
                return 64;
            }
            // DriverTypePro is read, but every path, including a null card and a zero value,
            // returns 64.
            byte value = scan.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverTypePro;
            if (value == 0)
            {
                return 64;
            }
            return 64;
        }
    }
}
