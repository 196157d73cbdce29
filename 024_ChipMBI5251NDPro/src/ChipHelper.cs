/*
 * Fills chip-specific fields of a frame byte buffer from a receiver card's constant data, and
 * builds two 8-byte register rows for the bad-point registers. IReplacecbbData reads the card's
 * capability parameters, blank time and register groups 2 to 4, and writes 16-bit values low byte
 * first at fixed offsets; it changes only the buffer. GetBadPoint reads register groups 0 and 4
 * from the shared CommonConstValue receiver card. SetBadPointRegiser passes those rows, with the
 * given card's ChipRegisterBadPoint groups, to ConvertByteArraysToRegValueGroups.
 */
using System;
using System.Collections.Generic;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.DMLayer.Common;
using Nova.SILayer.HardwareWrapper;
using Chip_MBI5251_ND_Pro.SupportFrequency2_1;

namespace Chip_MBI5251_ND_Pro
{
    internal static class ChipHelper
    {
        /// <summary>
        /// 替换箱体帧数据中与芯片相关的部分
        /// </summary>
        public static void IReplacecbbData(byte[] data, ReceiverCard receiverCard)
        {
            // A null buffer or one shorter than 1016 bytes is left untouched with no error;
            // receiverCard itself is not checked for null.
            if (data == null || data.Length < 1016)
                return;

            // A new calculator is made on every call, and GetGclkNumPerScan is called again for
            // each low and high byte pair.
            Chip_MBI5251_ND_Caculator Caculator = new Chip_MBI5251_ND_Caculator();

            
            data[56] = 0x07;
            // ShiftUnitCount is split little-endian into bytes 62 and 63, and again into 76 and 77
            // below; bits above 16 are dropped.
            data[62] = (byte)receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            data[63] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            // The blank time is rounded up to whole GCLK unit cycles, e.g. BlankTime 100 and
            // GclkUnitCycle 30 give 3.33, so Blank is 4, stored as 0x04, 0x00.
            int Blank = (int)Math.Ceiling(((double)receiverCard.ConstData.DecodeParamCBB.BlankTime /
                (double)receiverCard.ConstData.CapabilityParam.GclkUnitCycle));
            data[64] = (byte)(Blank);
            data[65] = (byte)(Blank >> 8);

            data[76] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount);
            data[77] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);

            //第一场get_gclk_count
            data[91] = (byte)(Caculator.GetGclkNumPerScan(receiverCard));
            data[92] = (byte)(Caculator.GetGclkNumPerScan(receiverCard) >> 8);
            //第1场get_gclk_lat_count
            data[93] = (byte)(Blank);
            data[94] = (byte)(Blank >> 8);

            //第二场gclk_delay_count
            int gclkdelaycount;
            // The delay is the count difference clamped at zero, e.g. 520 total and 512 per scan
            // give 8, while 500 total gives 0, so the subtraction never goes negative.
            if (receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan
                < receiverCard.ConstData.CapabilityParam.GclkCountPerScan)
            {
                gclkdelaycount = 0;
            }
            else
            {
                gclkdelaycount = (int)(receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan -
                       receiverCard.ConstData.CapabilityParam.GclkCountPerScan);
            }

            // The low 8 bits of VRed in groups 2 and 3 are added to the delay in unit cycles, e.g.
            // 10 + 20 + 8 × 4 = 62, so byte 95 is 62 and byte 96 is 0.
            data[95] =
                (byte)((UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].VRed, 7, 0) +
                     UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[3].VRed, 7, 0)) +
                     gclkdelaycount * receiverCard.ConstData.CapabilityParam.GclkUnitCycle);
            // Addition binds tighter than >>, so the high byte is taken from the whole sum.
            data[96] =
                (byte)((UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].VRed, 7, 0) +
                      UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[3].VRed, 7, 0)) +
                      gclkdelaycount * receiverCard.ConstData.CapabilityParam.GclkUnitCycle >> 8);
            //第二场数据get_gclk_count
            data[97] = (byte)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].VRed, 7, 0);
            // Only bits 7 to 0 of group 4's VRed are read for this count.
            data[98] = (byte)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].VRed, 7, 0) >> 8);
            //第二场数据get_gclk_lat_count
            data[105] = (byte)(Blank);
            data[106] = (byte)(Blank >> 8);

            //第三场数据get_gclk_count
            data[111] = (byte)(Caculator.GetGclkNumPerScan(receiverCard));
            data[112] = (byte)(Caculator.GetGclkNumPerScan(receiverCard) >> 8);
            //第三场数据get_gclk_lat_count
            data[113] = (byte)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].VRed, 7, 0) +
                         UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[3].VRed, 7, 0));
            // The shift again applies to the sum, e.g. 200 + 100 = 300 puts 44 in byte 113 and 1
            // in byte 114.
            data[114] = (byte)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].VRed, 7, 0) +
                       UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[3].VRed, 7, 0) >> 8);

            //第四场数据get_gclk_count
            data[117] = (byte)(Caculator.GetGclkNumPerScan(receiverCard));
            data[118] = (byte)(Caculator.GetGclkNumPerScan(receiverCard) >> 8);
            //第四场数据get_gclk_lat_count
            data[119] = (byte)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].VRed, 7, 0);
            // Unlike the third field, this latch count uses group 2 alone, not the sum with group
            // 3.
            data[120] = (byte)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].VRed, 7, 0) >> 8);

            data[123] = 0x07;
            data[134] = 0x01;
            data[140] = 0x07;
            // These three parameters are each stored as a single byte, so values above 255 are
            // truncated.
            data[159] = (byte)receiverCard.ConstData.CapabilityParam.GclkUnitCycle;
            data[160] = (byte)receiverCard.ConstData.CapabilityParam.GclkHigh;
            data[161] = (byte)receiverCard.ConstData.CapabilityParam.GclkPhase;
            //渐变相关
            data[164] = 0x00;
            data[165] = 0x00;
            data[166] = 0x00;
            data[167] = 0x00;
            data[168] = 0x00;
            data[169] = 0x00;
        }

        //写入坏点寄存器
        public static void SetBadPointRegiser(ReceiverCard receiverCard)
        {
            // The bad-point copy needs a register group for each of the two rows GetBadPoint gives.
            if (receiverCard == null || receiverCard.ConstData.ChipRegisterBadPoint == null || receiverCard.ConstData.ChipRegisterBadPoint.Length < 2)
                return;
            // The rows come from the shared instance, not from the card passed in; only the
            // destination groups come from the argument.
            ChipCommon.Helper.WriteRegisterHelper.ConvertByteArraysToRegValueGroups(receiverCard.ConstData.ChipRegisterBadPoint, GetBadPoint());
        }

        /// <summary>
        /// Always returns exactly two 8-byte rows, the group 0 row first, then the group 4 row.
        /// </summary>
        public static List<byte[]> GetBadPoint()
        {
            var result = new List<byte[]>();
            ReceiverCardConstData ConstData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;

            // Bit 5 is forced on in each high byte, e.g. Red 0x1234 gives high byte 0x12 | 0x20 =
            // 0x32, so the row starts 0x34, 0x32.
            byte rhigh = (byte)((byte)UIntOperation.GetBitsValue(ConstData.ChipRegisterGroups[0].Red, 15, 8) | 0x20);
            byte ghigh = (byte)((byte)UIntOperation.GetBitsValue(ConstData.ChipRegisterGroups[0].Green, 15, 8) | 0x20);
            byte bhigh = (byte)((byte)UIntOperation.GetBitsValue(ConstData.ChipRegisterGroups[0].Blue, 15, 8) | 0x20);

            byte[] P1Datas = new byte[8];
            P1Datas[0] = (byte)UIntOperation.GetBitsValue(ConstData.ChipRegisterGroups[0].Red, 7, 0);//红色低8位
            P1Datas[1] = rhigh;//红色高8位
            P1Datas[2] = (byte)UIntOperation.GetBitsValue(ConstData.ChipRegisterGroups[0].Green, 7, 0);//绿色低8位
            P1Datas[3] = ghigh;//绿色高8位
            P1Datas[4] = (byte)UIntOperation.GetBitsValue(ConstData.ChipRegisterGroups[0].Blue, 7, 0);//蓝色低8位
            P1Datas[5] = bhigh;//蓝色高8位
            P1Datas[6] = 0x00;//预留
            P1Datas[7] = 0x00;//预留


            // The second row copies group 4's colors low byte then high byte, with no bit forced.
            byte[] P2Datas = new byte[8];
            P2Datas[0] = (byte)UIntOperation.GetBitsValue(ConstData.ChipRegisterGroups[4].Red, 7, 0);
            P2Datas[1] = (byte)UIntOperation.GetBitsValue(ConstData.ChipRegisterGroups[4].Red, 15, 8);
            P2Datas[2] = (byte)UIntOperation.GetBitsValue(ConstData.ChipRegisterGroups[4].Green, 7, 0);
            P2Datas[3] = (byte)UIntOperation.GetBitsValue(ConstData.ChipRegisterGroups[4].Green, 15, 8);
            P2Datas[4] = (byte)UIntOperation.GetBitsValue(ConstData.ChipRegisterGroups[4].Blue, 7, 0);//蓝色低8位
            P2Datas[5] = (byte)UIntOperation.GetBitsValue(ConstData.ChipRegisterGroups[4].Blue, 15, 8);//蓝色高8位
            P2Datas[6] = 0x00;//预留
            P2Datas[7] = 0x00;//预留
            // The order is fixed, and SetBadPointRegiser's length check expects these two rows.
            result.Add(P1Datas);
            result.Add(P2Datas);

            return result;
        }


    }
}
