/*
 * Fills and refreshes receiver-card settings for one chip type from the module and scan-type
 * choices. FilledModuleInfoToScanBoardProperty picks data-group and shift-unit counts from the
 * driver type and recalculates capability. It then clears bits 15..14 of group 0's Red register
 * and derives gamma and refresh counts from that register. Finally it stores the scan count (minus
 * one) in the low six bits and copies it back into the module info. The three Update methods
 * recalculate capability and write the current scan type to the chip register at address 5.
 */
using System;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Common;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Resources;
using Nova.SampleFrameWork.Common;
using Common.Params;
using Common.SmartSetting.CommonData;
using Common.Public;
using Chip_CFD977B_ND_Pro.SupportFrequency2_1;
using Nova.DMLayer.Object;

namespace Chip_CFD977B_ND_Pro.SmartSettings
{
    public static class Chip_CDF977B_ND_AutoSetProperty
    {
        /// <summary>
        /// 由模组信息，自动填充电子屏属性
        /// </summary>
        public static bool FilledModuleInfoToScanBoardProperty(ReceiverCard receiverCard)
        {
            if (receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType == ModuleScreenDriverType.ROW_SERIES)
            {
                receiverCard.VarData.LogicalDataGroupCount = 32;
                receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 960;
            }
            else
            {
                receiverCard.VarData.LogicalDataGroupCount = 16;
                receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 320;
            }

            // Capability is recalculated before the register bits below are edited, so later reads
            // see the edited values.
            var _capabilityList = new Chip_CDF977B_ND_Caculator();
            _capabilityList.UpdateCapability<ModuleChipType>(receiverCard, 20f, false);
            // Clearing bits 15..14 makes GetGamma return 2^16-1 = 65535 and makes GetRefNumPerVs
            // use the ×128 branch.
            receiverCard.ConstData.ChipRegisterGroups[0].Red=UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red,15,14,0);
            receiverCard.ConstData.CapabilityParam.MaxGamma = GetGamma(receiverCard);
            receiverCard.ConstData.CapabilityParam.AddrExtend = 5;

            receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)GetRefNumPerVs(receiverCard);

            // The scan type is taken from the shared smart-setting step data, not from the card
            // itself.
            byte scan = (byte)SmartSettingConstValue.Instance.NextStepParamInstance.ScanType;
            MaxScanCount = scan;
            // Bits 5..0 hold scan-1, so scans 1..64 fit in six bits; for example, scan 32 is
            // stored as 31.
            receiverCard.ConstData.ChipRegisterGroups[0].Red = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 5, 0, (uint)scan - 1);
            // Reading the six bits back and adding one returns the stored scan; for example, 31
            // becomes 32.
            receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType=(ModuleScanType)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 5, 0) + 1);
            receiverCard.ConstData.CabinetConstructionInfo.ModuleScanType = (int)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;// CFD974系列的芯片只有一种ModuleInfo，所以直接设置。
            receiverCard.ConstData.ChipRegisterGroups[4].VRed = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].VRed, 15, 0, (uint)GetScanTo02AddrRegiser(scan));

            return true;
        }

        /// <summary>
        /// This static field is shared by all callers and holds the last computed result.
        /// </summary>
        static int _refNumPerVs = 0;
        /// <summary>
        /// Returns 2^(Red bits 7..6) times a factor chosen by bits 15..14 (0→128, 1→64, 2→32,
        /// 3→16). For example, bits 7..6 = 1 and bits 15..14 = 0 give 2×128 = 256. A null card
        /// returns 0.
        /// </summary>
        public static int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            if (receiverCard == null)
            {
                return 0;
            }
            int cr = (int)Math.Pow(2, (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 7, 6));  // 取得寄存器中存储的C/R值。
            switch (UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 15, 14))   // 判断芯片的级数。
            {
                case 0:
                    _refNumPerVs = cr * 128;
                    break;
                case 1:
                    _refNumPerVs = cr * 64;
                    break;
                case 2:
                    _refNumPerVs = cr * 32;
                    break;
                case 3:
                    _refNumPerVs = cr * 16;
                    break;
            }
            return _refNumPerVs;
        }

        /// <summary>
        /// FilledModuleInfoToScanBoardProperty overwrites this with the chosen scan count.
        /// </summary>
        public static int MaxScanCount{get;set;} = 64;// 理论上最大扫描数为64

        /// <summary>
        /// Maps scan ranges 1–16, 17–32, 33–48 and 49–64 to fixed register words. A scan of 0 or
        /// above 64 falls through to 0x0000.
        /// </summary>
        public static ushort GetScanTo02AddrRegiser(byte scan)
        {
            if(scan>=1 && scan <= 16)
            {
                return 0x0000;
            }
            else if(scan >16 && scan <= 32)
            {
                return 0x4400;
            }
            else if(scan >32 && scan <= 48)
            {
                return 0x2400;
            }
            if(scan >48 && scan <= 64)
            {
                return 0xE400;
            }
            return 0x0000;
        }

        /// <summary>
        /// Computes 2^(16 - bits 15..14) - 1. For example, 0 gives 65535 and 3 gives 8191.
        /// </summary>
        public static uint GetGamma(ReceiverCard receiverCard)
        {
            int g = 16 - (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 15, 14);
            return (uint)Math.Pow(2, (int)g) - 1;
        }


        public static bool UpdateScanBoardParamAfterScanSetting(ReceiverCard receiverCard)
        {
            var _capabilityList = new Chip_CDF977B_ND_Caculator();
            _capabilityList.UpdateCapability<bool>(receiverCard, 60f, false);
            // If ScanType is 0, the (byte) cast of scan-1 wraps to 255 before the write.
            byte scan=(byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            byte addr = 0x05;
            ushort groupIndex = 0;//因为芯片第1组的寄存器在芯片中放在了最前面的寄存器列表
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.Red, groupIndex, addr, 0, (uint)(byte)(scan-1));
            return true;
        }

        public static bool UpdateScanBoardParamAfterDistributionFinish(ReceiverCard receiverCard)
        {
            var _capabilityList = new Chip_CDF977B_ND_Caculator();
            // Uses the same parameter (60) as the scan-setting update, so both paths write the
            // same register value.
            _capabilityList.UpdateCapability<bool>(receiverCard, 60f, false);

            byte scan = (byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            byte addr = 0x05;
            ushort groupIndex = 0;//因为芯片第1组的寄存器在芯片中放在了最前面的寄存器列表
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.Red, groupIndex, addr, 0, (uint)(byte)(scan-1));
            return true;
        }

        public static void UpdateScanParamBeforeReturnScanSetting(ReceiverCard receiverCard)
        {
            var _capabilityList = new Chip_CDF977B_ND_Caculator();
            // Unlike the two methods above, this one passes 20, the same value
            // FilledModuleInfoToScanBoardProperty uses.
            _capabilityList.UpdateCapability<bool>(receiverCard, 20,false);

            byte scan = (byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            byte addr = 0x05;
            ushort groupIndex = 0;//因为芯片第1组的寄存器在芯片中放在了最前面的寄存器列表
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.Red, groupIndex, addr, 0, (uint)(byte)(scan - 1));

            // Repeats the bit 15..14 reset so MaxGamma goes back to 65535 before the scan-setting
            // step is shown again.
            receiverCard.ConstData.ChipRegisterGroups[0].Red = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red,15,14,0);
            receiverCard.ConstData.CapabilityParam.MaxGamma = GetGamma(receiverCard);
        }
    }
}
