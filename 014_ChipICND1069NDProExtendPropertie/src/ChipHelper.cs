using System.Collections.Generic;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;

namespace Chip_ICND1069_ND_Pro
{
    /// <summary>
    /// ICND1069_ND芯片功能类
    /// </summary>
    static class ChipHelper
    {
        /// <summary>
        /// 获取坏点矫正写入数据集: the chip's bad-point register rows, 8 bytes a row (R, G, B pairs
        /// of value and chip register, two zero bytes), in four layers as the ICND_ND chips write
        /// them. The first layer sets the detection gains (registers 2..4, V), the fourth puts back
        /// the chip's current gain (register 19, R, G, B), both from the card in use.
        /// </summary>
        public static List<byte[]> GetBadPoint()
        {
            ReceiverCardConstData constData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;
            RegValueGroup[] groups = constData.ChipRegisterGroups;

            var list = new List<byte[]>
            {
                //第一层
                new byte[] { 0xAA, 0x00, 0xAA, 0x00, 0xAA, 0x00, 0x00, 0x00 },
                new byte[] { 0xAA, 0x01, 0xAA, 0x01, 0xAA, 0x01, 0x00, 0x00 },
                new byte[] { (byte)UIntOperation.GetBitsValue(groups[2].VRed, 7, 0), 0x1C,
                    (byte)UIntOperation.GetBitsValue(groups[3].VRed, 7, 0), 0x1C,
                    (byte)UIntOperation.GetBitsValue(groups[4].VRed, 7, 0), 0x1C, 0x00, 0x00 },
                new byte[] { 0x55, 0x00, 0x55, 0x00, 0x55, 0x00, 0x00, 0x00 },
                new byte[] { 0x55, 0x01, 0x55, 0x01, 0x55, 0x01, 0x00, 0x00 },
                //第二层
                new byte[] { 0xAA, 0x00, 0xAA, 0x00, 0xAA, 0x00, 0x00, 0x00 },
                new byte[] { 0xAA, 0x01, 0xAA, 0x01, 0xAA, 0x01, 0x00, 0x00 },
                new byte[] { 0x01, 0x16, 0x01, 0x16, 0x01, 0x16, 0x00, 0x00 },
                new byte[] { 0x55, 0x00, 0x55, 0x00, 0x55, 0x00, 0x00, 0x00 },
                new byte[] { 0x55, 0x01, 0x55, 0x01, 0x55, 0x01, 0x00, 0x00 },
                //第三层
                new byte[] { 0xAA, 0x00, 0xAA, 0x00, 0xAA, 0x00, 0x00, 0x00 },
                new byte[] { 0xAA, 0x01, 0xAA, 0x01, 0xAA, 0x01, 0x00, 0x00 },
                new byte[] { 0x02, 0x16, 0x02, 0x16, 0x02, 0x16, 0x00, 0x00 },
                //第四层
                new byte[] { (byte)UIntOperation.GetBitsValue(groups[19].Red, 7, 0), 0x1C,
                    (byte)UIntOperation.GetBitsValue(groups[19].Green, 7, 0), 0x1C,
                    (byte)UIntOperation.GetBitsValue(groups[19].Blue, 7, 0), 0x1C, 0x00, 0x00 },
                new byte[] { 0x55, 0x00, 0x55, 0x00, 0x55, 0x00, 0x00, 0x00 },
                new byte[] { 0x55, 0x01, 0x55, 0x01, 0x55, 0x01, 0x00, 0x00 },
            };
            return list;
        }
    }
}
