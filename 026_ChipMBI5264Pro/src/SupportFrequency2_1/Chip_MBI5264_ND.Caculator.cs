/*
 * Derives the chip's timing capability values from a receiver card's register groups and a
 * vertical-sync frequency, and writes them back into the card's CapabilityParam. UpdateCapability
 * is the entry point. It stores the card and has SetPreNumer cache the scan count, field period,
 * clock cycles, blank time and the M, N and Div fields taken from register group 12. It then calls
 * the Get methods in a fixed order. That order matters because the methods share cached fields:
 * GetGclkUnitNumPerScan reads _gclkNumPerScan, and GetTotalGclkUnitNumPerScan and
 * GetBrightEfficiency read the _refNumPerVs that GetRefNumPerVs overwrites.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Log;
using Nova.DMLayer.Common.ManagerUnits.Configures;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Common.Protocol;

namespace Chip_MBI5264_Pro.SupportFrequency2_1
{
    using ChipCommon.Helper;
    using System.Windows;
    using System.Windows.Threading;

    internal class Chip_MBI5264_ND_Caculator : IUpdateCapability, ICommonCaculator
    {
        private byte _dclkUnitCycle = 0;
        private ReceiverCard _receiverCard;
        private int _scanCount = 0;
        private int _lineOpUnitNumber = 0;
        private float _fieldPeriod = 0;
        private int _refNumPerVs = 0;
        protected int _gclkNumPerScan;
        private int _shiftNumPerSubField = 0;
        private int _blackingTime = 0;
        /// <summary>
        /// Lookup rows of (gray depth, subfield count, RefNumPerVs value, GCLK count per scan).
        /// GetRefNumPerVs reads the third item and GetGclkNumPerScan reads the fourth.
        /// </summary>
        private List<Tuple<int, int, int, int>> _refnumList = new List<Tuple<int, int, int, int>>();
        private int _graytemp;
        private int _subtemp;
        /// <summary>
        /// _graytemp and _subtemp are read from the _receiverCard field before scanBdProperty is
        /// assigned, so that field must already hold the card, as UpdateCapability arranges.
        /// </summary>
        public void SetPreNumer(ReceiverCard scanBdProperty, float vsFreq)
        {
            _refnumList = new List<Tuple<int, int, int, int>>
            {
                new Tuple<int, int, int, int>(13, 1, 16, 512),
                new Tuple<int, int, int, int>(13, 2, 32, 256),
                new Tuple<int, int, int, int>(14, 1, 32, 512),
                new Tuple<int, int, int, int>(14, 2, 64, 256),
                new Tuple<int, int, int, int>(15, 1, 32, 1024),
                new Tuple<int, int, int, int>(15, 2, 64, 512),
                new Tuple<int, int, int, int>(16, 1, 64, 1024),
                new Tuple<int, int, int, int>(16, 2, 128, 512)
            };
            // Two register bits form a value from 0 to 3 that is subtracted from 16, giving 13 to
            // 16, the range the table covers. For example, group 0 bit 7 = 1 and group 1 bit 14 =
            // 1 give 16 − 3 = 13.
            _graytemp = 16 - (int)(UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Red, 7, 7) + (UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[1].Red, 14, 14) << 1));
            _subtemp = (int)_receiverCard.ConstData.CapabilityParam.SubFields;
            _receiverCard = scanBdProperty;
            _shiftNumPerSubField = (int)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            // Field period in milliseconds: 60 Hz gives about 16.67.
            _fieldPeriod = 1000.0f / vsFreq;
            _scanCount = (int)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            _dclkUnitCycle = (byte)_receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            _receiverCard.ConstData.CapabilityParam.GclkUnitCycle = _receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            _refNumPerVs = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            // Blank time in DCLK unit cycles, rounded up: a BlankTime of 100 with a cycle of 8
            // gives 12.5, which becomes 13.
            _blackingTime = (int)Math.Ceiling((double)_receiverCard.ConstData.DecodeParamCBB.BlankTime / _dclkUnitCycle);
            _lineOpUnitNumber = GetLineOpUnitNumPerScan(_receiverCard);
            M = UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[12].Red, 13, 7);
            N = UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[12].Red, 6, 2);
            // Bits 1..0 select a power-of-two divider: 0 gives 8 and 3 gives 1.
            Div = (UInt32)(Math.Pow(2, 3 - UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[12].Red, 1, 0)));
        }
        UInt32 M, N, Div;
        public float GetBrightEfficiency()
        {
            // The product gclk × N × Div / M is computed in integer arithmetic, so the quotient is
            // truncated before the float scaling, and an M of 0 throws DivideByZeroException. The
            // result is then scaled by scan count, RefNumPerVs and 8 × DCLK cycle, and divided by
            // field period × 10^6.
            return (float)(((_gclkNumPerScan * N * Div / M) * _scanCount * _refNumPerVs * 8f * _dclkUnitCycle) / (_fieldPeriod * Math.Pow(10, 6.0)));
        }
        /// <summary>
        /// Returns 256 when the list is null, when no row matches the cached gray depth and
        /// subfield count, or when the row holds 0. For example, gray 15 with 2 subfields gives
        /// 512. The argument is not read.
        /// </summary>
        public int GetGclkNumPerScan(ReceiverCard receiverCard)
        {
            if (_refnumList == null)
                return 256;

            var refnum = _refnumList.FirstOrDefault(item => item.Item1 == _graytemp && item.Item2 == _subtemp);
            var gclkNumPerScan = refnum == null ? 0 : refnum.Item4;
            return gclkNumPerScan == 0 ? 256 : gclkNumPerScan;
        }
        public int GetGclkUnitNumPerScan(ReceiverCard receiverCard)
        {
            UInt32 GCLK_CLOCK = UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[10].Red, 9, 0);
            UInt32 GCLK_CLOCK1 = UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[11].Red, 9, 0);
            UInt32 GCLK_DELAY = UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[7].Red, 4, 0);
            // Adds the three register delay fields to _gclkNumPerScan, which must already be set,
            // then scales the sum by N × Div / M in integer arithmetic. For example, a sum of 600
            // with N 4, Div 2 and M 8 gives 300.
            return (int)Math.Ceiling(((GCLK_CLOCK + GCLK_CLOCK1 + GCLK_DELAY) + _gclkNumPerScan) * N * Div / M * 1.0);
        }

        public byte GetGrayDepth(ReceiverCard receiverCard)
        {
            return 0;
        }

        public int GetM1TranCntNum()
        {
            return 3;
        }

        public int GetM2TranCntNum()
        {
            return 3;
        }

        public int GetLineOpUnitNumPerScan(ReceiverCard receiverCard)
        {
            // Also refreshes _dclkUnitCycle and _blackingTime from the given card, and decodes its
            // own local M, N and Div rather than using the fields.
            _dclkUnitCycle = (byte)receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            _blackingTime = (int)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / _dclkUnitCycle);
            UInt32 GCLK_CLOCK1 = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[11].Red, 9, 0);
            UInt32 M = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[12].Red, 13, 7);
            UInt32 N = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[12].Red, 6, 2);
            UInt32 Div = (UInt32)(Math.Pow(2, 3 - UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[12].Red, 1, 0)));
            double opper9M = GCLK_CLOCK1 * N * Div / M * 1.0;
            double blankopper = _blackingTime - Math.Floor(opper9M);
            // Blank time minus the truncated, scaled GCLK_CLOCK1 term, never below 2. A blank of
            // 20 and a term of 15 give 5; a blank of 10 and a term of 15 give 2.
            return (int)(blankopper >= 2 ? blankopper : 2);
        }

        public int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            if (_refnumList == null)
                return 128;
            var refnum = _refnumList.FirstOrDefault(item => item.Item1 == _graytemp && item.Item2 == _subtemp);
            // Overwrites _refNumPerVs, replacing the value SetPreNumer copied from
            // CapabilityParam. It falls back to 128 when there is no row or the row holds 0.
            _refNumPerVs = refnum == null || refnum.Item3 == 0 ? 128 : refnum.Item3;
            return _refNumPerVs;

        }

        public int GetTotalGclkUnitNumPerScan()
        {
            // Usable field length: the field period minus BlankOptPreSet/1000 and 0.1 ms, times
            // 125 000. At 60 Hz with a preset of 0 this is about 2 070 833.
            var totalUnit = 125 * (_fieldPeriod - _receiverCard.ConstData.CapabilityParam.BlankOptPreSet * 0.001f - 0.1f) * 1000;
            // Fixed per-field overhead. With a DCLK cycle of 4, ceil(7000/32) = 219 and (16 + 219
            // + 4) × 4 = 956.
            var unitNum = (float)(16 + Math.Ceiling(7000.0 / (8 * _dclkUnitCycle)) + 2 + 2) * _dclkUnitCycle;
            var dwSubHead = 2 * _dclkUnitCycle;
            // Spreads the remaining units over the refreshes, removes the per-refresh header,
            // divides by scan count and DCLK cycle, and subtracts the line-op units. The caller
            // casts the result to ushort.
            return (int)(((totalUnit - unitNum) / _refNumPerVs - dwSubHead) / _scanCount / _dclkUnitCycle
               - _lineOpUnitNumber);
        }

        public int GetTotalUnitNumPerSubfield()
        {
            var totalUnit = 125 * (_fieldPeriod - _receiverCard.ConstData.CapabilityParam.BlankOptPreSet * 0.001f - 0.1f) * 1000;
            var unitNum = (32f + _shiftNumPerSubField + 2f) * _dclkUnitCycle / 2f;
            var dwSubHead = (2 * _dclkUnitCycle) / 2;
            // The divisor 16 × DCLK / 2 is integer arithmetic, so a cycle of 4 gives 32.
            return (int)(((totalUnit - unitNum) / _scanCount - dwSubHead) / (16 * _dclkUnitCycle / 2));

        }

        public object UpdateCapability<T>(params object[] param)
        {
            if (param == null || param.Length < 2)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "MBI5264_ND传参错误",
                    Content = "Function = UpdateCapability",
                    ErrLevel = ErrLevel.FatalError
                });
                return null;
            }
            _receiverCard = (ReceiverCard)param[0];
            // Unboxing needs a boxed float; a boxed double throws InvalidCastException.
            var vsFreq = (float)param[1];
            SetPreNumer(_receiverCard, vsFreq);
            // Replaces the shift count that SetPreNumer read with the helper's value, before
            // GetTotalUnitNumPerSubfield uses it.
            _shiftNumPerSubField = ChipCaculatorHelper.GetShiftUnitCount(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint)_shiftNumPerSubField;
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)GetTotalUnitNumPerSubfield();
            // Must run before GetGclkUnitNumPerScan, which reads this field. GetRefNumPerVs must
            // in turn run before the total and brightness calculations that read _refNumPerVs.
            _gclkNumPerScan = GetGclkNumPerScan(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)GetGclkUnitNumPerScan(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)GetRefNumPerVs(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)GetTotalGclkUnitNumPerScan();
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = GetBrightEfficiency();
            _receiverCard.ConstData.CapabilityParam.GclkUnitCycle = _receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            return true;
        }
    }
}
