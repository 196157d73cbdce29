/*
 * Static helpers for scan-board data. One pads byte arrays to a multiple of 16, and another builds
 * a gamma table through GammaOperate with fixed parameters. Another patches a receiver card's
 * values into a configuration byte array, using the most frequent module data group. Two more
 * parse hex strings into fixed-size buffers with the byte order reversed inside each 4-byte word.
 */
using Commom.Helper;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ChipManager;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.SampleFrameWork.Utilities;
using ScanBoardAccessor.Opration;
using System;
using System.Collections.Generic;

namespace ScanBoardAccessor
{
    public class Helper
    {                
        /// <summary>
        /// 获取补齐16长度的数据
        /// </summary>
        public static byte[] GetAppend16Data(byte[] data)
        {
            // Null or empty input gives null rather than an empty array.
            if (data == null || data.Length == 0)
            {
                return null;
            }

            // Example: a length of 20 leaves a remainder of 4, so 12 zero bytes are appended,
            // giving 32. A length of 32 returns the same array instance.
            int appendLen = data.Length % 16;

            if (appendLen == 0)
            {
                return data;
            }

            appendLen = 16 - appendLen;
            return ArrayUtils.Append(data, new byte[appendLen]);
        }

        /// <summary>
        /// 获取Gamma表
        /// </summary>
        /// <param name="isLowEffective">小灰效果是否有效</param>
        /// <param name="maxGammaValue">最大Gamma值</param>
        /// <param name="grayDepth">灰度深度</param>
        /// <param name="gammaValue">gamma值</param>
        /// <param name="driverChipType">芯片型号</param>
        /// <returns>Gamma表</returns>
        public static uint[] Get22BitGammaTable(bool isLowEffective, uint maxGammaValue, int grayDepth, float gammaValue = 2.8F, int driverChipType=107)
        {
            try
            {                            
                // The gamma is truncated to tenths and must fall between 10 and 40. For example,
                // 0.95 becomes 9 and is replaced with 2.8, while 4.05 becomes 40 and is kept.
                if ((int)(gammaValue * 10) < 10 || (int)(gammaValue * 10) > 40)
                {
                    gammaValue = 2.8F;
                }

                GammaParameter gammaParameter = new GammaParameter();
                gammaParameter.Bit = SourceBitDepth.SixteenBit;
                gammaParameter.IsXBit = true;
                gammaParameter.LowEffect = isLowEffective;
                gammaParameter.MaxGammaValue = maxGammaValue;
                gammaParameter.GrayScale = grayDepth;
                gammaParameter.CellScale = 16;
                gammaParameter.LowGraySet = 0.0625D;
                gammaParameter.Gamma = gammaValue;

                // Sixteen register groups, all zeros, are passed to the gamma calculation.
                List<RegValueGroup> regValueGroups = new List<RegValueGroup>();
                for (int i = 0; i < 16; i++)
                {
                    regValueGroups.Add(new RegValueGroup()
                    {
                        Blue = 0,
                        Red = 0,
                        Green = 0,
                        VRed = 0
                    });
                }
                gammaParameter.ChipRegisterGroups = regValueGroups.ToArray();

                uint[] gammaTable = GammaOperate.GetGammaTable((ModuleChipType)driverChipType, gammaParameter);
                // The full table is written both to the console and to the debug log.
                Console.WriteLine("获取Gamma表，Gamma值" + string.Join<uint>(" ", gammaTable));
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo() { Content = "获取Gamma表，Gamma值" + string.Join<uint>(" ", gammaTable), ErrLevel = Common.Log.ErrLevel.Debug});
                return gammaTable;
            }
            catch (Exception)
            {
                // Any exception while building or logging the table is swallowed, so callers must
                // handle a null result.
                return null;
            }
        }
       
        /// <summary>
        /// 将接收卡的一些属性赋值给配置文件的扫描板。
        /// </summary>
        /// <param name="scan">扫描板对象。</param>
        /// <param name="data">需要读取的旧配置文件,配置文件大小为188字节。</param>
        public static void ToArray(ReceiverCard scan, ref byte[] data)
        {
            //芯片是XM芯片时，需要单独赋值四个属性
            if ((ChipHelper.IsXMDriverChip((ModuleChipType)scan.ConstData.CabinetConstructionInfo.ModuleDriverChipType)))
            {
                // Cards whose driver chip is not XM leave data unchanged. Here, ModuleInfos must
                // hold at least one module, since entry 0 is read below.
                int moduleCount = scan.ConstData.CabinetConstructionInfo.ModuleInfos.Length;

                int[] dataGroups = new int[moduleCount];
                for (int i = 0; i < moduleCount; i++)
                {
                    //依次获取每个模组的组数出来
                    dataGroups[i] = scan.ConstData.CabinetConstructionInfo.ModuleInfos[i].ModuleGroupInfoArr[0].DataGroupInCabinet;                    
                }

                // The count comes from the first module's columns × rows × 3, unless that module's
                // OneChipDriverPointNum is positive, in which case it is that number × 3.
                int Yy = scan.ConstData.CabinetConstructionInfo.ModuleInfos[0].PixelCols * scan.ConstData.CabinetConstructionInfo.ModuleInfos[0].PixelRows * 3;
                if (scan.ConstData.CabinetConstructionInfo.ModuleInfos[0].OneChipDriverPointNum > 0)
                {
                    Yy = scan.ConstData.CabinetConstructionInfo.ModuleInfos[0].OneChipDriverPointNum * 3;
                }
                // This is stored little-endian across bytes 50 and 51. For example, 64 × 32 × 3 =
                // 6144 = 0x1800 gives data[50] = 0x00 and data[51] = 0x18. Bits above 16 are
                // dropped.
                data[50] = (byte)(Yy);//ic数量
                data[51] = (byte)(Yy >> 8);//ic数量
                // Only the low 16 bits of MaxGamma are stored, little-endian, at bytes 93 and 94.
                // The data array must have at least 143 bytes for these writes.
                data[93] = (byte)(scan.ConstData.CapabilityParam.MaxGamma);
                data[94] = (byte)(scan.ConstData.CapabilityParam.MaxGamma >> 8);
                data[130] = 0x00;
                data[142] = 0xff;
                // Byte 60 receives the most common data-group value, truncated to one byte.
                data[60] = (byte)search(dataGroups);
            }
        }

        /// <summary>
        /// 求数据组
        /// </summary>
        /// <param name="arr">数组</param>
        /// <returns></returns>
        public static int search(int[] arr)
        {
            // Returns the value that occurs most often in arr, and 0 when arr is empty. Ties keep
            // the first value met. Example: {8, 8, 16} gives 8.
            int n = arr.Length;
            int mx = 0;
            int mxNum = 0;
            // Values already counted are skipped, so each distinct value is counted once in a full
            // pass over arr.
            List<int> arrVisited = new List<int>();

            for (int i=0; i < n; ++i)
            {
                if(arrVisited.Contains(arr[i]))
                {
                    continue;
                }

                int nNum = 0;
                for (int k = 0; k < n; ++k)
                {
                    if (arr[i] == arr[k])
                    {
                        ++nNum;
                    }
                }

                // A strict greater-than comparison keeps the earliest value when counts tie.
                if (nNum > mxNum)
                {
                    mxNum = nNum;
                    mx = arr[i];
                }          
                arrVisited.Add(arr[i]);
            }

            return mx;
        }

        public static byte[] GetBytesFromString(string IcRamString)
        {
            byte[] buffer = new byte[512];
            // Each pair of characters is parsed as one hex byte, and a trailing odd character is
            // ignored. The byte count must be a multiple of 4 for the swap loop below to stay in
            // range.
            byte[] buffer2 = new byte[IcRamString.Length / 2];
            for (int i = 0; i < buffer2.Length; i++)
            {
                buffer2[i] = Convert.ToByte(IcRamString.Substring(i * 2, 2), 0x10);
            }
            // This reverses the byte order inside each 4-byte group. For example, "01020304"
            // becomes 04 03 02 01.
            for (int j = 0; j < buffer2.Length; j += 4)
            {
                byte num3 = buffer2[j];
                buffer2[j] = buffer2[j + 3];
                buffer2[j + 3] = num3;
                num3 = buffer2[j + 1];
                buffer2[j + 1] = buffer2[j + 2];
                buffer2[j + 2] = num3;
            }
            // The result is copied into a 512-byte buffer whose unused tail stays zero. Input
            // longer than 512 bytes (1024 characters) exceeds the buffer.
            for (int k = 0; k < (IcRamString.Length / 2); k++)
            {
                buffer[k] = buffer2[k];
            }
            return buffer;
        }


        public static byte[] GetBytesFromStringLen100(string IcRamString)
        {            
            // This follows the same parse-and-swap steps as GetBytesFromString, but the output
            // buffer is 256 bytes.
            byte[] buffer = new byte[256];
            byte[] buffer2 = new byte[IcRamString.Length / 2];
            for (int i = 0; i < buffer2.Length; i++)
            {
                buffer2[i] = Convert.ToByte(IcRamString.Substring(i * 2, 2), 0x10);
            }
            for (int j = 0; j < buffer2.Length; j += 4)
            {
                byte num3 = buffer2[j];
                buffer2[j] = buffer2[j + 3];
                buffer2[j + 3] = num3;
                num3 = buffer2[j + 1];
                buffer2[j + 1] = buffer2[j + 2];
                buffer2[j + 2] = num3;
            }
            for (int k = 0; k < (IcRamString.Length / 2); k++)
            {
                // Copying stops at 256 bytes, so longer input is truncated instead of overrunning
                // the buffer.
                if (k == 256)
                {
                    break;
                }
                buffer[k] = buffer2[k];
            }
            return buffer;
        }

    }

}
