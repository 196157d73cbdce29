/*
 * Static helpers that prepare DP3370S register data for one receiver card. SetSync writes a bit
 * range into one colour channel of one entry of a register-group array, or into red, green and
 * blue together, and the bad-point routine uses it to rebuild several entries of the card's
 * bad-point table from other entries of that same table. IReplacecbbData patches fixed byte
 * offsets of a caller's buffer with timing values taken from the card's capability and decode
 * parameters and from its chip register groups. The register-default and scan-limit helpers read
 * the first module's driver type and act differently only for type 1.
 */
using System;
using ChipCommon.Interfaces;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.SampleFrameWork.Common;
using Nova.DMLayer.Common;
using Chip_DP3370S_Pro.SupportFrequency2_1;
using Nova.DMLayer.Object.ChipManager;
using Nova.PDLayer.Plugins.ChipCommon.MVVM;

namespace Chip_DP3370S_Pro
{
    internal static class ChipHelper
    {
        #region ResetReceiver

        /// <summary>
        /// 按颜色设置寄存器位
        /// </summary>
        /// <param name="receiver"></param>
        /// <param name="rGBType"></param>
        /// <param name="index"></param>
        /// <param name="startBit"></param>
        /// <param name="endBit"></param>
        /// <param name="value"></param>
        public static void SetSync(RegValueGroup[] receiver, RGBType rGBType, ushort index, byte startBit, byte endBit, uint value)
        {
            // Only the five listed colour values change anything, and ALL updates red, green and
            // blue but leaves VRed as it was. The index is not range-checked, so an index past the
            // end of the array throws.
            switch (rGBType)
            {
                case RGBType.RED:
                    receiver[index].Red = receiver[index].Red.SetBitsValue(startBit, endBit, value);
                    break;
                case RGBType.GREEN:
                    receiver[index].Green = receiver[index].Green.SetBitsValue(startBit, endBit, value);
                    break;
                case RGBType.BLUE:
                    receiver[index].Blue = receiver[index].Blue.SetBitsValue(startBit, endBit, value);
                    break;
                case RGBType.VRED:
                    receiver[index].VRed = receiver[index].VRed.SetBitsValue(startBit, endBit, value);
                    break;
                case RGBType.ALL:
                    receiver[index].Red = receiver[index].Red.SetBitsValue(startBit, endBit, value);
                    receiver[index].Green = receiver[index].Green.SetBitsValue(startBit, endBit, value);
                    receiver[index].Blue = receiver[index].Blue.SetBitsValue(startBit, endBit, value);
                    break;
            }
        }

        public static void IReplacecbbData(byte[] data, ReceiverCard receiverCard, int K_ROW_EDGE)
        {
            // A null buffer or one shorter than 1016 bytes is left as it is, and the method
            // returns without signalling anything.
            if (data == null || data.Length < 1016)
            {
                return;
            }

            Chip_DP3370S_Caculator chip_DP3370S_Caculator = new Chip_DP3370S_Caculator();

            #region 数据焊接
            /* ******************************************************************************
             * *********************数据焊接**************************************************
             * *****************************************************************************/
            // 寄存器写入点（固件02开始算起） 

            data[56] = 0x2A;
            // Each 16-bit value is stored little-endian: the low byte first, then the value
            // shifted right by 8. Example: a ShiftUnitCount of 300 gives 44 here and 1 in
            // data[63].
            data[62] = (byte)receiverCard.ConstData.CapabilityParam.ShiftUnitCount;//  点数相关寄存器//   Nova计算
            data[63] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);//Nova计算

            data[64] = (byte)(receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle);// //Nova计算
            // Division binds tighter than >>, so this is the high byte of the same quotient whose
            // low byte went into data[64].
            data[65] = (byte)(receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle >> 8);//Nova计算

            data[76] = (byte)receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            data[77] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);

            // Bits 15..14 of the VRed word of chip register group 11 choose the value: 0 gives 8,
            // and any other value gives 4.
            data[84] = receiverCard.ConstData.ChipRegisterGroups[11].VRed.GetBitsValue(15, 14) == 0 ? (byte)8 : (byte)4;//只是这个滤波计数值不确定，滤波宽度为50ns和25ns点数不一样

            //4个GCLK数									NOVA计算
            data[91] = (byte)receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan;
            // The same per-scan GCLK count is written again at offsets 111 and 112.
            data[92] = (byte)(receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);

            //LINE死区大小
            data[93] = (byte)chip_DP3370S_Caculator.GetLineOpUnitNumPerScan(receiverCard);
            // The same line count is also written at offsets 105 and 106, and the calculator is
            // called once for each of those bytes.
            data[94] = (byte)(chip_DP3370S_Caculator.GetLineOpUnitNumPerScan(receiverCard) >> 8);


            //场同步逻辑输出宽度，LINE计数刷新数大小
            data[105] = (byte)chip_DP3370S_Caculator.GetLineOpUnitNumPerScan(receiverCard);
            data[106] = (byte)(chip_DP3370S_Caculator.GetLineOpUnitNumPerScan(receiverCard) >> 8);

            //RGB计数刷新数大小
            data[111] = (byte)receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan;
            data[112] = (byte)(receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);

            //过温度阈值
            data[123] = 0x2A;

            //DCLK单次下降沿Latch步宽
            data[134] = 1;

            //DCLK内LATCH下降沿时间
            data[138] = (byte)(receiverCard.ConstData.CapabilityParam.DclkUnitCycle - receiverCard.ConstData.CapabilityParam.DclkPhase);
            // Together with data[138], this holds DclkUnitCycle minus DclkPhase in little-endian
            // order; for example, 10 and 3 give 7 and 0.
            data[139] = (byte)((receiverCard.ConstData.CapabilityParam.DclkUnitCycle - receiverCard.ConstData.CapabilityParam.DclkPhase) >> 8);

            data[140] = 7;

            //BANKSW发送模式
            data[162] = 0;
            data[163] = 0;
            data[169] = 1;
            data[161] = 0;

            //扫描节点数
            UInt16 gclk_out_cnt = (UInt16)receiverCard.ConstData.ChipRegisterGroups[13].Red.GetBitsValue(7, 7);
            UInt16 gclk_out_cnt_l = (UInt16)receiverCard.ConstData.ChipRegisterGroups[1].Red.GetBitsValue(6, 0);
            // The count is split across two registers: bit 7 of group 13's red word supplies bit
            // 7, and bits 6..0 of group 1's red word supply the low seven bits. One is then added.
            // Example: 1 and 31 give (1 << 7) + 31 + 1 = 160, stored as 160 and 0.
            UInt16 SCAN_CNT_P = (UInt16)(((gclk_out_cnt << 7) + gclk_out_cnt_l + 1));
            data[181] = (byte)(SCAN_CNT_P);
            data[182] = (byte)(SCAN_CNT_P >> 8);

            //数据锁存模式
            byte SCAN_WIDTH = receiverCard.ConstData.ChipRegisterGroups[11].VRed.GetBitsValue(15, 14) == 0 ? (byte)0 : (byte)1;
            // Group 11's VRed bits 15..14 map 0 to 0, 2 to 2, and 1 or 3 to 1. The check for 2 has
            // to come after the 0-or-else choice so that it can override the 1.
            SCAN_WIDTH = receiverCard.ConstData.ChipRegisterGroups[11].VRed.GetBitsValue(15, 14) == 2 ? (byte)2 : SCAN_WIDTH;
            byte LINE_MODE = 0;
            byte Line_blank = K_ROW_EDGE == 0 ? (byte)0 : (byte)1;

            byte SHIFT_BK_OUT_mode = 0;
            // Packs the mode byte: bit 7 is the shift-out mode, bit 6 is line blank (set when
            // K_ROW_EDGE is nonzero), bits 5..4 are the line mode, and SCAN_WIDTH occupies the low
            // bits. With both modes fixed at 0, only bit 6 and the low bits can vary.
            data[183] = (byte)((SHIFT_BK_OUT_mode << 7) + (Line_blank << 6) + (LINE_MODE << 4) + SCAN_WIDTH);

            // Bit 3 is then forced on. Example: a nonzero K_ROW_EDGE and a SCAN_WIDTH of 2 give
            // 0x42, which becomes 0x4A.
            data[183] = (byte)(data[183] | 0x08);


            //模组类型
            data[218] = 0x14;
            data[219] = 0x04;
            #endregion
        }
        #endregion

        #region 坏点寄存器设置
        /// <summary>
        /// 坏点寄存器设置
        /// </summary>
        /// <param name="receiverCard"></param>
        public static void SetBadPointRegiser(ReceiverCard receiverCard)
        {
            // Index 10 is the highest entry used below, which is why at least 11 entries are
            // required.
            if (receiverCard == null || receiverCard.ConstData.ChipRegisterBadPoint == null || receiverCard.ConstData.ChipRegisterBadPoint.Length < 11)
            {
                return;
            }
            // Every call here passes bits 15..0, so it replaces the whole word of one channel with
            // a value computed from an entry of the same table. Entry 0 keeps its own bits and
            // gets bit 7 set.
            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.RED, 0, 15, 0, receiverCard.ConstData.ChipRegisterBadPoint[0].Red.SetBitsValue(7, 7, 1));
            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.GREEN, 0, 15, 0, receiverCard.ConstData.ChipRegisterBadPoint[0].Green.SetBitsValue(7, 7, 1));
            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.BLUE, 0, 15, 0, receiverCard.ConstData.ChipRegisterBadPoint[0].Blue.SetBitsValue(7, 7, 1));

            // Entry 1 has bit 7 cleared first. The next three calls then read back its bits 6..0
            // and write them reduced by 2, so 32 becomes 30.
            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.RED, 1, 15, 0, receiverCard.ConstData.ChipRegisterBadPoint[1].Red.SetBitsValue(7, 7, 0));
            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.GREEN, 1, 15, 0, receiverCard.ConstData.ChipRegisterBadPoint[1].Green.SetBitsValue(7, 7, 0));
            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.BLUE, 1, 15, 0, receiverCard.ConstData.ChipRegisterBadPoint[1].Blue.SetBitsValue(7, 7, 0));

            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.RED, 1, 6, 0, (uint)(receiverCard.ConstData.ChipRegisterBadPoint[1].Red.GetBitsValue(6, 0) - 1-1));
            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.GREEN, 1, 6, 0, (uint)(receiverCard.ConstData.ChipRegisterBadPoint[1].Green.GetBitsValue(6, 0) - 1-1)); //3372_96CHANNEL
            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.BLUE, 1, 6, 0, (uint)(receiverCard.ConstData.ChipRegisterBadPoint[1].Blue.GetBitsValue(6, 0) - 1-1));

            // Entry 2 becomes a copy of entry 9 with bits 7..5 set to 4, which is binary 100.
            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.RED, 2, 15, 0, receiverCard.ConstData.ChipRegisterBadPoint[9].Red.SetBitsValue(7, 5, 4));//FILTER_WIDTH
            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.GREEN, 2, 15, 0, receiverCard.ConstData.ChipRegisterBadPoint[9].Green.SetBitsValue(7, 5, 4));//FILTER_WIDTH
            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.BLUE, 2, 15, 0, receiverCard.ConstData.ChipRegisterBadPoint[9].Blue.SetBitsValue(7, 5, 4));//FILTER_WIDTH

            // Entry 3 is built from entry 6. Its low byte is entry 6's low byte shifted right by 2
            // (0xC8 becomes 0x32), and the calls below then copy entry 6's high byte across
            // unchanged.
            receiverCard.ConstData.ChipRegisterBadPoint[3].Red = receiverCard.ConstData.ChipRegisterBadPoint[3].Red.SetBitsValue(7, 0, receiverCard.ConstData.ChipRegisterBadPoint[6].Red.GetBitsValue(7, 0) >> 2);
            receiverCard.ConstData.ChipRegisterBadPoint[3].Green = receiverCard.ConstData.ChipRegisterBadPoint[3].Green.SetBitsValue(7, 0, receiverCard.ConstData.ChipRegisterBadPoint[6].Green.GetBitsValue(7, 0) >> 2);
            receiverCard.ConstData.ChipRegisterBadPoint[3].Blue = receiverCard.ConstData.ChipRegisterBadPoint[3].Blue.SetBitsValue(7, 0, receiverCard.ConstData.ChipRegisterBadPoint[6].Blue.GetBitsValue(7, 0) >> 2);

            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.RED, 3, 15, 8, (uint)receiverCard.ConstData.ChipRegisterBadPoint[6].Red.GetBitsValue(15, 8));
            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.GREEN, 3, 15, 8, (uint)receiverCard.ConstData.ChipRegisterBadPoint[6].Green.GetBitsValue(15, 8));
            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.BLUE, 3, 15, 8, (uint)receiverCard.ConstData.ChipRegisterBadPoint[6].Blue.GetBitsValue(15, 8));

            // Entries 4 and 5 are copies of entry 10 with bit 0 set and cleared respectively. They
            // are taken before entry 10 is changed, so they keep entry 10's earlier bit 1.
            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.RED, 4, 15, 0, receiverCard.ConstData.ChipRegisterBadPoint[10].Red.SetBitsValue(0, 0, 1));//消隐有效
            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.GREEN, 4, 15, 0, receiverCard.ConstData.ChipRegisterBadPoint[10].Green.SetBitsValue(0, 0, 1));//消隐有效 
            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.BLUE, 4, 15, 0, receiverCard.ConstData.ChipRegisterBadPoint[10].Blue.SetBitsValue(0, 0, 1));//消隐有效 

            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.RED, 5, 15, 0, receiverCard.ConstData.ChipRegisterBadPoint[10].Red.SetBitsValue(0, 0, 0));// 第1个数据刷新的时候刷新6组OPLATCH		// 全部加载显示
            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.GREEN, 5, 15, 0, receiverCard.ConstData.ChipRegisterBadPoint[10].Green.SetBitsValue(0, 0, 0));// 第1个数据刷新的时候刷新6组OPLATCH		// 全部加载显示
            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.BLUE, 5, 15, 0, receiverCard.ConstData.ChipRegisterBadPoint[10].Blue.SetBitsValue(0, 0, 0));// 第1个数据刷新的时候刷新6组OPLATCH		// 全部加载显示

            // Entry 10 is changed last, setting bit 1 in its own red, green and blue words.
            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.RED, 10, 15, 0, receiverCard.ConstData.ChipRegisterBadPoint[10].Red.SetBitsValue(1, 1, 1));//打开扇区灰度调节
            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.GREEN, 10, 15, 0, receiverCard.ConstData.ChipRegisterBadPoint[10].Green.SetBitsValue(1, 1, 1));//打开扇区灰度调节
            SetSync(receiverCard.ConstData.ChipRegisterBadPoint, RGBType.BLUE, 10, 15, 0, receiverCard.ConstData.ChipRegisterBadPoint[10].Blue.SetBitsValue(1, 1, 1));//打开扇区灰度调节
        }


        /// <summary>
        /// 复制寄存器状态组
        /// </summary>
        /// <param name="regValueGroups"></param>
        /// <returns></returns>
        public static RegValueGroup[] CopyRegValueGroup(RegValueGroup[] regValueGroups)
        {
            // Builds a new array of the same length holding the Clone of each element. A null
            // array, or a null element, throws.
            RegValueGroup[] copyValueGroups = new RegValueGroup[regValueGroups.Length];
            for (int i = 0; i < regValueGroups.Length; i++)
            {
                copyValueGroups[i] = regValueGroups[i].Clone();
            }
            return copyValueGroups;
        }
        #endregion

        public static void ModifyRegisterDefault(ReceiverCard card, RegValueGroup[] regGroups)
        {
            // Nothing is changed unless a card and at least 41 register groups are given.
            if (card == null || regGroups == null || regGroups.Length < 41)
            {
                return;
            }

            int driverType = card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverTypePro;
            // Only type 1 edits anything. Writing 1 into bits 7..6 of group 12 sets bit 6 and
            // clears bit 7, and bits 2..1 of group 18 are cleared. These edits touch red, green
            // and blue only.
            if (driverType == 1)
            {
                // 12号兼容2,3代
                // Bit6[0.95(2代) / 0.98(3代)] 0：2、3代可直接切换一样的  //1：无法直接切换，需要不一样的参数
                regGroups[12].Red = regGroups[12].Red.SetBitsValue(7, 6, 1U);
                regGroups[12].Green = regGroups[12].Green.SetBitsValue(7, 6, 1U);
                regGroups[12].Blue = regGroups[12].Blue.SetBitsValue(7, 6, 1U);
                // 18号DP3372 兼容DP3373
                // 数据关闭
                regGroups[18].Red = regGroups[18].Red.SetBitsValue(2, 1, 0);
                regGroups[18].Green = regGroups[18].Green.SetBitsValue(2, 1, 0);
                regGroups[18].Blue = regGroups[18].Blue.SetBitsValue(2, 1, 0);
            }

        }

        /// <summary>
        /// 获取最大支持扫描数(扫描数由固件配置值与驱动类型共同决定,其他芯片驱动类型无关)
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        public static int GetMaxSupportScanCount(ReceiverCard card)
        {
            // Only the first module is consulted, and the firmware limit comes from the chip
            // manager's properties for that module's chip type.
            byte driverType = card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverTypePro;
            ChipBaseProp firmWareProp = NormalSingleton<ChipManager>.Instance.GetChipBaseProp((ModuleChipType)card.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverChipType);
            int maxScanCount = firmWareProp.MaxScanCnt;
            //根据硬件驱动类型,扫描数不超过32
            if (driverType == 1)
            {
                // Example: a firmware limit of 64 becomes 32 for driver type 1, while a limit of
                // 16 stays 16. Other driver types return the firmware limit unchanged.
                maxScanCount = Math.Min(maxScanCount, 32);
            }
            return maxScanCount;
        }
    }
}
