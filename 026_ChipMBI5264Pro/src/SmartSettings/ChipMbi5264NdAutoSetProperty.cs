/*
 * Drives the smart-setting steps for the chip: each entry point runs
 * Chip_MBI5264_ND_Caculator.UpdateCapability on the shared or given receiver card and then writes
 * capability-derived fields into chip register groups. SynCapabilityParamToRegister does most of
 * that writing, placing sub-field count, scan type and gray depth into bit fields of groups 0, 1
 * and 6. The scan-setting step pins gray depth, gray mode, sub-fields and GCLK count before
 * recalculating, and every public bool method here returns true once it finishes.
 */
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Common.SmartSetting.CommonData;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Chip_MBI5264_Pro.CommonClass;
using Chip_MBI5264_Pro.SupportFrequency2_1;
using System;

namespace Chip_MBI5264_Pro.SmartSettings
{
    /// <summary>
    /// Mbi5264 智能设置自动计算功能
    /// </summary>
    internal static class ChipMbi5264NdAutoSetProperty
    {
        /// <summary>
        /// 设置芯片Mbi5264的最大级联数
        /// </summary>
        public static readonly int MaxScancount = 64;

        /// <summary>
        /// 设置Mbi5264根据箱体结构自动计算推荐集合属性
        /// </summary>
        /// <returns>是否计算智能设置属性成功</returns>
        public static bool FilledModuleInfoToScanBoardProperty()
        {
            // Reloads the fixed register defaults first (when the driver type is set), so the sync
            // and calculation below start from those values rather than earlier edits.
            var receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
            CommonFunc.GetDefaultRegister(receiverCard.ConstData);

            #region 计算公共属性

            //计算公共属性
            SynCapabilityParamToRegister(receiverCard);
            #endregion

            #region 扫描频率计算
            var scanFrequencyTmp = new Chip_MBI5264_ND_Caculator();
            // Passes 20f, the same value used before returning to scan setting, while the
            // scan-setting and distribution steps pass 60f.
            scanFrequencyTmp.UpdateCapability<ModuleChipType>(new object[] { receiverCard, 20f, false });
            #endregion
            return true;
        }

        /// <summary>
        /// 扫描频率重新计算
        /// </summary>
        /// <param name="param">选中视频源的智能设置接口</param>
        /// <returns>是否扫描频率重新计算成功</returns>
        public static bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            var frequencyTemp = new Chip_MBI5264_ND_Caculator();

            var receiverCard = CommonConstValue.Instance.ReceiverCardInstance;

            // With GrayDepth 15 the sync below writes 16 − 15 = 1, giving 1 in the 7,7 field of
            // group 0 and 0 in the 14,14 field of group 1; SubFields 1 writes 0 to the 10,10 field
            // of group 1.
            receiverCard.ConstData.CapabilityParam.GrayDepth = 0x0F;
            receiverCard.ConstData.CapabilityParam.GrayModeType = Nova.DMLayer.Object.CapabilityParam.GrayModeType.Non_Linear;
            receiverCard.ConstData.CapabilityParam.SubFields = 1;
            receiverCard.ConstData.CapabilityParam.GclkCountPerScan = 138;

            // Registers are synchronized before the calculation, so it reads the values set above,
            // and again afterwards, so they reflect the recalculated capability values.
            SynCapabilityParamToRegister(receiverCard);
            frequencyTemp.UpdateCapability<bool>(new object[] { receiverCard, 60f, false });

            #region 计算公共属性
            SynCapabilityParamToRegister(receiverCard);
            #endregion
            return true;
        }

        /// <summary>
        /// 智能设置计算完回到扫描设置
        /// </summary>
        /// <param name="receiverCard">接收卡对象</param>
        public static bool UpdateScanBoardParamAfterDistributionFinish(ReceiverCard receiverCard)
        {
            var frequencyTemp = new Chip_MBI5264_ND_Caculator();
            frequencyTemp.UpdateCapability<bool>(new object[] { receiverCard, 60f, false });

            // Rewrites only the scan-type fields, as SynCapabilityParamToRegister does, leaving
            // sub-field and gray-depth fields alone. ScanType 32 gives 31, so 0x1F goes into the
            // 12,8 field of group 0 and 0 into the 2,2 field of group 6; ScanType 64 gives 63,
            // which sets that group 6 field to 1.
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.Mbi5041, 0, 12, 8, ((byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType - 1u) & 0x1F);
            ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.Mbi5041, 6, 2, 2, ((uint)((byte)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType - 1) >> 5) & 1);
            return true;
        }

        /// <summary>
        /// 返回扫描设置之前更新自动计算属性
        /// </summary>
        /// <param name="card">接受卡对象</param>
        public static void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            var frequencyTemp = new Chip_MBI5264_ND_Caculator();
            // Recalculates with 20f, then syncs the registers from the updated capability values.
            frequencyTemp.UpdateCapability<bool>(new object[] { card, 20f, false });

            #region 计算公共属性
            SynCapabilityParamToRegister(card);
            #endregion
        }

        /// <summary>
        /// 计算完能力值后，更新公共属性，该类计算才生效
        /// </summary>
        /// <param name="scan">扫描板/接收卡对象</param>
        private static void SynCapabilityParamToRegister(ReceiverCard scan)
        {
            // Group 6 is the highest index written, so fewer than 7 groups skips the whole sync.
            if (null == scan || null == scan.ConstData.ChipRegisterGroups || scan.ConstData.ChipRegisterGroups.Length < 7)
                return;

            //502寄存器
            var subveTmp = (byte)scan.ConstData.CapabilityParam.SubFields;
            // The sub-field count is stored minus one, so SubFields 2 writes 1.
            WriteRegisterHelper.WriteReceiverRegister(scan, RGBType.Mbi5041, 1, 10, 10, subveTmp - 1u);

            #region 稳定性参数控制
            //502寄存器
            var scantype = (byte)scan.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            // Scan type minus one is split: its low five bits go to the 12,8 field of group 0 and
            // bit 5 to the 2,2 field of group 6. ScanType 0 wraps to all ones through the unsigned
            // subtraction, so both fields receive ones.
            WriteRegisterHelper.WriteReceiverRegister(scan, RGBType.Mbi5041, 0, 12, 8, (scantype - 1u) & 0x1F);
            WriteRegisterHelper.WriteReceiverRegister(scan, RGBType.Mbi5041, 6, 2, 2, ((uint)(scantype - 1) >> 5) & 1);

            //03 patten参数

            uint grayDepth = scan.ConstData.CapabilityParam.GrayDepth;
            // Gray depth is clamped to 13 to 16, so 16 − depth stays within 0 to 3 and fits the
            // two single-bit fields written below.
            if (grayDepth < 13)
            {
                grayDepth = 13;
            }
            if (grayDepth > 16)
            {
                grayDepth = 16;
            }
            // Bit 0 of 16 − depth goes to the 7,7 field of group 0 and bit 1 to the 14,14 field of
            // group 1; depth 14 gives 2, which writes 0 and 1.
            WriteRegisterHelper.WriteReceiverRegister(scan, RGBType.Mbi5041, 0, 7, 7, (16 - grayDepth) & 0x01);
            WriteRegisterHelper.WriteReceiverRegister(scan, RGBType.Mbi5041, 1, 14, 14, ((16 - grayDepth) & 0x02) >> 1);
            #endregion
        }
    }
}
