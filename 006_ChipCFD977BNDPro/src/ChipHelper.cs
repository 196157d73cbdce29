/*
 * Patches a receiver card's byte buffer in place with chip-specific values and builds the
 * bad-point register payload. IReplacecbbData writes 16-bit values low byte first at fixed
 * offsets: the shift unit count twice, a scan register value and a reference count, along with
 * some constant bytes. SetBadPointRegiser builds two 8-byte groups with GetBadPoint and passes
 * them, with the card's ChipRegisterBadPoint array, to WriteRegisterHelper.
 */
using System.Collections.Generic;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.DMLayer.Object;
using Chip_CFD977B_ND_Pro.SupportFrequency2_1;
using Chip_CFD977B_ND_Pro.SmartSettings;
using ChipCommon.Helper;
using Nova.DMLayer.Object.ScanBoard;

namespace Chip_CFD977B_ND_Pro
{
    /// <summary>
    ///  芯片辅助功能类
    /// </summary>
    internal static class ChipHelper
    {
        #region AA指令数据
        /// <summary>
        /// 替换cbb数据
        /// </summary>
        /// <param name="data">40具体字节</param>
        /// <returns></returns>
        public static void IReplacecbbData(byte[] data, ReceiverCard receiverCard)
        {
            // A null buffer or one shorter than 1016 bytes is left unchanged.
            if (data == null || data.Length < 1016)
            {
                return;
            }

            Chip_CDF977B_ND_Caculator caculator = new Chip_CDF977B_ND_Caculator();
            //接收卡实际级联数数据
            data[62] = (byte)receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            // Only the low 16 bits are kept, low byte first: a count of 300 gives data[62]=0x2C
            // and data[63]=0x01.
            data[63] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            //接收卡ACTUAL_SHIFTING寄存器
            data[76] = (byte)receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            data[77] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);

            //动态配置扫描数
            byte scanCout = (byte)Chip_CDF977B_ND_AutoSetProperty.MaxScanCount;
            // MaxScanCount is cut to a byte before it is converted to the register value.
            ushort value02 = caculator.GetScanTo02AddrRegiser(scanCout);
            data[8] = (byte)value02;
            data[9] = (byte)(value02 >> 8);

            //根据箱体类型略微调整包顺序
            data[123] = (byte)0x05;
            //看门狗时间可调控
            data[134] = (byte)0x01;
            data[140] = 0x00;
            // The same low-then-high byte split as the shift count.
            data[141] = (byte)(receiverCard.ConstData.CapabilityParam.RefNumPerVs);
            data[142] = (byte)(receiverCard.ConstData.CapabilityParam.RefNumPerVs >> 8);
            //灰度时间B通道
            data[165] = (byte)0x00;
        }
        #endregion


        #region Write寄存器
        /// <summary>
        /// Set BadPoint Regiser
        /// </summary>
        /// <param name="receiverCard">当前接收卡</param>
        public static void SetBadPointRegiser(ReceiverCard receiverCard)
        {
            // Nothing is written unless the card's bad-point array has at least 16 entries.
            if (receiverCard == null || receiverCard.ConstData.ChipRegisterBadPoint == null || receiverCard.ConstData.ChipRegisterBadPoint.Length < 16)
            {
                return;
            }
            // GetBadPoint reads the shared CommonConstValue receiver card instance, not the
            // receiverCard argument.
            List<byte[]> badPointValues = GetBadPoint();
            WriteRegisterHelper.ConvertByteArraysToRegValueGroups(receiverCard.ConstData.ChipRegisterBadPoint, badPointValues);
        }

        /// <summary>
        /// Get BadPoint
        /// </summary>
        /// <returns></returns>
        public static List<byte[]> GetBadPoint()
        {
            List<byte[]> result = new List<byte[]>();
            ReceiverCardConstData constData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;

            // Takes the high byte and sets bit 5: Red 0x1234 gives a low byte of 0x34 and a high
            // byte of 0x12|0x20=0x32.
            byte red_u = (byte)((byte)UIntOperation.GetBitsValue(constData.ChipRegisterGroups[0].Red, 15, 8) | 0x20);
            byte green_u = (byte)((byte)UIntOperation.GetBitsValue(constData.ChipRegisterGroups[0].Green, 15, 8) | 0x20);
            byte blue_u = (byte)((byte)UIntOperation.GetBitsValue(constData.ChipRegisterGroups[0].Blue, 15, 8) | 0x20);
            // Layout: red low, red high, green low, green high, blue low, blue high, then two zero
            // bytes.
            byte[] badPoint0 = new byte[] {
                (byte)UIntOperation.GetBitsValue(constData.ChipRegisterGroups[0].Red,   7, 0), red_u,
                (byte)UIntOperation.GetBitsValue(constData.ChipRegisterGroups[0].Green, 7, 0), green_u,
                (byte)UIntOperation.GetBitsValue(constData.ChipRegisterGroups[0].Blue,  7, 0), blue_u, 
                (byte)0x00, (byte)0x00
            };
            //首行BadPoint抑制强度调整
            byte[] badPoint4 = new byte[] {
                (byte)UIntOperation.GetBitsValue(constData.ChipRegisterGroups[4].Red,   7, 0), (byte)UIntOperation.GetBitsValue(constData.ChipRegisterGroups[4].Red,   15, 8), 
                (byte)UIntOperation.GetBitsValue(constData.ChipRegisterGroups[4].Green, 7, 0), (byte)UIntOperation.GetBitsValue(constData.ChipRegisterGroups[4].Green, 15, 8),  
                (byte)UIntOperation.GetBitsValue(constData.ChipRegisterGroups[4].Blue,  7, 0), (byte)UIntOperation.GetBitsValue(constData.ChipRegisterGroups[4].Blue,  15, 8), 
                (byte)0x00, (byte)0x00
            };
            // Group 0 comes first, then group 4, whose high bytes are kept without the 0x20 bit.
            result.Add(badPoint0);
            result.Add(badPoint4);

            return result;
        }
        #endregion
    }
}
