/*
 * Fills fixed offsets of a register-group burn buffer in place, using values from a receiver
 * card's constant data. The method checks the buffer size, derives a packed RGB byte and a
 * blank-clock count, then writes these and other card values into several groups. Bytes not
 * written here keep what the caller passed in.
 */
using System;
using Nova.DMLayer.Object.ScanBoard;

namespace Chip_CFD455C_ND_Pro
{
    /// <summary>
    /// 芯片帮助类
    /// </summary>
    internal static class ChipHelper
    {
        #region Method

        /// <summary>
        /// 构造寄存器组-烧录数据
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="receiverCard">接收卡</param>
        public static void IReplacecbbData(byte[] data, ReceiverCard receiverCard)
        {
            // The buffer must hold at least 1016 bytes (508 ushorts). A null or shorter buffer
            // returns without writing anything.
            if (data == null || data.Length < sizeof(ushort) * 508)
            {
                return;
            }

            byte[] rgbCodeArr = receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].RgbCode;
            // Packs the first four RgbCode entries into 2-bit fields, with entry 0 in the lowest
            // bits. For example, codes {0,1,2,3} give 0 | 4 | 32 | 192 = 228.
            byte rgbFadeGroup = (byte)(rgbCodeArr[0] | rgbCodeArr[1] << 2 | rgbCodeArr[2] << 4 | rgbCodeArr[3] << 6);

            #region 08组配置

            // Sixteen-bit values are written low byte first; bits above 16 are dropped.
            data[62] = (byte)receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            data[63] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);

            #endregion 08组配置

            #region 09组配置

            data[76] = (byte)receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            data[77] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);

            #endregion 09组配置

            #region 0A组配置

            data[91] = (byte)receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan;
            data[92] = (byte)(receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);

            // Rounds up so the blank time is fully covered. For example, 1000 / 30 = 33.3 becomes
            // 34 clocks.
            int blankClk = (int)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / (double)receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            data[93] = (byte)blankClk;
            data[94] = (byte)(blankClk >> 8);

            #endregion 0A组配置

            #region 0B组配置

            data[105] = (byte)blankClk;
            data[106] = (byte)(blankClk >> 8);

            data[111] = (byte)receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan;
            data[112] = (byte)(receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);

            data[117] = (byte)receiverCard.ConstData.CapabilityParam.GclkCountPerScan;
            data[118] = (byte)(receiverCard.ConstData.CapabilityParam.GclkCountPerScan >> 8);

            #endregion 0B组配置

            #region 0C组配置

            data[123] = 5;
            // The same packed byte is written again into group 10.
            data[126] = rgbFadeGroup;

            #endregion 0C组配置

            #region 0E组配置

            data[140] = 7;
            data[141] = (byte)receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            data[142] = (byte)(receiverCard.ConstData.CapabilityParam.RefNumPerVs >> 8);

            #endregion 0E组配置

            #region 10组配置

            data[165] = 0;
            data[174] = rgbFadeGroup;

            #endregion 10组配置

            #region 11组配置

            data[184] = 255;
            data[185] = 3;

            #endregion 11组配置
        }

        #endregion Method
    }
}
