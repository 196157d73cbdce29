/*
 * Patches chip register settings for one receiver card. UpdateScanTypeToReg turns a scan count
 * into two register fields and stores each result back into ChipRegisterGroups. IReplacecbbData
 * writes little-endian values at fixed offsets of a caller-supplied byte buffer, using the card's
 * capability parameters, blank time and bit 13 of register group 5 (red). SetBadPointRegiser
 * passes the card's bad-point bytes to WriteRegisterHelper together with the four entries
 * GetBadPoint builds. GetBadPoint reads register groups 1 and 2 from the shared CommonConstValue
 * receiver card, not from the card passed in.
 */
using System;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Chip_CFD8385_ND_Pro.SupportFrequency2_1;
using Common.Params;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;

namespace Chip_CFD8385_ND_Pro
{
    internal static class ChipHelper
    {
        /// <summary>
        /// Each WriteReceiverRegister result replaces ChipRegisterGroups, so the second write
        /// starts from the groups the first one produced. The row address keeps only the low six
        /// bits of scanType - 1: scanType 32 gives 31, and scanType 65 gives 64 &amp; 0x3F = 0.
        /// </summary>
        public static void UpdateScanTypeToReg(ReceiverCard receiverCard, int scanType)
        {
            //行起点重新设置
            byte rowAddress = (byte)((scanType - 1) & 0x3F);

            receiverCard.ConstData.ChipRegisterGroups =
                WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.None, 0, 11, 6, rowAddress);

            // The row-module flag is 1 only above 64 scans. For scanType 128 the flag is 1 and the
            // row address is 127 & 0x3F = 63.
            ushort rowmodule = (ushort)((scanType > 64) ? 1 : 0);
            receiverCard.ConstData.ChipRegisterGroups =
                WriteRegisterHelper.WriteReceiverRegister(receiverCard, RGBType.None, 1, 2, 2, rowmodule);

        }

        /// <summary>
        /// 更新CBB数据中的芯片参数
        /// </summary>
        /// <param name="data"></param>
        /// <param name="receiverCard"></param>
        public static void IReplacecbbData(byte[] data, ReceiverCard receiverCard)
        {
            // A null buffer or one shorter than 1016 bytes is left untouched and the method
            // returns without error. The highest offset written is 230.
            if (data == null)
            {
                return;
            }
            if (data.Length < 1016)
            {
                return;
            }

            Chip_CFD8385_ND_Caculator chip_CFD8385_ND_Caculator = new Chip_CFD8385_ND_Caculator();
            // The integer division runs before the multiply: ShiftUnitCount 100 and GrayDepth 14
            // give 100 / 16 = 6, then 6 * 14 = 84.
            uint scanGclkAllowCount = receiverCard.ConstData.CapabilityParam.ShiftUnitCount / 16 * receiverCard.ConstData.CapabilityParam.GrayDepth;

            //指令集0x22-0x23 - 每扫行的总点数 Q_PER_LINE
            data[62] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 00);
            // Each 16-bit value is stored low byte first, with the high byte at the next offset.
            data[63] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 08);


            //指令集0x24-0x25 - 每行显示点数 UNIT_PER_LINE
            data[64] = (byte)(receiverCard.ConstData.ChipRegisterGroups[5].Red.GetBitsValue(13, 13) == 1 ? scanGclkAllowCount : (uint)receiverCard.ConstData.CapabilityParam.ShiftUnitCount);
            // When bit 13 of group 5 red is 1, the value is scanGclkAllowCount; otherwise it is
            // ShiftUnitCount. Offsets 78/79 repeat the same choice, and data[220] uses the same
            // bit to pick GrayDepth - 1 or 15.
            data[65] = (byte)((receiverCard.ConstData.ChipRegisterGroups[5].Red.GetBitsValue(13, 13) == 1 ? scanGclkAllowCount : receiverCard.ConstData.CapabilityParam.ShiftUnitCount) >> 08);

            //指令集0x2c-0x2d - 每扫行的总点数 UNIT_PER_LINE_1
            data[76] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 00);
            data[77] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 08);

            //指令集0x2e-0x2f - 每行显示点数 Q_PER_LINE_1
            data[78] = (byte)(receiverCard.ConstData.ChipRegisterGroups[5].Red.GetBitsValue(13, 13) == 1 ? scanGclkAllowCount : (uint)receiverCard.ConstData.CapabilityParam.ShiftUnitCount);
            data[79] = (byte)((receiverCard.ConstData.ChipRegisterGroups[5].Red.GetBitsValue(13, 13) == 1 ? scanGclkAllowCount : receiverCard.ConstData.CapabilityParam.ShiftUnitCount) >> 08);

            //指令集0x36-0x37- 总的SCLK数= 1块驱动组数*4（和列真实输出有关的参数）

            data[91] = (byte)(receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 00);
            // TotalGclkUintCountPerScan comes straight from the capability parameters and is only
            // split into bytes here.
            data[92] = (byte)(receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 08);
            //指令集0x38-0x39 - 消影顺序清空1周期

            data[93] = (byte)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            // The value is blank time divided by DclkUnitCycle, rounded up. BlankTime 1000 and
            // DclkUnitCycle 3 give 333.33, which rounds to 334 = 0x014E, so data[93] = 0x4E and
            // data[94] = 0x01. The same value is written again at 105/106, 111/112 and 117/118.
            data[94] = (byte)((uint)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle) >> 08);

            //指令集0x3a-0x3b - 体现驱动芯片数的值（输出和列数有关）
            //1块驱动IC的列数
            data[95] = (byte)chip_CFD8385_ND_Caculator.GetMN40(receiverCard);
            // GetMN40 is called once for each byte, so both bytes depend on it returning the same
            // value for the same card.
            data[96] = (byte)((int)chip_CFD8385_ND_Caculator.GetMN40(receiverCard) >> 08);
            //指令集0x42-0x43/* 行sclk 研究delta  B0 - 121    ADD_DEL_ROWCLK_LOW */
            //在一个时钟周期内，最低有效数位应该减去、同时校正最大有效数位。从地址0x0042和地址0x0043存取低八位和高八位。
            data[105] = (byte)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            data[106] = (byte)((uint)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle) >> 08);
            //指令集0x46-0x47 消影时间 最后一个周期/* 消影1周期 I_BLANK2 */
            //当消影位从低位到高位通过时启用这个设置。当采用三种不同的消影时间的时候使用消影时间2.
            //128在每一个最低的时间单位里面。从地址0x0046和地址0x0047
            data[111] = (byte)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            data[112] = (byte)((uint)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle) >> 08);
            //指令集0x4a-0x4b  第二个周期/ / 消影1周期 I_BLANK3
            //当消影位从低位到高位通过时启用这个设置。当采用三种不同的消影时间的时候使用消影时间3.128是在每一个最低的单位时间周期
            data[117] = (byte)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            data[118] = (byte)((uint)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle) >> 08);

            //指令集0x4e - 从最高数据位数到最低数据位数
            data[123] = 6;

            //指令集0x59- 保留必须默认是0x01
            data[134] = 1;
            //指令集0x5f 重复消隐插入
            data[140] = 0;

            //指令集0x6d - CLK频率模式
            data[159] = (byte)receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            //指令集0xd9 - CLK频率模式
            data[217] = 4;
            //0xdc 没用的参数（无缝和非无缝不一样） GLCK_CNT_CONFIG
            data[220] = (byte)((receiverCard.ConstData.ChipRegisterGroups[5].Red.GetBitsValue(13, 13) == 1) ? receiverCard.ConstData.CapabilityParam.GrayDepth - 1 : 15);
            // IsSupportScanP615 is a process-wide flag, not a property of this card. When it is
            // false, bytes 179 and 180 keep whatever the buffer already held.
            if (ConstFunctionList.Instance.IsSupportScanP615)
            {
                // Adding 32768 sets the top bit of the 16-bit value. ShiftUnitCount 100 gives 49 +
                // 500 + 32768 = 33317 = 0x8225, so data[179] = 0x25 and data[180] = 0x82.
                uint high = ((49 + ((uint)receiverCard.ConstData.CapabilityParam.ShiftUnitCount * 5)) + 32768);
                data[179] = (byte)high;
                data[180] = (byte)(high >> 8);
            }
            //奇偶是否处理反相  默认写0 0xa1
            data[161] = 0;
            //CFD0220 写死 38
            data[230] = 38;
        }
        /// <summary>
        ///往接收卡写入坏点表的值
        /// </summary>
        /// <param name="receiverCard"></param>
        public static void SetBadPointRegiser(ReceiverCard receiverCard)
        {
            // The method returns without writing if the card is missing or it has no bad-point
            // bytes to convert.
            if (receiverCard == null || receiverCard.ConstData.ChipRegisterBadPoint == null || receiverCard.ConstData.ChipRegisterBadPoint.Length == 0)
            {
                return;
            }
            // GetBadPoint reads the shared receiver card, so its entries can differ from this
            // card's registers if the two are not the same object.
            WriteRegisterHelper.ConvertByteArraysToRegValueGroups(receiverCard.ConstData.ChipRegisterBadPoint, GetBadPoint());
        }

        /// <summary>
        /// Builds four 8-byte entries. Each entry holds the red, green and blue 16-bit register
        /// values, low byte first, followed by two zero bytes. The first entry copies group 2
        /// unchanged; the other three copy group 1.
        /// </summary>
        public static System.Collections.Generic.List<byte[]> GetBadPoint()
        {
            ReceiverCardConstData receiverCardConstData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;
            System.Collections.Generic.List<byte[]> badPointsList = new System.Collections.Generic.List<byte[]>();
            byte[] badPoints1 = new byte[2 + 4 + 2]
           {(byte)receiverCardConstData.ChipRegisterGroups[2].Red.GetBitsValue(7,0),
            (byte)receiverCardConstData.ChipRegisterGroups[2].Red.GetBitsValue(15,8),
            (byte)receiverCardConstData.ChipRegisterGroups[2].Green.GetBitsValue(7,0),
            (byte)receiverCardConstData.ChipRegisterGroups[2].Green.GetBitsValue(15,8),
            (byte)receiverCardConstData.ChipRegisterGroups[2].Blue.GetBitsValue(7,0),
            (byte)receiverCardConstData.ChipRegisterGroups[2].Blue.GetBitsValue(15,8),
        0,0};
            // OR with 8 sets bit 3 of one color's low byte, so 0x30 becomes 0x38 and a byte that
            // already has bit 3 set stays the same. Red, green and blue each get their own entry
            // with only that color flagged.
            byte r1 =(byte)(receiverCardConstData.ChipRegisterGroups[1].Red.GetBitsValue(7, 0)|8);
            byte g1 = (byte)(receiverCardConstData.ChipRegisterGroups[1].Green.GetBitsValue(7, 0) | 8);
            byte b1 = (byte)(receiverCardConstData.ChipRegisterGroups[1].Blue.GetBitsValue(7, 0) | 8);
            byte[] badPoints2 = new byte[2 + 4 + 2]
                   {
            r1,
            (byte)receiverCardConstData.ChipRegisterGroups[1].Red.GetBitsValue(15,8),
            (byte)receiverCardConstData.ChipRegisterGroups[1].Green.GetBitsValue(7,0),
            (byte)receiverCardConstData.ChipRegisterGroups[1].Green.GetBitsValue(15,8),
            (byte)receiverCardConstData.ChipRegisterGroups[1].Blue.GetBitsValue(7,0),
            (byte)receiverCardConstData.ChipRegisterGroups[1].Blue.GetBitsValue(15,8),
             0,0};
            byte[] rleft = new byte[2 + 4 + 2]
                   {
            (byte)receiverCardConstData.ChipRegisterGroups[1].Red.GetBitsValue(7, 0),
            (byte)receiverCardConstData.ChipRegisterGroups[1].Red.GetBitsValue(15,8),
                        g1,
            (byte)receiverCardConstData.ChipRegisterGroups[1].Green.GetBitsValue(15,8),
            (byte)receiverCardConstData.ChipRegisterGroups[1].Blue.GetBitsValue(7,0),
            (byte)receiverCardConstData.ChipRegisterGroups[1].Blue.GetBitsValue(15,8),
             0,0};
            byte[] rright = new byte[2 + 4 + 2]
                   {
            (byte)receiverCardConstData.ChipRegisterGroups[1].Red.GetBitsValue(7, 0),
            (byte)receiverCardConstData.ChipRegisterGroups[1].Red.GetBitsValue(15,8),
            (byte)receiverCardConstData.ChipRegisterGroups[1].Green.GetBitsValue(7,0),
            (byte)receiverCardConstData.ChipRegisterGroups[1].Green.GetBitsValue(15,8),
            b1,
            (byte)receiverCardConstData.ChipRegisterGroups[1].Blue.GetBitsValue(15,8),
             0,0};
            // The order is group 2 first, then the red-, green- and blue-flagged copies of group
            // 1. WriteRegisterHelper receives them in this order.
            badPointsList.Add(badPoints1);
            badPointsList.Add(badPoints2);

            badPointsList.Add(rleft);
            badPointsList.Add(rright);

            return badPointsList;
        }

    }
}
