/*
 * Writes MBS7264 settings into the shared receiver card after a scan setting. It sets fixed
 * capability values, runs a calculator update at 60, then copies the first module's scan type
 * minus one into three register words. It always returns true.
 */
namespace Chip_MBS7264_ND_Pro
{
    using ChipCommon.Interfaces;
    using Common.SmartSetting.CommonData;
    using Nova.DMLayer.Object;
    using Nova.DMLayer.Object.ScanBoard;
    using Nova.SampleFrameWork.Log;
    using Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation;

    /// <summary> 产生MBS7264芯片的程序 </summary>
    public static class Chip_MBS7264_ND_AutoSetProperty
    {
        /// <summary> 在扫描设置后,更新扫描参数 </summary>
        /// <param name="updateCapability"> 更新接口 </param>
        /// <param name="param"> 自动赋值存储参数 </param>
        /// <returns> true:成功,false:失败 </returns>
        public static bool UpdateScanBoardParamAfterScanSetting(IUpdateCapability updateCapability, AutoSetStepParam param)
        {
            ReceiverCard card = CommonConstValue.Instance.ReceiverCardInstance;

            // Set before the calculator runs, so the calculator gets the card with these values in
            // place.
            card.ConstData.CapabilityParam.GrayDepth = 15u;
            card.ConstData.CapabilityParam.SubFields = 4;
            card.ConstData.CapabilityParam.ShiftUnitCount = 320u;
            card.ConstData.CapabilityParam.DclkUnitCycle = 20u;


            //New Capability Caculator Function 2020-04-20
            Capability.SupportFrequencyV2_1.Chip_MBS7264_ND_Caculator calculator = new Capability.SupportFrequencyV2_1.Chip_MBS7264_ND_Caculator();
            calculator.UpdateParameters(card, 60);

            // Only the first module's scan type is read, and the cast keeps its low byte.
            byte scanType = (byte)card.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;



            // Stores scanType minus one in the field picked by 12 and 7: a scan type of 16 is
            // written as 15, and the same value goes to red, green and blue.
            card.ConstData.ChipRegisterGroups[0].Red = UIntOperationUtils.SetBitsValue(card.ConstData.ChipRegisterGroups[0].Red, 12, 7, (ushort)(scanType - 1));
            card.ConstData.ChipRegisterGroups[0].Green = UIntOperationUtils.SetBitsValue(card.ConstData.ChipRegisterGroups[0].Green, 12, 7, (ushort)(scanType - 1));
            card.ConstData.ChipRegisterGroups[0].Blue = UIntOperationUtils.SetBitsValue(card.ConstData.ChipRegisterGroups[0].Blue, 12, 7, (ushort)(scanType - 1));

            return true;
        }
    }
}
