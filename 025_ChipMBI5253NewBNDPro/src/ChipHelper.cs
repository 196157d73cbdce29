/*
 * Fills a receiver card's chip parameter buffer and builds the register values used for bad-point
 * handling. IReplacecbbData patches fixed offsets of a caller-supplied array in place. Most values
 * are two-byte pairs, low byte first, taken from the card's CapabilityParam, DecodeParamCBB and
 * register groups. GetBadPoint reads register groups from the shared CommonConstValue
 * receiver-card instance, not from a card argument. SetBadPointRegiser passes that list, with the
 * given card's ChipRegisterBadPoint array, to WriteRegisterHelper.
 */
using System;
using System.Collections.Generic;
using Nova.DMLayer.Object;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.DMLayer.Object.ScanBoard;
using ChipCommon.Helper;
using Chip_MBI5253NewB_ND_Pro.SupportFrequency2_1;
using Nova.SampleFrameWork;

namespace Chip_MBI5253NewB_ND_Pro
{
    static class ChipHelper
    {    
       public static void IReplacecbbData(byte[] data, ReceiverCard receiverCard)
        {
            // Buffers shorter than 1016 bytes are left untouched. The highest offset written below
            // is 169, so any buffer that passes this check holds every write.
            if (data == null || data.Length < 1016)
            {
                return;
            }

            uint gradualTransitionOptimizationH = receiverCard.ConstData.CapabilityParam.GradualTransitionOptimizationH;
            uint gradualTransitionOptimizationL = receiverCard.ConstData.CapabilityParam.GradualTransitionOptimizationL;
            uint totalGclkUintCountPerScan = receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan;
            uint gclkCountPerScan = receiverCard.ConstData.CapabilityParam.GclkCountPerScan;
            uint gclkUnitCycle = receiverCard.ConstData.CapabilityParam.GclkUnitCycle;
            uint lowAshCompensationOne = receiverCard.ConstData.CapabilityParam.LowAshCompensationOne;
            // Clamped at zero because the operands are unsigned: with a total of 10 and 12 per
            // scan, plain subtraction would wrap to a huge value instead of 0.
            uint deltGclkUintCount = (totalGclkUintCountPerScan < gclkCountPerScan) ? 0 : (totalGclkUintCountPerScan - gclkCountPerScan);
            uint vRedDataByte = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].VRed, (byte)7, (byte)0);

            Chip_MBI5253NewB_ND_Caculator mediumCal = new Chip_MBI5253NewB_ND_Caculator();

            {
                data[56] = 14;

                // Each pair keeps only the low 16 bits of its value, because the byte casts drop
                // higher bits.
                data[62] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount);
                data[63] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);

                // Rounds the blank time up to whole GCLK unit cycles. For example, BlankTime 100
                // with GclkUnitCycle 30 gives 3.33, stored as 4. The same width is written at
                // three offset pairs.
                int gclkExtendWidth = (int)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.GclkUnitCycle);

                data[64] = (byte)(gclkExtendWidth);
                data[65] = (byte)(gclkExtendWidth >> 8);

                data[76] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount);
                data[77] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);


                // The calculator is queried separately for each byte, here and at two later pairs,
                // so the bytes match only if it returns the same count on every call.
                data[91] = (byte)(mediumCal.GetGclkNumPerScan(receiverCard));
                data[92] = (byte)(mediumCal.GetGclkNumPerScan(receiverCard) >> 8);

                data[93] = (byte)(gclkExtendWidth);
                data[94] = (byte)(gclkExtendWidth >> 8);

                // Both gradual-transition values plus the clamped surplus times the unit cycle.
                // For example, H 10, L 5, surplus 2 and cycle 30 give 75, stored as 75 then 0.
                data[95] = (byte)(gradualTransitionOptimizationH + gradualTransitionOptimizationL + deltGclkUintCount * gclkUnitCycle);
                data[96] = (byte)((gradualTransitionOptimizationH + gradualTransitionOptimizationL + deltGclkUintCount * gclkUnitCycle) >> 8);

                data[97] = (byte)(lowAshCompensationOne);
                data[98] = (byte)(lowAshCompensationOne >> 8);

                data[105] = (byte)(gclkExtendWidth);
                data[106] = (byte)(gclkExtendWidth >> 8);

                data[111] = (byte)(mediumCal.GetGclkNumPerScan(receiverCard));
                data[112] = (byte)(mediumCal.GetGclkNumPerScan(receiverCard) >> 8);

                data[117] = (byte)(mediumCal.GetGclkNumPerScan(receiverCard));
                data[118] = (byte)(mediumCal.GetGclkNumPerScan(receiverCard) >> 8);

                // Unlike offsets 95 and 96, this pair holds only the two gradual-transition
                // values, without the surplus term.
                data[113] = (byte)(gradualTransitionOptimizationH + gradualTransitionOptimizationL);
                data[114] = (byte)((gradualTransitionOptimizationH + gradualTransitionOptimizationL) >> 8);

                data[119] = (byte)(vRedDataByte);
                data[120] = (byte)(vRedDataByte >> 8);

                data[123] = 6;

                data[134] = 1;

                data[140] = 7;
                                
                ////////////////////////////GCLK频率设置///////////////////////////////////////
                data[159] = (byte)(receiverCard.ConstData.CapabilityParam.GclkUnitCycle);
                data[160] = (byte)(receiverCard.ConstData.CapabilityParam.GclkHigh);
                data[161] = (byte)(receiverCard.ConstData.CapabilityParam.GclkPhase);

                // Clears offsets 164 to 169 so nothing from the caller's earlier buffer content
                // remains there.
                data[164] = 0;
                data[165] = 0;
                data[166] = 0;
                data[167] = 0;
                data[168] = 0;
                data[169] = 0;

            }

        }

        public static void SetBadPointRegiser(ReceiverCard receiverCard)
        {
            // A null card, a missing bad-point array or one under 16 bytes leaves the registers
            // unchanged.
            if (receiverCard == null ||
                receiverCard.ConstData.ChipRegisterBadPoint == null ||
                receiverCard.ConstData.ChipRegisterBadPoint.Length < 16)
            {
                return;
            }
            // The register values come from the shared instance, whichever card is passed here.
            WriteRegisterHelper.ConvertByteArraysToRegValueGroups(receiverCard.ConstData.ChipRegisterBadPoint, ChipHelper.GetBadPoint());
        }

        /// <summary>
        /// 获取坏点寄存器数据
        /// </summary>
        /// <returns></returns>
        public static List<byte[]> GetBadPoint()
        {
            ReceiverCardConstData constData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;
            List<byte[]> result = new List<byte[]>();
            // The ORs set fixed bits: 8192 sets bit 13, 32767 sets bits 0 to 14, and 32768 sets
            // bit 15. For example, Red 0x0001 gives red0 0x2001. red1 is used unmodified.
            uint red0 = constData.ChipRegisterGroups[0].Red | 8192u;
            uint green0 = constData.ChipRegisterGroups[2].Red | 32767u;
            uint blue0 = constData.ChipRegisterGroups[3].Red | 32767u;
            uint red1 = constData.ChipRegisterGroups[4].Red;
            uint green1 = constData.ChipRegisterGroups[2].Red | 32768u;
            uint blue1 = constData.ChipRegisterGroups[3].Red | 32768u;


            // Each entry is eight bytes: one 16-bit value three times, low byte first, then two
            // zeros. For example, 0x2001 becomes 01 20 01 20 01 20 00 00.
            byte[] oneTime = new byte[] { (byte)red0, (byte)(red0 >> 8), (byte)red0, (byte)(red0 >> 8), (byte)red0, (byte)(red0 >> 8), 0, 0, };
            byte[] twoTime = new byte[] { (byte)green0, (byte)(green0 >> 8), (byte)green0, (byte)(green0 >> 8), (byte)green0, (byte)(green0 >> 8), 0, 0, };
            byte[] threeTime = new byte[] { (byte)blue0, (byte)(blue0 >> 8), (byte)blue0, (byte)(blue0 >> 8), (byte)blue0, (byte)(blue0 >> 8), 0, 0, };
            byte[] fourTime = new byte[] { (byte)red1, (byte)(red1 >> 8), (byte)red1, (byte)(red1 >> 8), (byte)red1, (byte)(red1 >> 8), 0, 0, };
            byte[] fiveTime = new byte[] { (byte)green1, (byte)(green1 >> 8), (byte)green1, (byte)(green1 >> 8), (byte)green1, (byte)(green1 >> 8), 0, 0, };
            byte[] sixTime = new byte[] { (byte)blue1, (byte)(blue1 >> 8), (byte)blue1, (byte)(blue1 >> 8), (byte)blue1, (byte)(blue1 >> 8), 0, 0, };
            // The list order is fixed: groups 0, 2 and 3 with low masks, then group 4, then groups
            // 2 and 3 with bit 15.
            result.Add(oneTime);
            result.Add(twoTime);
            result.Add(threeTime);
            result.Add(fourTime);
            result.Add(fiveTime);
            result.Add(sixTime);
            return result;
        }

    }
}
