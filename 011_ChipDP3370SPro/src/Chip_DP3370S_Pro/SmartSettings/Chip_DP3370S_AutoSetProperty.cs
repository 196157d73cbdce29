/*
 * These static methods update a receiver card's module, capability and register data for the
 * DP3370S chip at several stages of scan setup. Each builds a Chip_DP3370S_Caculator and calls
 * UpdateCapability with 20 or 60. All but the last also call UpdatePLL. Each then reads
 * RefNumPerVs, splits RefNumPerVs minus one across global registers 13 and 1, and most also write
 * the scan count minus one to register 0. RefNumPerVs is read only after UpdateCapability, so the
 * register values follow the recalculated capability.
 */
using Nova.DMLayer.Object.ScanBoard;
using Chip_DP3370S_Pro.SupportFrequency2_1;
using Nova.DMLayer.Object.ArrayOfDPChipsSetting;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Nova.DMLayer.Common;

namespace Chip_DP3370S_Pro.SmartSettings
{
    public static class Chip_DP3370S_AutoSetProperty
    {
        public static bool FilledModuleInfoToScanBoardProperty(ReceiverCard receiverCard, DPChipsSetting chipSetting)
        {
            // The board's maximum scan count is stored twice, as the module's ScanType enum and as
            // the cabinet's integer ModuleScanType, so that both fields agree.
            int maximumScanningSupportedByBoard = ChipHelper.GetMaxSupportScanCount(receiverCard);
            receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType = (ModuleScanType)maximumScanningSupportedByBoard;
            receiverCard.ConstData.CabinetConstructionInfo.ModuleScanType = maximumScanningSupportedByBoard;

            // An SD32 driver gets 32 logical data groups and 960 shift units (320 × 3). Any other
            // driver type gets 16 groups and 320 shift units.
            if (receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType == ModuleScreenDriverType.SD32)
            {
                receiverCard.VarData.LogicalDataGroupCount = 32;
                receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 320 * 3;
            }
            else
            {
                receiverCard.VarData.LogicalDataGroupCount = 16;
                receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 320;
            }

            // Register defaults are adjusted here, before the calculator runs.
            ChipHelper.ModifyRegisterDefault(receiverCard, receiverCard.ConstData.ChipRegisterGroups);

            Chip_DP3370S_Caculator sctControl = new Chip_DP3370S_Caculator();

            sctControl.UpdateCapability(receiverCard, 20, false, chipSetting);

            sctControl.UpdatePLL(receiverCard);

            receiverCard.ConstData.CapabilityParam.AddrExtend = 5;

            // This reads the value that UpdateCapability and UpdatePLL just recalculated.
            int refCount = (int)receiverCard.ConstData.CapabilityParam.RefNumPerVs;

            // Example: RefNumPerVs 300 gives 299. 299 >> 7 = 2 goes into the bit 7..7 field of
            // register 13, and 299 & 0x7f = 43 goes into bits 6..0 of register 1.
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.GLOBAL, (ushort)(13), (byte)7, (byte)7, (uint)(byte)((refCount - 1) >> 7));

            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.GLOBAL, (ushort)(1), (byte)6, (byte)0, (uint)((refCount - 1) & 0x7f));

            // Example: a maximum scan count of 32 writes 31 into bits 6..0 of register 0.
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.GLOBAL, 0, 6, 0, (uint)(maximumScanningSupportedByBoard - 1));

            // The method always returns true; no failure is reported to the caller.
            return true;
        }

        public static bool UpdateScanBoardParamAfterScanSetting(ReceiverCard receiverCard, DPChipsSetting chipSetting)
        {
             // The scan count comes from the ScanType already stored on the module, not from the
             // board maximum, so register 0 follows the current scan setting.
             int bsn = (int)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            Chip_DP3370S_Caculator sctControl = new Chip_DP3370S_Caculator();
            sctControl.UpdateCapability(receiverCard, 60f, false, chipSetting);

            sctControl.UpdatePLL(receiverCard);

            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.GLOBAL, (ushort)(0), (byte)6, (byte)0, (uint)(bsn-1));

            int refCount = (int)(receiverCard.ConstData.CapabilityParam.RefNumPerVs);

            // Here the high part of RefNumPerVs minus one is masked to six bits rather than cast
            // to a byte before the write.
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.GLOBAL, (ushort)(13), (byte)7, (byte)7, (uint)(((refCount - 1) >> 7) & 0x3f));

            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.GLOBAL, (ushort)(1), (byte)6, (byte)0, (uint)((refCount - 1) & 0x7f));

            return true;
        }

        public static bool UpdateScanBoardParamAfterDistributionFinish(ReceiverCard receiverCard, DPChipsSetting chipSetting)
        {
             // Same steps as after a scan setting, except that register 0 is not rewritten.
             Chip_DP3370S_Caculator sctControl = new Chip_DP3370S_Caculator();
            sctControl.UpdateCapability(receiverCard, 60f, false, chipSetting);

            sctControl.UpdatePLL(receiverCard);

            int refCount = (int)receiverCard.ConstData.CapabilityParam.RefNumPerVs;

            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.GLOBAL, (ushort)(13), (byte)7, (byte)7, (uint)(byte)((refCount - 1) >> 7));

            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.GLOBAL, (ushort)(1), (byte)6, (byte)0, (uint)((refCount - 1) & 0x7f));

            return true;
        }

        public static void UpdateScanParamBeforeReturnScanSetting(ReceiverCard receiverCard, DPChipsSetting chipSetting)
        {
            // The board maximum is put back into both scan-type fields before capability is
            // recalculated with 20.
            int maximumScanningSupportedByBoard = ChipHelper.GetMaxSupportScanCount(receiverCard);
            receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType = (ModuleScanType)maximumScanningSupportedByBoard;
            receiverCard.ConstData.CabinetConstructionInfo.ModuleScanType = maximumScanningSupportedByBoard;

            Chip_DP3370S_Caculator sctControl = new Chip_DP3370S_Caculator();
            // UpdatePLL is not called on this path.
            sctControl.UpdateCapability(receiverCard, 20f, false, chipSetting);

            // Scan count minus one is set into bits 6..0 of the Red, Green and Blue values of
            // register group 0 directly. The global register write below then repeats it.
            receiverCard.ConstData.ChipRegisterGroups[0].Red = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 6, 0, (uint)(ushort)(maximumScanningSupportedByBoard - 1));
            receiverCard.ConstData.ChipRegisterGroups[0].Green = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Green, 6, 0, (uint)(ushort)(maximumScanningSupportedByBoard - 1));
            receiverCard.ConstData.ChipRegisterGroups[0].Blue = Nova.PDLayer.Plugins.ChipCommon.UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Blue, 6, 0, (uint)(ushort)(maximumScanningSupportedByBoard - 1));

            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.GLOBAL, (ushort)(0), (byte)6, (byte)0, (uint)(ushort)(maximumScanningSupportedByBoard - 1));

            int refCount = (int)receiverCard.ConstData.CapabilityParam.RefNumPerVs;

            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.GLOBAL, (ushort)(13), (byte)7, (byte)7, (uint)(byte)((refCount - 1) >> 7));

            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.GLOBAL, (ushort)(1), (byte)6, (byte)0, (uint)((refCount - 1) & 0x7f));

            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.GLOBAL, 0, 6, 0, (uint)(maximumScanningSupportedByBoard - 1));

            // Defaults are adjusted last here, after all register writes, unlike the first method,
            // which adjusts them before calculating.
            ChipHelper.ModifyRegisterDefault(receiverCard, receiverCard.ConstData.ChipRegisterGroups);
        }
    }
}
