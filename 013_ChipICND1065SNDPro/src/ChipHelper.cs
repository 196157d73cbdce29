/*
 * Static helpers for the ICND1065S-ND-PRO chip. Two methods map driver register values to numbers:
 * a sub-field value to a column sample unit count, and a register value to the N value.
 * IReplacecbbData patches a parameter block of at least 1016 bytes. It writes the card's
 * capability counts as low/high byte pairs and fills fixed control bytes. SetBadPointRegiser fills
 * four config register arrays, then passes the card's bad-point buffer and the 16 eight-byte
 * arrays built by GetBadPoint to WriteRegisterHelper.
 */
using System;
using System.Collections.Generic;
using ChipCommon.Helper;
using Common.Params;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using ScanBoardAccessor;

namespace Chip_ICND1065S_ND_Pro
{
    /// <summary>
    /// ICND1065S-ND-PRO芯片功能类
    /// </summary>
    static class ChipHelper
    {
        /// <summary>
        /// 根据驱动芯片寄存器值获取列取样单元组数
        /// </summary>
        /// <param name="subFiled"></param>
        /// <returns></returns>
        public static byte GetGclkNumBySubField(byte subFiled)
        {
            //赋默认值0
            byte gclkNum = 0;
            // Only 1, 2, 4, 8 and 16 give a count, and 3 or any other value leaves 0. Count times
            // sub-field is 256, for example 4 gives 64. The exception is 1, which gives 255
            // because 256 does not fit in a byte.
            switch (subFiled)
            {
                case 1:
                    gclkNum = 255;
                    break;
                case 2:
                    gclkNum = 128;
                    break;
                case 4:
                    gclkNum = 64;
                    break;
                case 8:
                    gclkNum = 32;
                    break;
                case 16:
                    gclkNum = 16;
                    break;
                case 3:
                    break;
            }
            return gclkNum;
        }

        /// <summary>
        /// 转换寄存器值n为具体中间值 [用于动态数据计算工厂中确定N值和CCF值之间关系确认]
        /// </summary>
        /// <param name="regVal"></param>
        /// <returns></returns>
        public static byte RegValueToGclkFreqN(byte regVal)
        {
            // Only 3 is changed, to 4. Every other value passes through, so 8 returns 8.
            switch (regVal)
            {
                case 3: // n = 4转换3处理
                    return 4;
                default:
                    return regVal;
            }
        }
        /// <summary>
        /// 更新1016中的数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="receiverCard"></param>
        public static void IReplacecbbData(Byte[] data, ReceiverCard receiverCard)
        {
            // A null buffer or one shorter than 1016 bytes is left untouched. The highest index
            // written below is 180.
            if (data == null || data.Length < 1016)
                return;

            // The calculator supplies the line operation unit count per scan used at bytes 93/94
            // and 105/106.
            SupportFrequency2_1.Chip_ICND1065S_ND_Caculator cal = new SupportFrequency2_1.Chip_ICND1065S_ND_Caculator();
            data[56] = 0x00;
            // 16-bit values are stored low byte first. A ShiftUnitCount of 300 (0x012C) gives
            // data[62]=0x2C and data[63]=0x01. Bits above 16 are dropped by the byte casts.
            data[62] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount);
            data[63] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            data[76] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount);
            data[77] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            data[91] = (byte)(receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan);
            data[92] = (byte)(receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);
            // GetLineOpUnitNumPerScan is called once per byte written, and all four writes use its
            // result for the same card.
            data[93] = (byte)(cal.GetLineOpUnitNumPerScan(receiverCard));
            data[94] = (byte)(cal.GetLineOpUnitNumPerScan(receiverCard) >> 8);
            data[105] = (byte)(cal.GetLineOpUnitNumPerScan(receiverCard));
            data[106] = (byte)(cal.GetLineOpUnitNumPerScan(receiverCard) >> 8);
            data[111] = (byte)(receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan);
            data[112] = (byte)(receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);

            //[申请硬件和软件行号错误才能用0x22][竞争卡默认为0x22]
            data[123] = (byte)(34);
            //[使能Dclk，但可以点灰 10-20  Ton=0010  Toff=0xxx]
            data[134] = 0x01;
            //[Sclk_burst_low Sclk_burst_low与Rclk分割点]
            data[140] = 0x07;

            //[时钟周期左移个数]
            data[159] = (byte)(receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            //[点灰reg_sclk_ini_en开关]
            data[161] = (byte)0x00;

            //[CtrlData3_2_1]
            data[164] = 0x00;
            data[166] = 0x00;
            data[167] = 0x00;
            data[168] = 0x00;
            //[CLK_DD开启]
            data[169] = 0x01;
            //[P6.15新增了用于过渡信号起始位置的变量，SvnVersion(54190+)或Svn(导线版本427改动分支项目添加)]
            if (ConstFunctionList.Instance.IsSupportScanP615)
            {
                //[波形时序优化后增加了20+4行]
                uint value = 49 + receiverCard.ConstData.CapabilityParam.ShiftUnitCount * 5 + 0x8000;
                // Bytes 179/180 are only written when P6.15 scan is supported, and otherwise they
                // keep their incoming values. Bit 15 is always set by the 0x8000 term. A
                // ShiftUnitCount of 16 gives 49+80+32768 = 0x8081, so data[179]=0x81 and
                // data[180]=0x80.
                data[179] = (byte)(value);
                data[180] = (byte)(value >> 8);
            }
            // Byte 161 ends as 0x00 whichever branch ran.
            data[161] = 0x00;
        }

        /// <summary>
        /// 坏点矫正寄存器配置
        /// </summary>
        /// <param name="receiverCard"></param>
        public static void SetBadPointRegiser(ReceiverCard receiverCard)
        {
            // Nothing is changed when the card is null, or its bad-point buffer is null or shorter
            // than 16.
            if (receiverCard == null || receiverCard.ConstData.ChipRegisterBadPoint == null || receiverCard.ConstData.ChipRegisterBadPoint.Length < 16)
                return;

            // The 0xAA and 0x1AA values equal the low/high byte pairs AA 00 and AA 01 used in
            // GetBadPoint. Likewise 0x55 and 0x155 equal the 55 00 and 55 01 pairs.
            receiverCard.Scanboard02Info.FirstConfigRegister = new short[]
            {
                0xAA, 0xAA, 0xAA, 0
            };
            receiverCard.Scanboard02Info.SecondConfigRegister = new short[]
            {
                0x1AA, 0x1AA, 0x1AA, 0
            };
            receiverCard.Scanboard02Info.FifthConfigRegister = new short[]
            {
                0x55, 0x55, 0x55
            };
            receiverCard.Scanboard02Info.SixthConfigRegister = new short[]
            {
                0x155, 0x155, 0x155
            };
            // The card's existing ChipRegisterBadPoint buffer is passed together with the freshly
            // built list.
            WriteRegisterHelper.ConvertByteArraysToRegValueGroups(receiverCard.ConstData.ChipRegisterBadPoint, GetBadPoint());
        }

        /// <summary>
        /// 获取坏点矫正写入数据集
        /// </summary>
        /// <returns></returns>
        public static List<byte[]> GetBadPoint()
        {
            // Holds 16 arrays of 8 bytes: five in layer one, five in layer two, three in layer
            // three and three in layer four. Each array is three byte pairs followed by two zero
            // bytes.
            List<byte[]> list = new List<byte[]>();

            //第一层
            byte[] a11 = { 0xAA, 0x00, 0xAA, 0x00, 0xAA, 0x00, 0x00, 0x00 };
            byte[] a12 = { 0xAA, 0x01, 0xAA, 0x01, 0xAA, 0x01, 0x00, 0x00 };
            // Values come from the shared CommonConstValue receiver card, not from the card given
            // to SetBadPointRegiser. ChipRegisterGroups must have at least 18 entries, because
            // index 17 is read below.
            ReceiverCardConstData constData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;
            // GetBitsValue with 7, 0 keeps the low eight bits of VRed from groups 2, 3 and 4. Each
            // is paired with the fixed byte 0x1C.
            byte[] a13 = {(byte)(UIntOperation.GetBitsValue(constData.ChipRegisterGroups[2].VRed, 7, 0)), 0x1C,
                    (byte)(UIntOperation.GetBitsValue(constData.ChipRegisterGroups[3].VRed, 7, 0)), 0x1C,
                    (byte)(UIntOperation.GetBitsValue(constData.ChipRegisterGroups[4].VRed, 7, 0)), 0x1C, 0x00, 0x00 };
            byte[] a14 = { 0x55, 0x00, 0x55, 0x00, 0x55, 0x00, 0x00, 0x00 };
            byte[] a15 = { 0x55, 0x01, 0x55, 0x01, 0x55, 0x01, 0x00, 0x00 };
            //第二层
            byte[] a21 = { 0xAA, 0x00, 0xAA, 0x00, 0xAA, 0x00, 0x00, 0x00 };
            byte[] a22 = { 0xAA, 0x01, 0xAA, 0x01, 0xAA, 0x01, 0x00, 0x00 };
            // Layer two uses fixed value 0x01 with 0x16 for all three pairs, in place of
            // register-derived bytes.
            byte[] a23 = { 0x01, 0x16, 0x01, 0x16, 0x01, 0x16, 0x00, 0x00 };
            byte[] a24 = { 0x55, 0x00, 0x55, 0x00, 0x55, 0x00, 0x00, 0x00 };
            byte[] a25 = { 0x55, 0x01, 0x55, 0x01, 0x55, 0x01, 0x00, 0x00 };
            //第三层
            byte[] a31 = { 0xAA, 0x00, 0xAA, 0x00, 0xAA, 0x00, 0x00, 0x00 };
            byte[] a32 = { 0xAA, 0x01, 0xAA, 0x01, 0xAA, 0x01, 0x00, 0x00 };
            // Layer three ends after this entry and has no 55 00 / 55 01 arrays.
            byte[] a33 = { 0x02, 0x16, 0x02, 0x16, 0x02, 0x16, 0x00, 0x00 };
            //第四层
            byte[] a43 = {(byte)(UIntOperation.GetBitsValue(constData.ChipRegisterGroups[17].Red, 7, 0)), 0x1C,
                    (byte)(UIntOperation.GetBitsValue(constData.ChipRegisterGroups[17].Green, 7, 0)), 0x1C,
                    (byte)(UIntOperation.GetBitsValue(constData.ChipRegisterGroups[17].Blue, 7, 0)), 0x1C, 0x00, 0x00 };
            // Layer four starts with the group 17 red, green and blue bytes and has no leading AA
            // 00 / AA 01 arrays.
            byte[] a44 = { 0x55, 0x00, 0x55, 0x00, 0x55, 0x00, 0x00, 0x00 };
            byte[] a45 = { 0x55, 0x01, 0x55, 0x01, 0x55, 0x01, 0x00, 0x00 };

            //第一层
            list.Add(a11);
            list.Add(a12);
            list.Add(a13);
            list.Add(a14);
            list.Add(a15);

            //第二层
            list.Add(a21);
            list.Add(a22);
            list.Add(a23);
            list.Add(a24);
            list.Add(a25);

            //第三层
            list.Add(a31);
            list.Add(a32);
            list.Add(a33);

            //第四层
            list.Add(a43);
            list.Add(a44);
            list.Add(a45);

            // The list order is the order of the Add calls, layer by layer.
            return list;
        }

    }
}
