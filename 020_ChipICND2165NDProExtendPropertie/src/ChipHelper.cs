using System.Collections.Generic;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.RegValue;
using Nova.PDLayer.Plugins.ChipCommon;

namespace Chip_ICND2165_ND_Pro
{
    /// <summary>
    /// ICND2165_ND芯片功能类
    /// </summary>
    static class ChipHelper
    {
        /// <summary>
        /// 获取坏点矫正写入数据集: the chip's bad-point register rows, 8 bytes a row (R, G, B pairs
        /// of value and chip register, two zero bytes), in four layers as the ICND_ND chips write
        /// them. The first layer sets the detection gains, which this chip's panel keeps in bits
        /// 15..8 of registers 2..4 V; the fourth puts back the current gain (register 19, R, G, B);
        /// both from the card in use.
        /// </summary>
        public static List<byte[]> GetBadPoint()
        {
            RegValueGroup[] groups = CommonConstValue.Instance.ReceiverCardInstance.ConstData.ChipRegisterGroups;
            byte[] open = { 0xAA, 0x00, 0xAA, 0x00, 0xAA, 0x00, 0x00, 0x00 };
            byte[] open2 = { 0xAA, 0x01, 0xAA, 0x01, 0xAA, 0x01, 0x00, 0x00 };
            byte[] close = { 0x55, 0x00, 0x55, 0x00, 0x55, 0x00, 0x00, 0x00 };
            byte[] close2 = { 0x55, 0x01, 0x55, 0x01, 0x55, 0x01, 0x00, 0x00 };
            return new List<byte[]>
            {
                //第一层
                open, open2,
                new byte[] { (byte)UIntOperation.GetBitsValue(groups[2].VRed, 15, 8), 0x1C,
                    (byte)UIntOperation.GetBitsValue(groups[3].VRed, 15, 8), 0x1C,
                    (byte)UIntOperation.GetBitsValue(groups[4].VRed, 15, 8), 0x1C, 0x00, 0x00 },
                close, close2,
                //第二层
                open, open2,
                new byte[] { 0x01, 0x16, 0x01, 0x16, 0x01, 0x16, 0x00, 0x00 },
                close, close2,
                //第三层
                open, open2,
                new byte[] { 0x02, 0x16, 0x02, 0x16, 0x02, 0x16, 0x00, 0x00 },
                //第四层
                new byte[] { (byte)groups[19].Red, 0x1C, (byte)groups[19].Green, 0x1C, (byte)groups[19].Blue, 0x1C, 0x00, 0x00 },
                close, close2,
            };
        }
    }
}
