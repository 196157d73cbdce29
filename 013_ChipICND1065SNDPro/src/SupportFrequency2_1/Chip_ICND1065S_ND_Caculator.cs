/*
 * Derives timing capability values for an ICND1065S_ND driver chip from a receiver card's chip
 * register groups and constant data, and writes them into the card's CapabilityParam.
 * UpdateCapability is the entry point. It runs SetPreNumer to cache the field period, scan count,
 * DCLK unit cycle and blanking values. It then calls the Get methods in a fixed order, because
 * each one reads fields set by the step before. The chain ends with refresh count, gray depth and
 * bright efficiency, plus OE extension times when scan P615 support is on. Several methods log and
 * return 0 when their calculation throws.
 */
using System;
using ChipCommon.Interfaces;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Utilities;
using ChipCommon.Helper;
using Common.Controls;
using Common.Params;
using System.Linq;

namespace Chip_ICND1065S_ND_Pro.SupportFrequency2_1
{
    /// <summary>
    /// Results are kept in fields between calls, so an instance holds the values from the last
    /// UpdateCapability run, and most Get methods read those fields rather than the card.
    /// </summary>
    internal class Chip_ICND1065S_ND_Caculator: IUpdateCapability,ICommonCaculator
    {
        private ReceiverCard _receiverCard;
        /// <summary>
        /// Set from GetGclkNumPerScanfloat in UpdateCapability and read within this class only by
        /// GetBrightEfficiency.
        /// </summary>
        protected float _gclkNumPerScan = 0;
        private float _fieldWaitTime = 0;//ICND1065S_ND的场消隐时间为0.1
        private float _R;  //DCLK-GCLK窄脉冲倍数
        protected int _maxUnitNumPerScan;//描点计算单元数的最大值
        /// <summary>
        /// Set by GetRefNumPerVs to _refNumPerVs minus one; GetGrayDepth multiplies by this value
        /// plus one.
        /// </summary>
        private int _littleRefNumPerVs;
        /// <summary>
        /// Cast to byte in SetPreNumer; it scales unit counts in every timing formula below.
        /// </summary>
        private byte _dclkUnitCycle = 0;
        private int _scanCount = 0;
        /// <summary>
        /// Field period in milliseconds, 1000 / vsFreq; a rate of 60 gives about 16.667.
        /// </summary>
        private float _fieldPeriod = 0;
        /// <summary>
        /// Starts from CapabilityParam.RefNumPerVs in SetPreNumer and is replaced by GetRefNumPerVs
        /// with a value clamped to 1..128.
        /// </summary>
        private int _refNumPerVs = 0;
        private int _shiftNumPerSubField = 0;
        protected int _gclkNumPerRef = 0;
        /// <summary>
        /// BlankTime in DCLK units, rounded up; read by GetT1.
        /// </summary>
        private int _blackingTime = 0;
        /// <summary>
        /// Computed once in SetPreNumer; it is at least 2 unless that calculation threw, in which
        /// case it is 0.
        /// </summary>
        private int _lineOpUnitNumPerScan = 0;
        /// <summary>
        /// BlankOptPreSet divided by 1000, subtracted from the field period in the refresh and
        /// total-GCLK formulas.
        /// </summary>
        protected float _blankOptPreSet = 0;
        /// <summary>
        /// Cached by GetTotalUnitNumPerSubfield; UpdateCapability derives _maxUnitNumPerScan from
        /// it.
        /// </summary>
        protected int _totalUnitNumPerSubField = 0;
        /// <summary>
        /// Written by GetGclkUnitNumPerScan and read by GetRefNumPerVs, so that call must come
        /// first.
        /// </summary>
        protected int _gclkUnitNumPerScan = 0;

        public int LittleRefNumPerVs
        {
            get { return _littleRefNumPerVs; }
        }

        /// <summary>
        /// Caches card constants for the later formulas. When the card or its module list is null
        /// or empty, it returns without touching any field, so earlier values stay in place. The
        /// scan count comes from the first module only.
        /// </summary>
        public void SetPreNumer(ReceiverCard scanBdProperty, float vsFreq)
        {
            if ( scanBdProperty == null || scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos == null 
                || scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos.Length == 0) return;
            _receiverCard = scanBdProperty;
            _fieldWaitTime = (float)0.1;
            _shiftNumPerSubField = (int)scanBdProperty.ConstData.CapabilityParam.ShiftUnitCount;
            _fieldPeriod = 1000 / vsFreq;
            _scanCount = (int)scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            _dclkUnitCycle = (byte)scanBdProperty.ConstData.CapabilityParam.DclkUnitCycle;
            _refNumPerVs = (int)scanBdProperty.ConstData.CapabilityParam.RefNumPerVs;
            // Example: BlankTime 200 with DclkUnitCycle 8 gives ceil(25.0) = 25 units.
            _blackingTime = (int)Math.Ceiling((double)scanBdProperty.ConstData.DecodeParamCBB.BlankTime / _dclkUnitCycle);
            _blankOptPreSet = scanBdProperty.ConstData.CapabilityParam.BlankOptPreSet / 1000f;
            // Needs only the card, not the cached fields, and computes its own PMN ratio instead
            // of using _R.
            _lineOpUnitNumPerScan = GetLineOpUnitNumPerScan(_receiverCard);
        }

        /// <summary>
        /// GCLKs per scan × scan count × refreshes per field × 8 × DCLK cycle, divided by the field
        /// period × 10^6; _gclkNumPerScan and _refNumPerVs must already be set.
        /// </summary>
        public float GetBrightEfficiency()
        {
            return (float)(_gclkNumPerScan * _scanCount * _refNumPerVs * 8f * _dclkUnitCycle / (_fieldPeriod * Math.Pow(10, 6)));
        }

        public int GetGclkNumPerScan(ReceiverCard receiverCard)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Bits 7..0 of the red value in register group 5, times 4, divided by the PMN ratio in _R,
        /// which must be set first. Example: 64 with _R 1 gives 256.
        /// </summary>
        public float GetGclkNumPerScanfloat(ReceiverCard receiverCard)
        {
            return ((float)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0) * 4) / _R;
        }

        /// <summary>
        /// Each colour gets ceil(sum / _R + 1) + 3, where sum = 4 + 2·group8 + 4·group5 + 2·group9
        /// + 2·group7 fields; the largest of red, green and blue is cached and returned. Example:
        /// fields 1, 64, 1, 1 with _R 1 give 266 / 1 + 1 = 267, plus 3 gives 270.
        /// </summary>
        public int GetGclkUnitNumPerScan(ReceiverCard receiverCard)
        {
            int xxDRedValue2 = (int) UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[8].Red, 4, 0);
            int dclkRedValue = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0);
            int xxDcbRedValue = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[9].Red, 3, 0);
            int xxDdeRedValue = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[7].Red, 4, 0);

            int xxDGreenValue2 = (int) UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[8].Green, 4, 0);
            int dclkGreenValue = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Green, 7, 0);
            int xxDcbGreenValue = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[9].Green, 3, 0);
            int xxDdeGreenValue = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[7].Green, 4, 0);

            int xxDBlueValue2 = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[8].Blue, 4, 0);
            int dclkBlueValue = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Blue, 7, 0);
            int xxDcbBlueValue = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[9].Blue, 3, 0);
            int xxDdeBlueValue = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[7].Blue, 4, 0);


            int redGsn =(int) Math.Ceiling((double)((4f + xxDRedValue2 * 2 + dclkRedValue * 4 + xxDcbRedValue * 2 + xxDdeRedValue * 2) / _R + 1))+3;
            int greenGsn = (int)Math.Ceiling((double)((4f + xxDGreenValue2 * 2 + dclkGreenValue * 4 + xxDcbGreenValue * 2 + xxDdeGreenValue * 2) / _R + 1))+3;
            int blueGsn =(int) Math.Ceiling((double)((4f + xxDBlueValue2 * 2 + dclkBlueValue * 4 + xxDcbBlueValue * 2 + xxDdeBlueValue * 2) / _R + 1))+3;
            _gclkUnitNumPerScan = Math.Max(Math.Max(redGsn, greenGsn), blueGsn);
            return _gclkUnitNumPerScan;
        }

        public byte GetGrayDepth(ReceiverCard receiverCard)
        {
            // Relies on _littleRefNumPerVs from GetRefNumPerVs. Example: 72 and a register value
            // of 64 give 73 × 256 − 1 = 18687, which falls in the 15-bit band.
            int maxGamma = (_littleRefNumPerVs + 1) * ((int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0) * 4) - 1;
            // Capped at 65535 so the value stays within the 16-bit band.
            maxGamma = maxGamma > 65535 ? 65535 : maxGamma;
            int grayDepth;
            if (maxGamma <= 2047)
            {
                grayDepth = 11;
            }
            else if (maxGamma <= 4095)
            {
                grayDepth = 12;
            }
            else if (maxGamma <= 8191)
            {
                grayDepth = 13;
            }
            else if (maxGamma <= 16383)
            {
                grayDepth = 14;
            }
            else if (maxGamma <= 32767)
            {
                grayDepth = 15;
            }
            else if (maxGamma <= 65535)
            {
                grayDepth = 16;
            }
            else
            {
                grayDepth = 16;
            }

            // Besides returning the depth, it stores the capped maximum on the card.
            receiverCard.ConstData.CapabilityParam.MaxGamma = (uint)maxGamma;

            return (byte)grayDepth;
        }

        public int GetM1TranCntNum()
        {
            throw new NotSupportedException();
        }

        public int GetM2TranCntNum()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Fits as many refreshes as possible into the field time left after the preset and wait
        /// time: (t3 − t4) / (t6·scanCount + t7), truncated, then clamped to 1..128; it also sets
        /// _littleRefNumPerVs. Example: period 16.667, preset 0, cycle 8, 100 + 10 units, 32 scans:
        /// (2070833 − 168) / (28160 + 16) ≈ 73.4, giving 73 and 72.
        /// </summary>
        public int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            try
            {
                // Multiplying the remaining milliseconds by 125·1000 lets the field time be
                // compared with the DCLK-cycle terms that follow.
                float t3 = 125 * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000;
                float t4 = 19 * _dclkUnitCycle + 2 * _dclkUnitCycle;
                float t6 = (_gclkUnitNumPerScan + _lineOpUnitNumPerScan) * _dclkUnitCycle;
                float t7 = 2 * _dclkUnitCycle;
                _refNumPerVs = (int)((t3 - t4) / (t6 * _scanCount + t7));
                _refNumPerVs = _refNumPerVs > 128 ? 128 : _refNumPerVs;
                _refNumPerVs = _refNumPerVs < 1 ? 1 : _refNumPerVs;
                _littleRefNumPerVs = _refNumPerVs-1;
                return _refNumPerVs;
            }
            catch (DivideByZeroException ex)
            {
                Common.Log.LogHelper.WriteLog(
                  new Common.Log.MsgInfo()
                      {
                          Caption = "ICND1065S_ND芯片计算参数错误",
                          Content = "Function = GetRefNumPerVs, Exception=" +
                                    ex.StackTrace,
                          ErrLevel = Common.Log.ErrLevel.Normal
                      });
                return 0;
            }
        }

        /// <summary>
        /// Inverse of GetRefNumPerVs: with the refresh count fixed, it gives the GCLK units per
        /// scan that fit, minus the line-operation units. Continuing the example: ((2070665 / 73) −
        /// 16) / 32 / 8 − 10 ≈ 100.7, which becomes 100.
        /// </summary>
        public int GetTotalGclkUnitNumPerScan()
        {
            try
            {
                float t3 = 125 * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000;
                float t4 = 21 * _dclkUnitCycle;
                float t7 = 2 * _dclkUnitCycle;
                return (int)(((t3 - t4) / _refNumPerVs - t7) / _scanCount / _dclkUnitCycle - _lineOpUnitNumPerScan);
            }
            catch (DivideByZeroException ex)
            {
                Common.Log.LogHelper.WriteLog(
                  new Common.Log.MsgInfo()
                      {
                          Caption = "ICND1065S_ND芯片计算参数错误",
                          Content = "Function = GetTotalGclkUnitNumPerScan, Exception=" +
                                    ex.StackTrace,
                          ErrLevel = Common.Log.ErrLevel.Normal
                      });
                return 0;
            }
        }

        /// <summary>
        /// Takes the field time minus the wait time (the preset is not subtracted here) and removes
        /// (51 + 5·shift) DCLK cycles. It spreads the rest over the scans in 16-cycle units and
        /// caches the result. Example: shift 4, cycle 8, 32 scans: ((2070833 − 568) / 32 − 16) /
        /// 128 ≈ 505.3, giving 505.
        /// </summary>
        public int GetTotalUnitNumPerSubfield()
        {
            try
            {
                float t2 = 125 * (_fieldPeriod - _fieldWaitTime) * 1000;
                float t3 = (51 + _shiftNumPerSubField * 5) * _dclkUnitCycle;
                float t7 = 2 * _dclkUnitCycle;
                _totalUnitNumPerSubField = (int)(((t2 - t3) / _scanCount - t7) / (16 * _dclkUnitCycle));
                return _totalUnitNumPerSubField;
            }
            catch (DivideByZeroException ex)
            {
                Common.Log.LogHelper.WriteLog(
                   new Common.Log.MsgInfo()
                       {
                           Caption = "ICND1065S_ND芯片计算参数错误",
                           Content = "Function = GetTotalUnitNumPerSubField, Exception=" +
                                     ex.StackTrace,
                           ErrLevel = Common.Log.ErrLevel.Normal
                       });
                return 0;
            }
        }

        /// <summary>
        /// Ratio N / (M · MDCLKN) from the low bits of the red values in register groups 3, 2 and
        /// 4, where the 2-bit MDCLKN code 3 counts as 4. Example: N 8, M 2, code 3 gives 8 / (2·4)
        /// = 1.
        /// </summary>
        public static float GetPMN(ReceiverCard receiverCard)
        {
            int syPmN = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[3].Red, 4, 0);
            int syPmM = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 4, 0);
            int syMdclkn = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 1, 0);
            syMdclkn = syMdclkn == 3 ? 4: syMdclkn;
            return (float)syPmN / (float)(syPmM * syMdclkn);
        }

        public string GetGclkFreq(ReceiverCard receiverCard, float dclkFreq)
        {
            // Formats the GCLK frequency with two decimals and an MHz suffix; for example, 25 ×
            // 0.5 gives 12.50MHz.
            return (dclkFreq * GetPMN(receiverCard)).ToString("f2") + "MHz";
        }

        public float GetGclkFreqNum(ReceiverCard receiverCard, float dclkFreq)
        {
            
                var temp = dclkFreq * GetPMN(receiverCard);
                return temp;
        }

        /// <summary>
        /// A non-positive rate falls back to 60. The divisor counts DCLK cycles per field from the
        /// shift and scan counts and uses a fixed cycle of 8 rather than _dclkUnitCycle.
        /// _shiftNumPerSubField and _scanCount must already be set.
        /// </summary>
        public double GetDclkFreMin(ReceiverCard receiverCard, float filedRate)
        {
            if (filedRate <= 0)
            {
                filedRate = (float)60;
            }
            uint preSet = receiverCard.ConstData.CapabilityParam.BlankOptPreSet * 1000;
            int dclkUnitCycle = 8;
            double dclkFreMin = (Math.Pow(10, 9) / (filedRate) - preSet) /
                      ((49 + 5 * _shiftNumPerSubField) + (_scanCount * _shiftNumPerSubField * 16) + (_scanCount * 2) + 2) / dclkUnitCycle;
            // Inverts the per-cycle time, scales it by 1000 and rounds to two decimals.
            return Math.Round(1/(dclkFreMin*8)*1000,2);
        }

        /// <summary>
        /// Whole part of T1 times the DCLK cycle; for example, t1 3.4 with cycle 8 gives 24.
        /// </summary>
        public ushort GetOeScanExternTime(float vsFreq)
        {
            float t1 = GetT1(vsFreq);
            int oeScanExternUnits = (int)Math.Floor(t1);
            return (ushort)(oeScanExternUnits * _dclkUnitCycle);
        }

        /// <summary>
        /// Spreads the fractional remainder of T1 over the scans: with t1 3.4, 32 scans and cycle
        /// 8, 0.4 × 32 = 12.8 → 12 units → 96.
        /// </summary>
        public ushort GetOeRefExternTime(float vsFreq)
        {
            float t1 = GetT1(vsFreq);
            int oeScanExternUnits = (int)Math.Floor(t1);
            float t11 = t1 - oeScanExternUnits;
            float scanDclkUnits = t11 * _scanCount;
            int oeRefExternUnits = (int)Math.Floor(scanDclkUnits);
            return (ushort)(oeRefExternUnits * _dclkUnitCycle);
        }

        /// <summary>
        /// Spare DCLK units per scan per refresh. It takes the field time minus fixed overhead and
        /// minus every scan's blanking plus GCLK units, then divides by scans × refreshes × cycle.
        /// The parameter is used as a period in milliseconds, and UpdateCapability passes
        /// _fieldPeriod. It reads TotalGclkUintCountPerScan from the card, so it must follow
        /// GetTotalGclkUnitNumPerScan.
        /// </summary>
        public float GetT1(float vsFreq)
        {
            float t3 = 125 * (vsFreq - _fieldWaitTime) * 1000;
            float t4 = 21 * _dclkUnitCycle;
            float t5 = (this._blackingTime + (long)this._receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan) * (long)this._dclkUnitCycle;
            float t7 = 2 * _dclkUnitCycle;
            
            try
            {
                float t1 = (t3 - t4 - ((t5 * _scanCount) + (t7)) * _refNumPerVs) / (_scanCount * _refNumPerVs * _dclkUnitCycle);
                return t1;
            }
            catch (Exception ex)
            {
                Common.Log.LogHelper.WriteLog(
               new Common.Log.MsgInfo()
               {
                   Caption = "ICND1065S_ND 公式计算异常",
                   Content = "Function = GetT1, ex = $" +
                             ex.StackTrace,
                   ErrLevel = Common.Log.ErrLevel.Normal
               });
                return 0;
            }
        }

        /// <summary>
        /// Blanking time in DCLK units minus (3 + floor(4 / PMN)), raised to at least 2. Example:
        /// BlankTime 200 and cycle 8 give 25; PMN 0.5 gives 25 − 11 = 14.
        /// </summary>
        public int GetLineOpUnitNumPerScan(ReceiverCard receiverCard)
        {
            try
            {
                int blankingTime = (int)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
                int lineOpUnitNumPerScan = (int)(blankingTime - (3 + Math.Floor((4 / GetPMN(receiverCard)))));
                lineOpUnitNumPerScan = lineOpUnitNumPerScan >= 2 ? lineOpUnitNumPerScan : 2;
                return lineOpUnitNumPerScan;
            }
            catch (Exception ex)
            {
                Common.Log.LogHelper.WriteLog(
               new Common.Log.MsgInfo()
               {
                   Caption = "公式计算异常",
                   Content = "Function = GetLineOpUnitNumPerScan, ex = $" + ex.StackTrace,
                   ErrLevel = Common.Log.ErrLevel.Normal
               });
                return 0;
            }
        }

        /// <summary>
        /// Expects param[0] to be the ReceiverCard and param[1] a boxed float. With fewer than two
        /// parameters it logs and returns null; otherwise it returns true.
        /// </summary>
        public object UpdateCapability<T>(params object[] param)
        {
            if (param == null || param.Length < 2)
            {
                Common.Log.LogHelper.WriteLog(
                               new Common.Log.MsgInfo()
                               {
                                   Caption = "ICND1065S_ND传参错误",
                                   Content = "Function = UpdateCapability",
                                   ErrLevel = Common.Log.ErrLevel.Normal
                               });
                return null;
            }
            _receiverCard = (ReceiverCard)param[0];
            float vsFreq = (float)param[1];
            SetPreNumer(_receiverCard, vsFreq);
            // Replaces the shift count read in SetPreNumer with the helper's value and writes it
            // back before the subfield total, which depends on it.
            _shiftNumPerSubField = ChipCaculatorHelper.GetShiftUnitCount(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint)_shiftNumPerSubField;
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)this.GetTotalUnitNumPerSubfield();
            _maxUnitNumPerScan = _totalUnitNumPerSubField - 3;
            // Set here because the next two GCLK calls divide by it.
            _R = GetPMN(_receiverCard);
            _gclkNumPerScan = GetGclkNumPerScanfloat(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)GetGclkUnitNumPerScan(_receiverCard);
            // Must follow GetGclkUnitNumPerScan and precede the total-GCLK, efficiency and
            // gray-depth steps, which read the refresh count it sets.
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)GetRefNumPerVs(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)GetTotalGclkUnitNumPerScan();
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = GetBrightEfficiency();
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)GetGrayDepth(_receiverCard);
            // The GCLK unit cycle is set equal to the DCLK unit cycle.
            _receiverCard.ConstData.CapabilityParam.GclkUnitCycle = _receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            if (ConstFunctionList.Instance.IsSupportScanP615)
            {
                // GetT1 receives the field period and reads the TotalGclkUintCountPerScan written
                // above.
                _receiverCard.ConstData.CapabilityParam.OeScanExternTime = this.GetOeScanExternTime(_fieldPeriod);
                _receiverCard.ConstData.CapabilityParam.OeRefExternTime = this.GetOeRefExternTime(_fieldPeriod);
            }
            return true;
        }
    }
}
