/*
 * Sets receiver-card parameters for this chip family, choosing values by the first module's driver
 * type. Each public entry point builds a fresh calculator and recomputes capability with a fixed
 * value: 20 on initial fill and before returning to scan setting, 60 after scan setting or
 * distribution. Each then writes the first module's scan type to registers through ChipHelper.
 * Every method reads ModuleInfos[0], so a card with no module entries cannot be handled.
 */
using Nova.DMLayer.Object.ScanBoard;
using System.Linq;
using Chip_CFD8385_ND_Pro.SupportFrequency2_1;
using Nova.DMLayer.Common;

namespace Chip_CFD8385_ND_Pro.SmartSettings
{
    public static class Chip_CFD8385_ND_AutoSetProperty
    {
        public static bool FilledModuleInfoToScanBoardProperty(ReceiverCard receiverCard)
        {
            // This branch tests ScreenDriverType, while updateScanCount tests DriverTypePro.
            if (receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType == ModuleScreenDriverType.CFML1207NDPRO)
            {
                receiverCard.VarData.LogicalDataGroupCount = 32;
                // Evaluates to 960 shift units, against 320 (10*16*2) in the other branch.
                receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 20*16*3;
            }
            else
            {
                receiverCard.VarData.LogicalDataGroupCount = 16;
                receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 10*16*2;
            }

            // Forces the scan types first, so the capability update and register write below use
            // the overwritten scan type.
            updateScanCount(receiverCard);
            Chip_CFD8385_ND_Caculator caculator = new Chip_CFD8385_ND_Caculator();
            caculator.UpdateCapability<ModuleChipType>(receiverCard,20f);
            receiverCard.ConstData.CapabilityParam.AddrExtend = 5;
            byte scanTypeValue = (byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            ChipHelper.UpdateScanTypeToReg(receiverCard, scanTypeValue);

            return true;
        }


        public static bool UpdateScanBoardParamAfterScanSetting(ReceiverCard receiverCard)
        {
            Chip_CFD8385_ND_Caculator caculator = new Chip_CFD8385_ND_Caculator();
            //工作模式修改时
            caculator.UpdateCapability<ModuleChipType>(receiverCard, 60f, false);
            byte scanTypeValue = (byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            ChipHelper.UpdateScanTypeToReg(receiverCard, scanTypeValue);
            return true;
        }

        public static bool UpdateScanBoardParamAfterDistributionFinish(ReceiverCard receiverCard)
        {
            Chip_CFD8385_ND_Caculator caculator = new Chip_CFD8385_ND_Caculator();
            caculator.UpdateCapability<ModuleChipType>(receiverCard, 60f, false);
            ChipHelper.UpdateScanTypeToReg(receiverCard, (byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType);
            return true;
        }

        public static void UpdateScanParamBeforeReturnScanSetting(ReceiverCard receiverCard)
        {
            updateScanCount(receiverCard);
            Chip_CFD8385_ND_Caculator caculator = new Chip_CFD8385_ND_Caculator();
            // Uses the same value of 20 as the initial fill, after forcing the scan types again.
            caculator.UpdateCapability<ModuleChipType>(receiverCard, 20f, false);
            byte scanTypeValue = (byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            ChipHelper.UpdateScanTypeToReg(receiverCard, scanTypeValue);
        }

        private static void updateScanCount(ReceiverCard scan)
        {
            if (scan == null) return;

            // CFML1207NDPRO modules are set to 1/32 scan and all others to 1/64, whatever was
            // configured before.
            if (scan.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverTypePro == (byte)ModuleChipType.CFML1207NDPRO)
                scan.ConstData.CabinetConstructionInfo.ModuleInfos.ToList().ForEach(x => x.ScanType = ModuleScanType.ScanType1_32);
            else
                scan.ConstData.CabinetConstructionInfo.ModuleInfos.ToList().ForEach(x => x.ScanType = ModuleScanType.ScanType1_64);
            // Keeps the cabinet-level scan type equal to the first module's, stored as an int.
            scan.ConstData.CabinetConstructionInfo.ModuleScanType = (int)(scan.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType);
            byte scanTypeValue = (byte)scan.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            ChipHelper.UpdateScanTypeToReg(scan, scanTypeValue);

        }

        public static int GetMaxScanCount(ReceiverCard scan)
        {
            // A null card gets 64, the same limit as a nonzero driver type.
            if (scan == null) return 64;

            // Only a DriverTypePro of 0 allows 128.
            if (scan.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverTypePro == 0)
            {
                return 128;
            }
            else
            {
                return 64;
            }
        }
    }
}
