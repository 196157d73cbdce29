/*
 * After a scan setting, this writes fixed capability values into the shared receiver card and runs
 * the MBS7253 calculator on that card with an argument of 60. It then writes the first module's
 * scan count minus one into register group 0 for red, green and blue, and always returns true.
 */
using System;
using Common.SmartSetting.CommonData;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object;
using Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation;

namespace Chip_MBS7253_Pro
{
    public static class ChipMbs7253AutoSetProperty
    {
        /// <summary>
        /// 扫描设置之后更新扫描板参数。
        /// </summary>
        public static bool UpdateScanBoardParamAfterScanSetting(ChipCommon.Interfaces.IUpdateCapability updateCapability, AutoSetStepParam param)
        {
            ReceiverCard currentRC = CommonConstValue.Instance.ReceiverCardInstance;
            // These four values are written before UpdateParameters receives the card, so the
            // calculator is handed the card with them already in place.
            currentRC.ConstData.CapabilityParam.GrayDepth = 15;
            currentRC.ConstData.CapabilityParam.SubFields = 4;
            currentRC.ConstData.CapabilityParam.ShiftUnitCount = 320;
            currentRC.ConstData.CapabilityParam.DclkUnitCycle = 20;
            SupportFrequency2_1.Chip_MBS7253_Caculator chipCaculator_MBS7253 = new SupportFrequency2_1.Chip_MBS7253_Caculator();
            chipCaculator_MBS7253.UpdateParameters(currentRC, 60);
            // Only ModuleInfos[0] is read, and its ScanType is cast to byte.
            byte scanNumber = (byte)(currentRC.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType);
            // The same bits get the same value in all three colour registers. SetBitsValue is
            // called with 12 and 7 on each one, so a 16-scan module writes 15 into each.
            currentRC.ConstData.ChipRegisterGroups[0].Red = UIntOperationUtils.SetBitsValue(currentRC.ConstData.ChipRegisterGroups[0].Red, 12,7,(UInt16)(scanNumber-1));
            currentRC.ConstData.ChipRegisterGroups[0].Green = UIntOperationUtils.SetBitsValue(currentRC.ConstData.ChipRegisterGroups[0].Green, 12,7,(UInt16)(scanNumber-1));
            currentRC.ConstData.ChipRegisterGroups[0].Blue = UIntOperationUtils.SetBitsValue(currentRC.ConstData.ChipRegisterGroups[0].Blue, 12,7,(UInt16)(scanNumber-1));
            return true;
        }
    }
}
