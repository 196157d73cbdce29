/*
 * Prepares chip register data for a receiver card by loading fixed red, green and blue 16-bit
 * defaults into register groups 0 to 15, patching a model parameter byte array from the card's
 * capability values, and building the byte blocks written into the bad-point registers.
 * GetBadPoint reads the register groups back from the shared CommonConstValue receiver card rather
 * than from an argument, so its blocks reflect whatever GetDefaultRegister or later register
 * writes left there. Multi-byte values are stored low byte first. The two PMNR tables hold fixed
 * R, M, N and DIV sets, each ordered by ascending R.
 */
using System;
using System.Collections.Generic;
using ChipCommon.Helper;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.DMLayer.Object.ScanBoard;
using PDLayer.Bin;
using Chip_MBI5264_Pro.SupportFrequency2_1;

namespace Chip_MBI5264_Pro.CommonClass
{
    /// <summary>
    /// 绝大部份变量要根据已实现的功能和参数来进行配置
    /// </summary>
    public class CommonFunc
    {
        /// <summary>
        /// Shared instance; every member shown below is static and is reached through the type
        /// itself.
        /// </summary>
        public static readonly CommonFunc Instance=new CommonFunc();

        /// <summary>
        /// pmnrs参数（四行16扫）
        /// </summary>
        public static readonly PMNRStruct[] PMNRStruct4to8Data=new[]{
                                   new PMNRStruct(){R=8,M=0x40,N=0x04,DIV=2},
                                    new PMNRStruct(){R=9,M=0x48,N=0x04,DIV=2},
                                   new PMNRStruct() { R = 10, M = 0x50, N = 0x04, DIV = 2 },
                                   new PMNRStruct() { R = 11, M = 0x58, N = 0x04, DIV = 2 },
                                   new PMNRStruct() { R = 12, M = 0x60, N = 0x04, DIV = 2 }};

        /// <summary>
        /// Entries run R = 1 to 6, all with N = 0x08, while M and DIV change from row to row.
        /// </summary>
        public static readonly PMNRStruct[] PMNRStruct8to12Data=new[]{
                               new PMNRStruct() { R = 1,M=0x40,N=0x08,DIV=8 },
                               new PMNRStruct() { R = 2,M=0x40,N=0x08,DIV=4 },
                               new PMNRStruct() { R = 3,M=0x48,N=0x08,DIV=3},
                               new PMNRStruct() { R = 4,M=0x40,N=0x08,DIV=2 },
                               new PMNRStruct() { R = 5,M=0x50,N=0x08,DIV=2 },
                               new PMNRStruct() { R = 6,M=0x60,N=0x08,DIV=2 }};

        /// <summary>
        /// Does nothing unless the shared receiver card's ModuleDriverTypePro holds a non-default
        /// value; that check reads the shared CommonConstValue instance, while the writes below go
        /// to receiverConstData.
        /// </summary>
        public static void GetDefaultRegister(ReceiverCardConstData receiverConstData)
        {
            if ((ModuleDriverType)CommonConstValue.Instance.ReceiverCardInstance.ConstData.
                                        CabinetConstructionInfo.ModuleDriverTypePro != default(ModuleDriverType))
            {
                // Because this check follows the driver-type check, a null argument returns
                // quietly in both branches and never reaches the indexer.
                if (receiverConstData == null)
                {
                    return;
                }
                //先设置0~15通用的寄存器默认值
                SetRegDefaultValue(receiverConstData, 0, 0xACB3, 0xACB7, 0xACB7);
                SetRegDefaultValue(receiverConstData, 1, 0x8601, 0x8601, 0x8601);
                SetRegDefaultValue(receiverConstData, 2, 0xF739, 0xD9CF, 0xF20F);
                SetRegDefaultValue(receiverConstData, 3, 0xC01F, 0xA800, 0x901F);
                SetRegDefaultValue(receiverConstData, 4, 0x625F, 0x7250, 0x724C);
                SetRegDefaultValue(receiverConstData, 5, 0x4000, 0x4000, 0x4000);
                SetRegDefaultValue(receiverConstData, 6, 0x8A04, 0x8C04, 0x8E04);
                SetRegDefaultValue(receiverConstData, 7, 0x9013, 0x9033, 0x9033);
                SetRegDefaultValue(receiverConstData, 8, 0x0321, 0x0321, 0x0321);
                SetRegDefaultValue(receiverConstData, 9, 0x0200, 0x0200, 0x0200);
                SetRegDefaultValue(receiverConstData, 10, 0x0443, 0x0443, 0x0443);
                SetRegDefaultValue(receiverConstData, 11, 0x143F, 0x183F, 0x183F);
                SetRegDefaultValue(receiverConstData, 12, 0xBF9B, 0xBF9B, 0xBF9B);
                SetRegDefaultValue(receiverConstData, 13, 0x0049, 0x0049, 0x0049);
                // Groups 14 and 15 get zero in the written span for every colour.
                SetRegDefaultValue(receiverConstData, 14, 0x0000, 0x0000, 0x0000);
                SetRegDefaultValue(receiverConstData, 15, 0x0000, 0x0000, 0x0000);
            }
        }

        /// <summary>
        /// Replaces the span passed as 15,0 of each colour word with the given value through
        /// UIntOperation.SetBitsValue, in red, green, blue order; an index outside
        /// ChipRegisterGroups throws IndexOutOfRangeException before any colour is written.
        /// </summary>
        private static void SetRegDefaultValue(ReceiverCardConstData constData, int index, 
            ushort redRegValue, ushort greenRegValue, ushort blueRegValue)
        {
            constData.ChipRegisterGroups[index].Red = UIntOperation.SetBitsValue(constData.ChipRegisterGroups[index].Red, 15, 0, redRegValue);
            constData.ChipRegisterGroups[index].Green = UIntOperation.SetBitsValue(constData.ChipRegisterGroups[index].Green, 15, 0, greenRegValue);
            constData.ChipRegisterGroups[index].Blue = UIntOperation.SetBitsValue(constData.ChipRegisterGroups[index].Blue, 15, 0, blueRegValue);
        }

        /// <summary>
        /// 计算镜像管OE
        /// </summary>
        /// <param name="receiverCard">接收卡对象</param>
        /// <returns></returns>
        private static int GetOeTime2(ReceiverCard receiverCard)
        {
            // t=7.5ms,最大值7500ns,为了满足RGBGainBits最大值获取OE2值
            return (int)(Math.Ceiling(7500d / (8d * receiverCard.ConstData.CapabilityParam.DclkUnitCycle)));
        }

        /// <summary>
        /// Overwrites fixed positions of a model parameter byte array in place; a null array or one
        /// shorter than 1016 bytes is left untouched. Each 16-bit value is written low byte first,
        /// so ShiftUnitCount 0x0123 gives data[62] = 0x23 and data[63] = 0x01, and bits above 16
        /// are dropped by the byte casts.
        /// </summary>
        public static void IReplacecbbData(byte[] data,ReceiverCard receiverCard)
        {
            if (null == data || data.Length < 1016)
                return;

            //公共属性计算
            var frequencyTemp = new Chip_MBI5264_ND_Caculator();

            //1~4寄存器Model_Param参数获取
            data[56] = 0;
            //5~7寄存器Model_Param参数获取
            data[62] = (byte)receiverCard.ConstData.CapabilityParam.ShiftUnitCount;             //HFP=ShiftUnitCount
            data[63] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            data[76] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount);           //HBP=ShiftUnitCount
            data[77] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            data[91] = (byte)(receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan);//VFP=TotalGclkUintCountPerScan
            data[92] = (byte)(receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);
            // GetLineOpUnitNumPerScan is called again for each byte, and the same result also
            // fills VblankData further down.
            data[93] = (byte)(frequencyTemp.GetLineOpUnitNumPerScan(receiverCard));             //VBP=LineOpUnitNumPerScan
            data[94] = (byte)(frequencyTemp.GetLineOpUnitNumPerScan(receiverCard) >> 8);
            // GetOeTime2 computes ceil(7500 / (8 × DclkUnitCycle)); with DclkUnitCycle 10 this is
            // ceil(93.75) = 94, stored as 0x5E then 0x00.
            var oeTime2 = GetOeTime2(receiverCard);                                             //单位ns，镜像管初始参数时间
            data[95] = (byte)(oeTime2);
            data[96] = (byte)(oeTime2 >> 8);

            //8~10寄存器Model_Param参数获取
            data[105] = (byte)(frequencyTemp.GetLineOpUnitNumPerScan(receiverCard));                      //VblankData=LineOpUnitNumPerScan
            data[106] = (byte)(frequencyTemp.GetLineOpUnitNumPerScan(receiverCard) >> 8);
            data[111] = (byte)(receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan);          //VfrontData=TotalGclkUintCountPerScan
            data[112] = (byte)(receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);
            data[123] = 0x10;

            //13~16寄存器Model_Param参数获取
            data[134] = 3;
            data[140] = 0x7;                                                                            //以下参数不在芯片初始值里，故Model_Param_cbb初始值需修改
            // Only the low byte of DclkUnitCycle is kept, so a value of 300 (0x12C) is stored as
            // 44 (0x2C).
            data[159] = (byte)receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            data[161] = 0x00;

            //pmnr值参数
            data[164] = 1;
            data[166] = 0;                                                   //该参数代表当前寄存器属于PMNR
            data[167] = 0;
            data[168] = 0;                                                   //该参数代表灭蜂窝模式
            data[169] = 0;
            data[170] = 0x55;                                                //该寄存器代表pmnr是否开启，默认都是开启的

            data[161] = 0x00;
        }

        #region 写入坏点寄存器

        /// <summary>
        /// set bad point registers status (size:48B AND value:3)
        /// </summary>
        public static void SetBadPointRegiser(ReceiverCard receiverCard)
        {
            // Returns without writing when the card is null or its bad-point array is missing or
            // has fewer than 16 entries.
            if (receiverCard == null || receiverCard.ConstData.ChipRegisterBadPoint == null
                || receiverCard.ConstData.ChipRegisterBadPoint.Length < 16)
            {
                return;
            }
            //把48bytes的值写入坏点寄存器中
            WriteRegisterHelper.ConvertByteArraysToRegValueGroups(receiverCard.ConstData.ChipRegisterBadPoint, GetBadPoint());
        }

        /// <summary>
        /// Builds six 8-byte blocks, 48 bytes in all, from register groups 0, 2, 3 and 4 of the
        /// shared receiver card; each block holds red, green and blue as low-byte-first 16-bit
        /// words followed by two zero bytes. Group 0 has bit 13 forced on, groups 2 and 3 appear
        /// twice (first with bit 15 cleared, then with it set), and group 4 is copied unchanged.
        /// </summary>
        public static List<byte[]> GetBadPoint()
        {
            var receiverCardConstData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;
            var ret = new List<byte[]>();
            //组合各颜色的寄存器值 //index=0
            uint v0 = (receiverCardConstData.ChipRegisterGroups[0].Red | (1 << 13));//turn off all cb function//turn off Tolerance determinated function
            uint v1 = (receiverCardConstData.ChipRegisterGroups[0].Green | (1 << 13));
            uint v2 = (receiverCardConstData.ChipRegisterGroups[0].Blue | (1 << 13));

            //组合各颜色的寄存器值 //index=2
            uint v3 = (receiverCardConstData.ChipRegisterGroups[2].Red & 0x7FFF);//turn off all cb function
            uint v4 = (receiverCardConstData.ChipRegisterGroups[2].Green & 0x7FFF);//turn off Tolerance determinated function
            uint v5 = (receiverCardConstData.ChipRegisterGroups[2].Blue & 0x7FFF);

            //组合各颜色的寄存器值 //index=3
            uint v6 = (receiverCardConstData.ChipRegisterGroups[3].Red & 0x7FFF);//turn off all cb function
            uint v7 = (receiverCardConstData.ChipRegisterGroups[3].Green & 0x7FFF);//turn off Tolerance determinated function
            uint v8 = (receiverCardConstData.ChipRegisterGroups[3].Blue & 0x7FFF);

            //组合各颜色的寄存器值 //index=4
            uint v9 = receiverCardConstData.ChipRegisterGroups[4].Red;//turn off Tolerance determinated function
            uint v1_0 = receiverCardConstData.ChipRegisterGroups[4].Green;
            uint v1_1 = receiverCardConstData.ChipRegisterGroups[4].Blue;

            //组合各颜色的寄存器值 //index=2//del tmp
            uint v1_3 = (receiverCardConstData.ChipRegisterGroups[2].Red | 0x8000);//turn on Tolerance determinated function
            uint v1_4 = (receiverCardConstData.ChipRegisterGroups[2].Green | 0x8000);
            uint v1_5 = (receiverCardConstData.ChipRegisterGroups[2].Blue | 0x8000);

            //组合各颜色的寄存器值 //index=3//del tmp
            uint v1_6 = (receiverCardConstData.ChipRegisterGroups[3].Red | 0x8000);//turn on Tolerance determinated function
            uint v1_7 = (receiverCardConstData.ChipRegisterGroups[3].Green | 0x8000);
            uint v1_8 = (receiverCardConstData.ChipRegisterGroups[3].Blue | 0x8000);

            // The byte casts keep only bits 0 to 15 of each value, so any higher bits in a group
            // word are not carried into the blocks.
            var data0 = new byte[] { (byte)v0, (byte)(v0 >> 8), (byte)v1, (byte)(v1 >> 8), (byte)v2, (byte)(v2 >> 8), 0x00, 0x00 };
            var data1 = new byte[] { (byte)v3, (byte)(v3 >> 8), (byte)v4, (byte)(v4 >> 8), (byte)v5, (byte)(v5 >> 8), 0x00, 0x00 };
            var data2 = new byte[] { (byte)v6, (byte)(v6 >> 8), (byte)v7, (byte)(v7 >> 8), (byte)v8, (byte)(v8 >> 8), 0x00, 0x00 };
            var data3 = new byte[] { (byte)v9, (byte)(v9 >> 8), (byte)v1_0, (byte)(v1_0 >> 8), (byte)v1_1, (byte)(v1_1 >> 8), 0x00, 0x00 };
            var data4 = new byte[] { (byte)v1_3, (byte)(v1_3 >> 8), (byte)v1_4, (byte)(v1_4 >> 8), (byte)v1_5, (byte)(v1_5 >> 8), 0x00, 0x00 };
            var data6 = new byte[] { (byte)v1_6, (byte)(v1_6 >> 8), (byte)v1_7, (byte)(v1_7 >> 8), (byte)v1_8, (byte)(v1_8 >> 8), 0x00, 0x00 };


            ret.Add(data0);
            ret.Add(data1);
            ret.Add(data2);
            ret.Add(data3);
            ret.Add(data4);
            // List order sets the register order; the last block is the group 3 variant with bit
            // 15 set, held in data6.
            ret.Add(data6);
            return ret;
        } 
        #endregion
    }
}
