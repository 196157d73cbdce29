/*
 * Configures an ICND1065S-style receiver card from its first module's data. Each method creates a
 * fresh Chip_ICND1065S_ND_Caculator and runs UpdateCapability on the card, passing 20f or 60f. It
 * then writes the calculator's LittleRefNumPerVs to register 0x06 and the module scan type minus
 * one to register 0x05. Only the first method also sizes the data groups and shift units before
 * doing this.
 */
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.Video;
using Nova.SampleFrameWork.Utilities;
using Nova.SampleFrameWork.MsgBox;
using System.Windows.Resources;
using LangStrResource;
using System.Windows;
using System.Windows.Controls;
using Nova.DMLayer.Common.ScreenSet;
using Chip_ICND1065S_ND_Pro.SupportFrequency2_1;

namespace Chip_ICND1065S_ND_Pro.SmartSettings
{
    public static class Chip_ICND1065S_ND_AutoSetProperty
    {

        public static bool FilledModuleInfoToScanBoardProperty(ReceiverCard receiverCard)
        {
            // Only ModuleInfos[0] is read, so the list must hold at least one module; BACKLIGHT_YC
            // gets 32 groups and 960 shift units, any other driver 16 and 320.
            if (receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType == ModuleScreenDriverType.BACKLIGHT_YC)
            {
                receiverCard.VarData.LogicalDataGroupCount = 32;
                receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 960;
            }
            else
            {
                receiverCard.VarData.LogicalDataGroupCount = 16;
                receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 320;
            }

            // These counts are set before the capability update and register writes, so both run
            // against the new sizes.
            Chip_ICND1065S_ND_Caculator chipCaculator = new Chip_ICND1065S_ND_Caculator();
            chipCaculator.UpdateCapability<ModuleChipType>(receiverCard, 20f, false);
            // Set after UpdateCapability, so this value stands even if the update assigns
            // AddrExtend.
            receiverCard.ConstData.CapabilityParam.AddrExtend = 0x05;

            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.Device, 1, 0x06, 0, (uint)chipCaculator.LittleRefNumPerVs);
            byte screenScanType = (byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            // For example, a scan type of 16 is written as 15.
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.Device, 0, 0x05, 0, (byte)(screenScanType - 1));

            // Returns true on every path; failures surface only as exceptions.
            return true;
        }

        public static bool UpdateScanBoardParamAfterScanSetting(ReceiverCard receiverCard)
        {
            Chip_ICND1065S_ND_Caculator chipCaculator = new Chip_ICND1065S_ND_Caculator();
            // Same steps as the tail of FilledModuleInfoToScanBoardProperty but with 60f, and
            // group counts are left as they are.
            chipCaculator.UpdateCapability<bool>(receiverCard, 60f, false);
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.Device, 1, 0x06, 0, (uint)chipCaculator.LittleRefNumPerVs);
            byte screenScanType = (byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.Device, 0, 0x05, 0, (byte)(screenScanType - 1));

            return true;
        }
        public static void UpdateScanParamBeforeReturnScanSetting(ReceiverCard receiverCard)
        {
            Chip_ICND1065S_ND_Caculator chipCaculator = new Chip_ICND1065S_ND_Caculator();
            // Uses 20f, matching the value FilledModuleInfoToScanBoardProperty passes.
            chipCaculator.UpdateCapability<bool>(receiverCard, 20f, false);
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.Device, 1, 0x06, 0, (uint)chipCaculator.LittleRefNumPerVs);
            byte screenScanType = (byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.Device, 0, 0x05, 0, (byte)(screenScanType - 1));
        }
     }

}
