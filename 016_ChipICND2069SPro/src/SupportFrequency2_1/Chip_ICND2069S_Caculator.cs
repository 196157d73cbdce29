/*
 * Derives a receiver card's scan-timing capability values from its constants and chip register
 * fields, then writes them back into CapabilityParam. UpdateCapability is the entry point. It
 * first caches the card, field period and clock constants through SetPreNumer, then calls the Get
 * methods in a fixed order. Results pass between steps through shared fields:
 * GetGclkUnitNumPerScan sets _gclkUnitNumPerScan, which GetRefNumPerVs reads. GetRefNumPerVs sets
 * _refNumPerVs, which GetTotalGclkUnitNumPerScan and GetBrightEfficiency read. Calling these out
 * of order works on zero or stale field values.
 */
using System;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Chip_ICND2069S_Pro.SupportFrequency;
using Common.Log;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;

namespace Chip_ICND2069S_Pro.SupportFrequency2_1
{
    internal class Chip_ICND2069S_Caculator : IUpdateCapability, ICommonCaculator
    {
        #region 构造

        public Chip_ICND2069S_Caculator()
        {
            
        }

        #endregion
        #region 成员变量

        private ReceiverCard _receiverCard;
        private float _fieldWaitTime;
        protected int _maxUnitNumPerScan;
        private byte _dclkUnitCycle = 0;
        private int _scanCount = 0;
        private float _fieldPeriod = 0f;
        private int _refNumPerVs = 0;
        private int _shiftNumPerSubField = 0;
        private int _blackingTime = 0;
        protected float _blankOptPreSet = 0f;
        protected int _totalUnitNumPerSubField = 0;
        protected int _gclkUnitNumPerScan = 0;
        private int _lineOpUnitNumPerScan = 0;
        #endregion

        #region 方法
        /// <summary>
        /// 周期、扫描类型、时钟频率
        /// </summary>
        public void SetPreNumer(ReceiverCard scanBdProperty, float vsFreq)
        {
            _receiverCard = scanBdProperty;
            _fieldWaitTime = 0.1f;
            // UpdateCapability overwrites this value right after SetPreNumer returns, so the shift
            // count read here is replaced before anything uses it.
            _shiftNumPerSubField = (int)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            // Turns the field rate into a period in milliseconds, e.g. 60 Hz gives 16.667.
            _fieldPeriod = 1000f / vsFreq;
            // Only the first module's scan type is used for the whole card.
            _scanCount = (int)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            _dclkUnitCycle = (byte)_receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            _refNumPerVs = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            // Rounds up, e.g. BlankTime 10 with a cycle of 4 gives 3.
            _blackingTime = (int)Math.Ceiling((double)_receiverCard.ConstData.DecodeParamCBB.BlankTime / (double)_dclkUnitCycle);
            // Scaled by 1/1000 so it can be subtracted from _fieldPeriod in GetRefNumPerVs and
            // GetTotalGclkUnitNumPerScan.
            _blankOptPreSet = _receiverCard.ConstData.CapabilityParam.BlankOptPreSet / 1000f;
            _lineOpUnitNumPerScan = GetLineOpUnitNumPerScan(_receiverCard);
        }

        public float GetBrightEfficiency()
        {
            // Bits 7..6 of group 12 and all 8 bits of group 5 form a 10-bit count (gclkHigh * 256
            // + gclkLow, at most 1023), the same pair GetMaxGamma uses.
            int gclkHigh = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[12].Red, 7, 6);
            int gclkLow = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0);
            int clockNumerator = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[3].Red, 4, 0);
            int clockDivider = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Red, 4, 0);
            int clockMultiplier = Chip_ICND2069S_Capability.RegValueToGclkFreqN((byte)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[4].Red, 1, 0));
            float clockRatio = (float)((double)clockNumerator / (double)(clockDivider * clockMultiplier));
            // Example: count 1000, ratio 1, 32 scans, _refNumPerVs 4, cycle 2 and a 16.667 ms
            // field give 1000*32*4*8*2 / 16.667e6 ≈ 0.123.
            return (float)((gclkHigh * 256 + gclkLow) / clockRatio * _scanCount * _refNumPerVs * 8f * _dclkUnitCycle / (_fieldPeriod * Math.Pow(10d, 6d)));
        }

        public int GetGclkNumPerScan(ReceiverCard receiverCard)
        {
            throw new NotSupportedException();
        }

        public int GetGclkUnitNumPerScan(ReceiverCard receiverCard)
        {
            int gclkLow = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[12].Red, 5, 0);
            int gclkHigh = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[12].Red, 7, 6);
            int gclkBase = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0);
            int reg6Value = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[6].Red, 5, 0);
            int reg11Value = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[11].Red, 5, 0);
            int reg13Value = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[13].Red, 5, 0);
            // Sums six register fields plus the constants 4 and 2, so all-zero registers give 6.
            // The result is also cached for GetRefNumPerVs.
            _gclkUnitNumPerScan = 4 + gclkLow + gclkHigh * 256 + gclkBase + reg6Value + reg11Value + reg13Value + 2;
            return _gclkUnitNumPerScan;
        }

        public int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            try
            {
                int clockNumerator = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[3].Red, 4, 0);
                int clockDivider = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 4, 0);
                int clockMultiplier = Chip_ICND2069S_Capability.RegValueToGclkFreqN((byte)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 1, 0));
                float clockRatio = (float)((double)clockNumerator / (double)(clockDivider * clockMultiplier));
                // Example: at 60 Hz with a 0.5 preset, (16.667 - 0.5 - 0.1) * 125000 ≈ 2,008,333.
                float availableTime = 125f * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000f;
                float fixedTime = 26 * _dclkUnitCycle + 2 * _dclkUnitCycle;
                // One scan line costs its clock units scaled by the ratio, plus 5 fixed units and
                // the line-op units, all times the cycle. Example: (1000/1 + 5 + 5) * 2 = 2020.
                float scanTime = (_gclkUnitNumPerScan / clockRatio + 1f + 4f + _lineOpUnitNumPerScan) * _dclkUnitCycle;
                float refreshGapTime = 2 * _dclkUnitCycle;
                // Continuing the example with 32 scans: (2,008,333 - 56) / (2020*32 + 4) ≈ 31.07,
                // which truncates to 31.
                _refNumPerVs = (int)((availableTime - fixedTime) / (scanTime * _scanCount + refreshGapTime));

                // When bit 0 of group 43 is set, the count is rounded down to even (31 becomes 30)
                // and capped at 256. Otherwise it is only capped at 128.
                if (UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[43].Red, 0, 0) == 1)
                {
                    _refNumPerVs = _refNumPerVs / 2 * 2;
                    _refNumPerVs = _refNumPerVs > 256 ? 256 : _refNumPerVs;
                }
                else
                {
                    _refNumPerVs = _refNumPerVs > 128 ? 128 : _refNumPerVs;
                }

                return _refNumPerVs;
            }
            catch (DivideByZeroException ex)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "ICND2069S芯片计算参数错误",
                    Content = "Function = GetRefNumPerVs, Exception=" + ex.StackTrace,
                    ErrLevel = ErrLevel.Error
                });
                // A 0 here makes GetTotalGclkUnitNumPerScan take its own logged zero path.
                return 0;
            }
        }

        public byte GetGrayDepth(ReceiverCard receiverCard)
        {
            // Picks the smallest bit count from 11 to 16 whose power of two exceeds maxGamma. For
            // example, 3000 gives 12 and 65535 gives 16.
            uint maxGamma = receiverCard.ConstData.CapabilityParam.MaxGamma;
            byte grayDepth;
            if (maxGamma < 2048)
            {
                grayDepth = 11;
            }
            else if (maxGamma < 4096)
            {
                grayDepth = 12;
            }
            else if (maxGamma < 8192)
            {
                grayDepth = 13;
            }
            else if (maxGamma < 16384)
            {
                grayDepth = 14;
            }
            else if (maxGamma < 32768)
            {
                grayDepth = 15;
            }
            else
            {
                grayDepth = 16;
            }
            return grayDepth;
        }

        public int GetM1TranCntNum()
        {
            throw new NotSupportedException();
        }

        public int GetM2TranCntNum()
        {
            throw new NotSupportedException();
        }

        public int GetTotalGclkUnitNumPerScan()
        {
            try
            {
                float availableTime = 125f * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000f;
                float fixedTime = 28 * _dclkUnitCycle;
                float refreshGapTime = 2 * _dclkUnitCycle;
                // Float division by zero yields infinity instead of throwing, so the zero case is
                // raised explicitly to reach the logging path.
                if (_refNumPerVs == 0)
                {
                    throw new DivideByZeroException();
                }
                // Inverts the GetRefNumPerVs budget to get the clock units that fit in one scan.
                // Example: ((2,008,277 / 30) - 4) / (32*2) ≈ 1045.9, which truncates to 1045, and
                // minus 5 line-op units gives 1040.
                return (int)(((availableTime - fixedTime) / _refNumPerVs - refreshGapTime) / (_scanCount * _dclkUnitCycle)) - _lineOpUnitNumPerScan;
            }
            catch (DivideByZeroException ex)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "ICND2069S芯片计算参数错误",
                    Content = "Function = GetTotalGclkUnitNumPerScan, Exception=" + ex.StackTrace,
                    ErrLevel = ErrLevel.Error
                });
                return 0;
            }
        }

        public int GetTotalUnitNumPerSubfield()
        {
            try
            {
                // Unlike the other two budgets, the blank preset is not subtracted here.
                float availableTime = 125f * (_fieldPeriod - _fieldWaitTime) * 1000f;
                float shiftTime = (48 + _shiftNumPerSubField * 5) * _dclkUnitCycle;
                float refreshGapTime = 2 * _dclkUnitCycle;
                // Example: 16.567 ms gives 2,070,875. With shift count 10 and cycle 2, the shift
                // time is 196. ((2,070,875 - 196) / 32 - 4) / 32 ≈ 2022. The field is kept for
                // _maxUnitNumPerScan.
                _totalUnitNumPerSubField = (int)(((availableTime - shiftTime) / _scanCount - refreshGapTime) / (16 * _dclkUnitCycle));
                return _totalUnitNumPerSubField;
            }
            catch (DivideByZeroException ex)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "ICND2069S芯片计算参数错误",
                    Content = "Function = GetTotalUnitNumPerSubField, Exception=" + ex.StackTrace,
                    ErrLevel = ErrLevel.Error
                });
                return 0;
            }
        }

        /// <summary>
        /// param[0] must be a ReceiverCard and param[1] a boxed float, otherwise the casts throw.
        /// Returns true whenever no exception escapes.
        /// </summary>
        public object UpdateCapability<T>(params object[] param)
        {
            _receiverCard = (ReceiverCard)param[0];
            float vsFreq = (float)param[1];
            SetPreNumer(_receiverCard, vsFreq);
            _shiftNumPerSubField = ChipCaculatorHelper.GetShiftUnitCount(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint)_shiftNumPerSubField;
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)GetTotalUnitNumPerSubfield();
            // Reads the field stored by the call on the previous line, so these two lines keep
            // their order.
            _maxUnitNumPerScan = _totalUnitNumPerSubField - 3;
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)GetGclkUnitNumPerScan(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)GetRefNumPerVs(_receiverCard);
            // The cast to ushort keeps only the low 16 bits of the result.
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)GetTotalGclkUnitNumPerScan();
            // GetMaxGamma reads the RefNumPerVs written two lines above, and GrayDepth on the next
            // line reads this MaxGamma, so these three lines keep their order.
            _receiverCard.ConstData.CapabilityParam.MaxGamma = GetMaxGamma(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)GetGrayDepth(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = GetBrightEfficiency();
            return true;
        }

        #endregion


        #region ChipCommon.Interface.ICommonCaculator成员

        public int GetLineOpUnitNumPerScan(ReceiverCard receiverCard)
        {
            try
            {
                int clockNumerator = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[3].Red, 4, 0);
                int clockDivider = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 4, 0);
                int clockMultiplier = Chip_ICND2069S_Capability.RegValueToGclkFreqN((byte)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 1, 0));
                float clockRatio = (float)((double)clockNumerator / (double)(clockDivider * clockMultiplier));
                // Reads DclkUnitCycle from CapabilityParam directly instead of the cached field,
                // so it does not depend on SetPreNumer having run.
                int blankUnitCount = (int)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / (double)receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
                // Example: BlankTime 20 and cycle 2 give 10 blank units. A clock ratio of 1
                // subtracts 3 + 4, leaving 3.
                int lineOpUnitNum = (int)(blankUnitCount - (3d + Math.Floor((double)(4f / clockRatio))));
                // A result below 2 is raised to 2, but the exception path below returns 0.
                lineOpUnitNum = lineOpUnitNum >= 2 ? lineOpUnitNum : 2;
                return lineOpUnitNum;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "公式计算异常",
                    Content = "Function = GetLineOpUnitNumPerScan, ex = $" + ex.StackTrace,
                    ErrLevel = ErrLevel.Error
                });
                return 0;
            }
        }
        #endregion
        #region 私有方法

        private static uint GetMaxGamma(ReceiverCard receiverCard)
        {
            int gclkHigh = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[12].Red, 7, 6);
            int gclkLow = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0);
            // uint times int is computed as long, so the product cannot overflow before the cap.
            // Example: 30 * 1000 = 30000 is kept, while 256 * 1023 is capped to 65535.
            long maxGamma = receiverCard.ConstData.CapabilityParam.RefNumPerVs * (gclkHigh * 256 + gclkLow);
            return (uint)(maxGamma > 65535 ? 65535 : maxGamma);

        }
        #endregion
    }
}
