/*
 * Copies chip register values from a receiver card's constant data into other layouts. SetSync
 * edits a bit field inside one register group. IReplacecbbData writes fixed offsets of a byte
 * buffer, mostly as 16-bit values stored low byte first, taken from register groups and from
 * capability and decode parameters. SetBadPointRegiser fills four Scanboard02Info arrays and then
 * hands the seven 8-byte rows from GetBadPoint to WriteRegisterHelper. GetLatPower builds nine
 * rows in the same 8-byte form. GetBadPoint and GetLatPower read the receiver card held by the
 * CommonConstValue singleton rather than any card passed in, so that instance's ChipRegisterGroups
 * must already be filled.
 */
using ChipCommon.Common;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Common.Log;
using Common.Params;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ConstParam;
using Nova.DMLayer.Object.ParamElement;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using System;
using System.Collections.Generic;
namespace Chip_SM16519S_Pro
{
    /// <summary>
    /// Holds no state of its own; each method works on its arguments or on global singletons.
    /// </summary>
    static class ChipHelper
    {
        /// <summary>
        /// Changes receiver[index] in place by rewriting only the given bit range of the chosen
        /// channel field(s). The index is not range-checked here, so an index past the array end
        /// throws.
        /// </summary>
        public static void SetSync(RegValueGroup[] receiver, RGBType rGBType, ushort index, byte startBit, byte endBit, uint value)
        {
            switch (rGBType)
            {
                case RGBType.RedChannel:
                    receiver[index].Red = UIntOperation.SetBitsValue(receiver[index].Red, startBit, endBit, value);
                    break;
                case RGBType.GreenChannel:
                    receiver[index].Green = UIntOperation.SetBitsValue(receiver[index].Green, startBit, endBit, value);
                    break;
                case RGBType.BlueChannel:
                    receiver[index].Blue = UIntOperation.SetBitsValue(receiver[index].Blue, startBit, endBit, value);
                    break;
                case RGBType.VChannel:
                    receiver[index].VRed = UIntOperation.SetBitsValue(receiver[index].VRed, startBit, endBit, value);
                    break;
                // RGBChannel writes the same field into Red, Green and Blue but leaves VRed alone;
                // VChannel is the only case that touches VRed.
                case RGBType.RGBChannel:
                    receiver[index].Red = UIntOperation.SetBitsValue(receiver[index].Red, startBit, endBit, value);
                    receiver[index].Green = UIntOperation.SetBitsValue(receiver[index].Green, startBit, endBit, value);
                    receiver[index].Blue = UIntOperation.SetBitsValue(receiver[index].Blue, startBit, endBit, value);
                    break;
                // Any other RGBType leaves the group unchanged.
                default:break;
            }
        }
        /// <summary>
        /// Patches data in place. A null buffer or one shorter than 1016 bytes is left untouched
        /// with no error, although the highest offset written below is 229.
        /// </summary>
        public static void IReplacecbbData(byte[] data, ReceiverCard receiverCard)
        {
            if (data == null || data.Length < 1016)
                return;
            // Low 16 bits of group 36's Red, Green and Blue go to offsets 24–29, low byte first;
            // e.g. Red 0x1234 gives data[24]=0x34 and data[25]=0x12.
            data[24] = (byte)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[36].Red, 15, 0);
            data[25] = (byte)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[36].Red, 15, 0) >>8);
            data[26] = (byte)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[36].Green , 15, 0);
            data[27] = (byte)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[36].Green, 15, 0) >> 8);
            data[28] = (byte)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[36].Blue, 15, 0);
            data[29] = (byte)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[36].Blue, 15, 0) >> 8);
            // Group 35 fills offsets 32–37 the same way; offsets 30 and 31 are not written.
            data[32] = (byte)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[35].Red, 15, 0);
            data[33] = (byte)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[35].Red, 15, 0) >> 8);
            data[34] = (byte)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[35].Green, 15, 0);
            data[35] = (byte)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[35].Green, 15, 0) >> 8);
            data[36] = (byte)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[35].Blue, 15, 0);
            data[37] = (byte)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[35].Blue, 15, 0) >> 8);

            // ShiftUnitCount is written as a 16-bit value here and again at 76/77.
            data[62] = (byte)receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            data[63] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            // Blank time in DCLK units, rounded up; e.g. BlankTime 100 with DclkUnitCycle 8 gives
            // 12.5, which becomes 13, so data[64]=13 and data[65]=0. The same quotient is written
            // at 78/79, 93/94 and 105/106.
            data[64] = (byte)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            data[65] = (byte)((int)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle)>>8);
            data[76] = (byte)receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            data[77] = (byte)(receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            data[78] = (byte)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            data[79] = (byte)((int)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle) >> 8);
            // TotalGclkUintCountPerScan goes here and again at 111/112.
            data[91] = (byte)receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan;
            data[92] = (byte)(receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);
            data[93] = (byte)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            data[94] = (byte)((int)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle) >> 8);
            data[105] = (byte)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            data[106] = (byte)((int)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle) >> 8);
            data[111] = (byte)receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan;
            data[112] = (byte)(receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);
            // Fixed bytes written regardless of the card's settings.
            data[123] = 35;
            data[134] = 1;
            // DclkUnitCycle minus DclkPhase; e.g. 8 − 3 gives data[138]=5 and data[139]=0.
            data[138] = (byte)(receiverCard.ConstData.CapabilityParam.DclkUnitCycle - receiverCard.ConstData.CapabilityParam.DclkPhase);
            data[139] = (byte)((receiverCard.ConstData.CapabilityParam.DclkUnitCycle - receiverCard.ConstData.CapabilityParam.DclkPhase) >> 8);
            data[140] = 7;
            data[166] = 0;
            data[167] = 0;
            data[168] = 0;
            // data[168] may later be replaced by 16 in the IsSupportScanP615 block, which must
            // stay after this line.
            data[169] = 1;
            // Low byte of group 1 Red plus one; e.g. 0x1F gives 32. A low byte of 255 gives 256,
            // which the byte cast turns into 0.
            data[181] = (byte)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Red, 7, 0) + 1);
            // data[183] takes one of four values. Bit 4 of group 17 Red picks the 40/41 pair over
            // 8/9, and bit 2 of group 6 VRed adds one. For example, both bits set gives 41, and
            // only the second set gives 9.
            if (UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[17].Red, 4, 4) == 1U)
            {
                data[183] = (UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[6].VRed, 2, 2) == 1U) ? (byte)41 : (byte)40; 
            }
            else
            {
                data[183] = (UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[6].VRed, 2, 2) == 1U) ? (byte)9 : (byte)8;
            }
            data[218] = 10;
            data[219] = 4;
            // 128 when bit 7 of group 7 Red is clear, 0 when it is set.
            data[229] = (UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[7].Red, 7, 7) == 0U) ? (byte)128 : (byte)0;
            
            // Runs last so its writes replace any earlier value at the same offset, notably
            // data[168].
            if (ConstFunctionList.Instance.IsSupportScanP615)
            {
                // Only the low byte of each extern time is kept.
                data[162] = (byte)receiverCard.ConstData.CapabilityParam.OeScanExternTime;
                data[163] = (byte)receiverCard.ConstData.CapabilityParam.OeRefExternTime;
                // 46 + 7 × ShiftUnitCount, masked to 15 bits, then bit 15 is set. For example,
                // ShiftUnitCount 16 gives 158 = 0x9E, addr 0x809E, data[179]=0x9E and
                // data[180]=0x80.
                int sOe = (int)((46 + (receiverCard.ConstData.CapabilityParam.ShiftUnitCount * 7)) & 0x7fff);
                int addr = sOe | 0x8000;
                data[168] = 16;
                data[179] = (byte)addr;
                data[180] = (byte)(addr >> 8);
            }
        }

        /// <summary>
        /// Does nothing when the card is null, when ChipRegisterBadPoint is null, or when it has
        /// fewer than 20 groups. The rows converted below come from the singleton's card, not from
        /// receiverCard, so its own register groups do not feed them.
        /// </summary>
        public static void SetBadPointRegiser(ReceiverCard receiverCard)
        {
            if (receiverCard == null || receiverCard.ConstData.ChipRegisterBadPoint == null || receiverCard.ConstData.ChipRegisterBadPoint.Length < 20)
                return;
            // Each array gets new contents. The values match rows of GetBadPoint read as low/high
            // byte pairs: 0xAA is row 0 (170, 0), 0x1AA is row 1 (170, 1), 85 is row 5 (85, 0) and
            // 341 = 0x155 is row 6 (85, 1).
            receiverCard.Scanboard02Info.FirstConfigRegister = new short[] { 0xAA, 0xAA, 0xAA, 0x00 };
            receiverCard.Scanboard02Info.SecondConfigRegister = new short[] {0x1AA, 0x1AA, 0x1AA, 0x00 };
            receiverCard.Scanboard02Info.FifthConfigRegister = new short[] { 85, 85, 85 };
            receiverCard.Scanboard02Info.SixthConfigRegister = new short[] { 341, 341, 341 };
            // The seven rows are passed in the order GetBadPoint adds them.
            WriteRegisterHelper.ConvertByteArraysToRegValueGroups(receiverCard.ConstData.ChipRegisterBadPoint, GetBadPoint());
        }

        /// <summary>
        /// Builds seven 8-byte rows, each laid out as Red, Green and Blue low/high byte pairs
        /// followed by two zero bytes. Rows 0, 1, 5 and 6 are constant. Row 2 mixes two register
        /// groups, and rows 3 and 4 take register low bytes with one bit forced on.
        /// </summary>
        public static List<byte[]> GetBadPoint()
        {
            // Reads the shared singleton instance, so a card passed to SetBadPointRegiser has no
            // effect on these values.
            ReceiverCardConstData d_ConstData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;
            List<byte[]> result = new List<byte[]>();
            byte[] array = new byte[]
            {
                170,
                0,
                170,
                0,
                170,
                0,
                0,
                0
            };
            byte[] array2 = new byte[]
            {
                170,
                1,
                170,
                1,
                170,
                1,
                0,
                0
            };
            // For each colour, the first byte is bits 5..0 of group 3, 4 or 5 VRed, and the second
            // byte is the high byte of the matching group 20 channel.
            byte[] array3 = new byte[]{ (byte)UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[3].VRed, 5, 0), (byte)UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[20].Red, 15, 8),
                                        (byte)UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[4].VRed, 5, 0), (byte)UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[20].Green, 15, 8),
                                        (byte)UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[5].VRed, 5, 0), (byte)UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[20].Blue, 15, 8),
                                        0,0 };
            // OR with 8 forces bit 3 on; e.g. a low byte of 0x41 becomes 0x49.
            byte b = (byte)(UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[18].Red, 7, 0) | 8);
            byte b2 = (byte)(UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[18].Green, 7, 0) | 8);
            byte b3 = (byte)(UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[18].Blue, 7, 0) | 8);
            byte[] array4 = new byte[]
            {
                b,
                20,
                b2,
                20,
                b3,
                20,
                0,
                0
            };
            // OR with 32 forces bit 5 on; e.g. 0x10 becomes 0x30.
            byte b4 = (byte)(UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[17].Red, 7, 0) | 32);
            byte b5 = (byte)(UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[17].Green, 7, 0) | 32);
            byte b6 = (byte)(UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[17].Blue, 7, 0) | 32);
            byte[] array5 = new byte[]
            {
                b4,
                19,
                b5,
                19,
                b6,
                19,
                0,
                0
            };
            byte[] array6 = new byte[]
            {
                85,
                0,
                85,
                0,
                85,
                0,
                0,
                0
            };
            byte[] array7 = new byte[]
            {
                85,
                1,
                85,
                1,
                85,
                1,
                0,
                0
            };
            // The order of these adds sets the row order consumers receive.
            result.Add(array);
            result.Add(array2);
            result.Add(array3);
            result.Add(array4);
            result.Add(array5);
            result.Add(array6);
            result.Add(array7);
            return result;
        }

        /// <summary>
        /// Builds nine 8-byte rows in the same Red/Green/Blue low/high layout as GetBadPoint, from
        /// the singleton's card. Rows 0 and 6 both hold group 0's three channels; e.g. Red 0xABCD
        /// gives bytes 0xCD, 0xAB. Rows 1 and 4 are identical constants, as are rows 2 and 5. Rows
        /// 7 and 8 repeat those second bytes with different first bytes.
        /// </summary>
        public static List<byte[]> GetLatPower()
        {
            ReceiverCardConstData d_ConstData = CommonConstValue.Instance.ReceiverCardInstance.ConstData;
            List<byte[]> result = new List<byte[]>();
            byte[] array = new byte[]
            {
                (byte)UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[0].Red, 7, 0),
                (byte)UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[0].Red, 15, 8),
                (byte)UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[0].Green, 7, 0),
                (byte)UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[0].Green, 15, 8),
                (byte)UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[0].Blue, 7, 0),
                (byte)UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[0].Blue, 15, 8),
                0,
                0
            };
            byte[] array2 = new byte[]
            {
                163,
                240,
                163,
                240,
                163,
                240,
                0,
                0
            };
            byte[] array3 = new byte[]
            {
                160,
                245,
                160,
                245,
                160,
                245,
                0,
                0
            };
            byte[] array4 = new byte[]
            {
                0,
                22,
                0,
                22,
                0,
                22,
                0,
                0
            };
            byte[] array5 = new byte[]
            {
                163,
                240,
                163,
                240,
                163,
                240,
                0,
                0
            };
            byte[] array6 = new byte[]
            {
                160,
                245,
                160,
                245,
                160,
                245,
                0,
                0
            };
            // A separate array with the same bytes as array, so changing one row does not alter
            // the other.
            byte[] array7 = new byte[]{ (byte)UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[0].Red, 7, 0),
                                        (byte)UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[0].Red, 15, 8),
                                        (byte)UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[0].Green, 7, 0),
                                        (byte)UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[0].Green, 15, 8),
                                        (byte)UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[0].Blue, 7, 0),
                                        (byte)UIntOperation.GetBitsValue(d_ConstData.ChipRegisterGroups[0].Blue, 15, 8),
                                        0,
                                        0};
            byte[] array8 = new byte[]
            {
                3,
                240,
                3,
                240,
                3,
                240,
                0,
                0
            };
            byte[] array9 = new byte[]
            {
                0,
                245,
                0,
                245,
                0,
                245,
                0,
                0
            };
            // The list order fixes each row's position; array7 is the seventh entry.
            result.Add(array);
            result.Add(array2);
            result.Add(array3);
            result.Add(array4);
            result.Add(array5);
            result.Add(array6);
            result.Add(array7);
            result.Add(array8);
            result.Add(array9);
            return result;
        }

    }
}
