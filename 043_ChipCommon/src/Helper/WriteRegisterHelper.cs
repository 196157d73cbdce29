/*
 * Edits bit fields of chip register values, which exist in two parallel forms: the receiver card's
 * RegValueGroup array (Red/Green/Blue/VRed) and a List<Register> (R/G/B/V). SaveRegister applies
 * one edit to both forms. SetSync edits a bare array, SyncReceiverCardToRegisterData copies card
 * values into a register model, and ConvertByteArraysToRegValueGroups fills groups from raw byte
 * records. Every bit edit goes through UIntOperationUtils.SetBitsValue, with startBit as the upper
 * bound and endBit as the lower one. The class also holds floating-point comparison helpers, array
 * copies and a DCLK unit calculation.
 */
using ChipCommon.Interfaces;
using ChipCommon.Model;
using System.Collections.Generic;
using System.Linq;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.SampleFrameWork.Utilities.PrimitiveTypeOperation;
using System;
using Nova.SampleFrameWork.Log;

namespace ChipCommon.Helper
{
    public static class WriteRegisterHelper
    {
        /// <summary>
        /// Default tolerance used by the double overload of Equals.
        /// </summary>
        private const double DefaultTolerance = 1E-10;

        /// <summary>
        /// 根据传入的参数，保存RegisterModel，包括Register和ReceiverCard
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <param name="registers"></param>
        /// <param name="rGBType"></param>
        /// <param name="index"></param>
        /// <param name="startBit"></param>
        /// <param name="endBit"></param>
        /// <param name="value"></param>
        public static void SaveRegister(ReceiverCard receiverCard, List<Register> registers,
            RGBType rGBType, ushort index, byte startBit, byte endBit, uint value)
        {
            // The card is written first, then the list. Neither return value is checked, so if one
            // target fails its guard and returns null, the other can still be changed.
            WriteReceiverRegister(receiverCard, rGBType, index, startBit, endBit, value);
            WriteRegister(registers, rGBType, index, startBit, endBit, value);
        }


        /// <summary>
        /// 传入需要修改的设备指针，寄存器RBG值，寄存器号范围，修改值，返回修改后的值
        /// 用于要操作多个寄存器的场景
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <param name="rGBType"></param>
        /// <param name="index"></param>
        /// <param name="startBit"></param>
        /// <param name="endBit"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static RegValueGroup[] WriteReceiverRegister(this ReceiverCard receiverCard, RGBType rGBType, ushort index, byte startBit, byte endBit, uint value)
        {
            // The index must be below the number of register groups. A null card also returns null
            // without touching anything.
            if (receiverCard == null || receiverCard.ConstData.ChipRegisterGroups.Count() <= index)
                return null;
            // startBit must be greater than or equal to endBit, for example 15..0. A reversed
            // range leaves the card unchanged and returns null.
            if (startBit < endBit)
                return null;
            // rec refers to the same card, so the edits are made in place on its ConstData.
            ReceiverCard rec = receiverCard;

            // RGB writes Red, Green and Blue but leaves VRed. Any RGBType value without its own
            // case goes to default, which writes all four fields.
            switch (rGBType)
            {
                case RGBType.R:
                    rec.ConstData.ChipRegisterGroups[index].Red = UIntOperationUtils.SetBitsValue(rec.ConstData.ChipRegisterGroups[index].Red, startBit, endBit, value);
                    break;
                case RGBType.G:
                    rec.ConstData.ChipRegisterGroups[index].Green = UIntOperationUtils.SetBitsValue(rec.ConstData.ChipRegisterGroups[index].Green, startBit, endBit, value);
                    break;
                case RGBType.B:
                    rec.ConstData.ChipRegisterGroups[index].Blue = UIntOperationUtils.SetBitsValue(rec.ConstData.ChipRegisterGroups[index].Blue, startBit, endBit, value);
                    break;
                case RGBType.V:
                    rec.ConstData.ChipRegisterGroups[index].VRed = UIntOperationUtils.SetBitsValue(rec.ConstData.ChipRegisterGroups[index].VRed, startBit, endBit, value);
                    break;
                case RGBType.RGB:
                    rec.ConstData.ChipRegisterGroups[index].Red = UIntOperationUtils.SetBitsValue(rec.ConstData.ChipRegisterGroups[index].Red, startBit, endBit, value);
                    rec.ConstData.ChipRegisterGroups[index].Green = UIntOperationUtils.SetBitsValue(rec.ConstData.ChipRegisterGroups[index].Green, startBit, endBit, value);
                    rec.ConstData.ChipRegisterGroups[index].Blue = UIntOperationUtils.SetBitsValue(rec.ConstData.ChipRegisterGroups[index].Blue, startBit, endBit, value);
                    break;
                default:
                    rec.ConstData.ChipRegisterGroups[index].Red = UIntOperationUtils.SetBitsValue(rec.ConstData.ChipRegisterGroups[index].Red, startBit, endBit, value);
                    rec.ConstData.ChipRegisterGroups[index].Green = UIntOperationUtils.SetBitsValue(rec.ConstData.ChipRegisterGroups[index].Green, startBit, endBit, value);
                    rec.ConstData.ChipRegisterGroups[index].Blue = UIntOperationUtils.SetBitsValue(rec.ConstData.ChipRegisterGroups[index].Blue, startBit, endBit, value);
                    rec.ConstData.ChipRegisterGroups[index].VRed = UIntOperationUtils.SetBitsValue(rec.ConstData.ChipRegisterGroups[index].VRed, startBit, endBit, value);
                    break;
            }
            // Returns the card's own group array after the edit, so later changes to it also
            // change the card.
            return rec.ConstData.ChipRegisterGroups;
        }

        /// <summary>
        /// 写入Register寄存器
        /// </summary>
        /// <param name="registers">传入的寄存器指针</param>
        /// <param name="rGBType">RGB信息</param>
        /// <param name="index">索引</param>
        /// <param name="startBit"></param>
        /// <param name="endBit"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static List<Register> WriteRegister(this List<Register> registers, RGBType rGBType, ushort index, byte startBit, byte endBit, uint value)
        {
            // Same guards as on the card side: the index must be below the list count, and
            // startBit must not be below endBit. Otherwise null is returned and nothing is
            // written.
            if (registers == null || registers.Count <= index)
                return null;
            if (startBit < endBit)
                return null;
            // reg is the same list object as registers, so the returned list is the caller's list
            // with the edits applied.
            List<Register> reg = registers;
            // The case layout matches WriteReceiverRegister: RGB covers R, G and B, and default
            // also covers V.
            switch (rGBType)
            {
                case RGBType.R:
                    registers[index].R = UIntOperationUtils.SetBitsValue(registers[index].R, startBit, endBit, value);
                    break;
                case RGBType.G:
                    registers[index].G = UIntOperationUtils.SetBitsValue(registers[index].G, startBit, endBit, value);
                    break;
                case RGBType.B:
                    registers[index].B = UIntOperationUtils.SetBitsValue(registers[index].B, startBit, endBit, value);
                    break;
                case RGBType.V:
                    registers[index].V = UIntOperationUtils.SetBitsValue(registers[index].V, startBit, endBit, value);
                    break;
                case RGBType.RGB:
                    registers[index].R = UIntOperationUtils.SetBitsValue(registers[index].R, startBit, endBit, value);
                    registers[index].G = UIntOperationUtils.SetBitsValue(registers[index].G, startBit, endBit, value);
                    registers[index].B = UIntOperationUtils.SetBitsValue(registers[index].B, startBit, endBit, value);
                    break;
                default:
                    registers[index].R = UIntOperationUtils.SetBitsValue(registers[index].R, startBit, endBit, value);
                    registers[index].G = UIntOperationUtils.SetBitsValue(registers[index].G, startBit, endBit, value);
                    registers[index].B = UIntOperationUtils.SetBitsValue(registers[index].B, startBit, endBit, value);
                    registers[index].V = UIntOperationUtils.SetBitsValue(registers[index].V, startBit, endBit, value);
                    break;
            }
            return reg;
        }

        /// <summary>
        /// 将接收卡寄存器数据，转换为寄存器RegvalueGroup的赋值；
        /// </summary>
        /// <param name="receiver"></param>
        /// <param name="ChipRegister"></param>
        /// <returns></returns>
        public static void ConvertByteArraysToRegValueGroups(this RegValueGroup[] receiver, List<byte[]> ChipRegister)
        {
            // A null list leaves receiver untouched. An empty list writes nothing.
            if (ChipRegister == null)
                return;
            // receiver must hold at least as many groups as there are byte records, and each
            // record at least eight bytes.
            for (int i = 0; i < ChipRegister.Count; i++)
            {
                // Each pair of bytes is little-endian, low byte first. Bytes 0x34, 0x12 give
                // 0x1234; the next pairs give Green, Blue and VRed in turn.
                receiver[i].Red = ChipRegister[i][0] + ((uint)ChipRegister[i][1] << 8);
                receiver[i].Green = ChipRegister[i][2] + ((uint)ChipRegister[i][3] << 8);
                receiver[i].Blue = ChipRegister[i][4] + ((uint)ChipRegister[i][5] << 8);
                receiver[i].VRed = ChipRegister[i][6] + ((uint)ChipRegister[i][7] << 8);
            }
        }

        /// <summary>
        /// 同步接收卡寄存器数据，至寄存器Register
        /// </summary>
        /// <param name="constData"></param>
        /// <param name="Register"></param>
        /// <param name="SelectIndex"></param>
        public static void SyncReceiverCardToRegisterData(ReceiverCardConstData constData, List<RegisterModel> Register, int SelectIndex)
        {
            // Returns silently when either input is null or SelectIndex lies past the last model.
            if (constData == null || Register == null || SelectIndex > Register.Count - 1)
                return;
            try
            {
                // A model with no registers is left as it is.
                if (Register[SelectIndex].Registers != null && Register[SelectIndex].Registers.Count > 0)
                {
                    // Only the overlapping part is copied. With 20 registers and 32 groups, groups
                    // 0 to 19 are written and the rest are ignored on both sides.
                    var len = Math.Min(Register[SelectIndex].Registers.Count, constData.ChipRegisterGroups.Length);
                    for (int i = 0; i < len; i++)
                    {
                        Register[SelectIndex].Registers[i].R = constData.ChipRegisterGroups[i].Red;
                        Register[SelectIndex].Registers[i].G = constData.ChipRegisterGroups[i].Green;
                        Register[SelectIndex].Registers[i].B = constData.ChipRegisterGroups[i].Blue;
                        Register[SelectIndex].Registers[i].V = constData.ChipRegisterGroups[i].VRed;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors such as a null ChipRegisterGroups are logged and not rethrown, so the
                // model may be left partly updated.
                ChipLogger.Instance.Log("",$"SyncReceiverCardToRegisterData Exception={e}");
            }
        }

        /// <summary>
        /// 比较赋值
        /// </summary>
        public static bool Equals(double a, double b, double tolerance = DefaultTolerance)
        {
            // 判断是否为无限大
            if (double.IsInfinity(a) || double.IsInfinity(b)) return a == b;
            // 判断是否为Not a Number
            else if (double.IsNaN(a) && double.IsNaN(b)) return true;
            // 两数相减，判断是否落在偏差的范围内
            else return Math.Abs(a - b) < tolerance;
        }

        /// <summary>
        /// Uses a strict less-than, so a difference exactly equal to the tolerance counts as
        /// unequal, and any NaN input gives false. For example, 1.0f and 1.00005f compare as equal.
        /// </summary>
        public static bool ApproximatelyEqual(float a, float b, float tolerance = 0.0001f)
        {
            return Math.Abs(a - b) < tolerance;
        }

        /// <summary>
        /// Writes bits 15..0 of R, G and B at one index; V is not touched.
        /// </summary>
        public static void SetRegDefaultValue(List<Register> registers, int index, ushort redRegValue, ushort greenRegValue, ushort blueRegValue)
        {
            var regRGB = new List<RGBType>() { RGBType.R, RGBType.G, RGBType.B };
            var regValue = new List<ushort>() { redRegValue, greenRegValue, blueRegValue };

            for (int i = 0; i < regValue.Count; i++)
            {
                // Reassigning registers passes each call's result into the next. If the first
                // write fails its guard, the later calls receive null and write nothing.
                registers = WriteRegister(registers, regRGB[i], (ushort)index, 15, 0, regValue[i]);
            }
        }

        /// <summary>
        /// Gives the same value to all three colours.
        /// </summary>
        public static void SetRegDefaultValue(List<Register> registers, int index, ushort regValue)
        {
            SetRegDefaultValue(registers, index, regValue, regValue, regValue);
        }

        /// <summary>
        /// 给接收卡寄存器赋值
        /// </summary>
        /// <param name="receiver"></param>
        /// <param name="rGBType"></param>
        /// <param name="index"></param>
        /// <param name="startBit"></param>
        /// <param name="endBit"></param>
        /// <param name="value"></param>
        public static void SetSync(this RegValueGroup[] receiver, RGBType rGBType, ushort index, byte startBit, byte endBit, uint value)
        {
            // Unlike WriteReceiverRegister, this method checks neither the index nor the bit
            // order, so a bad index throws. An RGBType value with no case here changes nothing,
            // whereas WriteReceiverRegister writes all four fields for such values.
            switch (rGBType)
            {
                case RGBType.R:
                    receiver[index].Red = UIntOperationUtils.SetBitsValue(receiver[index].Red,
                                                               startBit, endBit, value);
                    break;
                case RGBType.G:
                    receiver[index].Green = UIntOperationUtils.SetBitsValue(receiver[index].Green,
                                                             startBit, endBit, value);
                    break;
                case RGBType.B:
                    receiver[index].Blue = UIntOperationUtils.SetBitsValue(receiver[index].Blue,
                                                            startBit, endBit, value);
                    break;
                case RGBType.V:
                    receiver[index].VRed = UIntOperationUtils.SetBitsValue(receiver[index].VRed,
                                                             startBit, endBit, value);
                    break;
                case RGBType.RGB:
                    receiver[index].Red = UIntOperationUtils.SetBitsValue(receiver[index].Red,
                                                            startBit, endBit, value);
                    receiver[index].Green = UIntOperationUtils.SetBitsValue(receiver[index].Green,
                                                              startBit, endBit, value);
                    receiver[index].Blue = UIntOperationUtils.SetBitsValue(receiver[index].Blue,
                                                             startBit, endBit, value);
                    break;
            }
        }

        /// <summary>
        /// 拷贝当前接收卡寄存器（其他存储用）
        /// </summary>
        /// <param name="regValueGroups"></param>
        /// <returns></returns>
        public static RegValueGroup[] CopyRegValueGroup(this RegValueGroup[] regValueGroups)
        {
            // Each slot holds the value returned by Clone, not the original reference. A null
            // element in the source throws.
            RegValueGroup[] rc = new RegValueGroup[regValueGroups.Length];
            for (int i = 0; i < regValueGroups.Length; i++)
            {
                rc[i] = regValueGroups[i].Clone();
            }
            return rc;
        }

        /// <summary>
        /// 拷贝部分寄存器
        /// </summary>
        /// <param name="regValueGroups"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static RegValueGroup[] CopyRegValueGroup(this RegValueGroup[] regValueGroups, int length)
        {
            // length must not exceed the source length or indexing throws. A length of 0 returns
            // an empty array.
            RegValueGroup[] rc = new RegValueGroup[length];
            for (int i = 0; i < length; i++)
            {
                rc[i] = regValueGroups[i].Clone();
            }
            return rc;
        }

        #region 其他

        /// <summary>
        /// Derives a supplementary DCLK unit count from the blank time and register fields of
        /// groups 1, 2 and 4. The result is never below 2.
        /// </summary>
        public static int GetDCLKUNIT(ReceiverCardConstData _receiverCard)
        {

            // The blank time is divided by 8 and by the DCLK unit cycle, then rounded up. A blank
            // time of 800 with a cycle of 4 gives 25.
            double BR_80 = Math.Ceiling(_receiverCard.DecodeParamCBB.BlankTimeSend / 8f /
                (float)_receiverCard.CapabilityParam.DclkUnitCycle * 1f);
            // Bits 9..0 of group 1 Red, plus 1.
            uint REG_19_9_0 = UIntOperationUtils.GetBitsValue(_receiverCard.ChipRegisterGroups[1].Red, 9, 0) + 1;
            // A zero field is treated as 1, so the division below never divides by zero.
            uint GCLK_Unit = UIntOperationUtils.GetBitsValue(_receiverCard.ChipRegisterGroups[4].Red, 6, 0) == 0 ? 1 :
                UIntOperationUtils.GetBitsValue(_receiverCard.ChipRegisterGroups[4].Red, 6, 0);
            uint REG_29_10_7 = UIntOperationUtils.GetBitsValue(_receiverCard.ChipRegisterGroups[4].Red, 11, 7);
            // The factor is 2 raised to (3 minus the field in bits 13..12). A field of 0 gives 8
            // and a field of 3 gives 1.
            double REG_OPD_SCK_RATIO = Math.Pow(2.0, (3 - UIntOperationUtils.GetBitsValue(_receiverCard.ChipRegisterGroups[4].Red, 13, 12)));
            uint REG_30_10_8 = UIntOperationUtils.GetBitsValue(_receiverCard.ChipRegisterGroups[2].Red, 10, 8) + 1;
            // The product of the fields is divided by GCLK_Unit and floored, then subtracted from
            // BR_80, with 2 as the floor. With BR_80 25, fields 10, 2, 1, a factor of 4 and GCLK
            // 1, the product is 80 and 25 - 80 < 2, so the result is 2. With REG_29_10_7 at 0, the
            // product is 0 and the result is 25.
            double SupplyDCLKUNIT = (BR_80 - Math.Floor(REG_19_9_0 * 1.0 * REG_29_10_7 * REG_30_10_8 * REG_OPD_SCK_RATIO / GCLK_Unit)) >= 2 ?
                BR_80 - Math.Floor(REG_19_9_0 * 1.0 * REG_29_10_7 * REG_30_10_8 * REG_OPD_SCK_RATIO / GCLK_Unit) : 2;
            // Both branches are already whole numbers, so the cast loses nothing.
            return (int)SupplyDCLKUNIT;

        }

        #endregion
    }
}
