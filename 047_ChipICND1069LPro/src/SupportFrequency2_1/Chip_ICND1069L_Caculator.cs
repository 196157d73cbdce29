/*
 * Derives timing and gray-scale capability values for a receiver card from its chip register
 * groups, its constant data and a field frequency, and writes them back into the card's
 * CapabilityParam. UpdateCapability drives a run. SetPreNumer first caches the field period, scan
 * count, DCLK cycle, blank time and load time in fields. Each getter then reads those fields and
 * register bit fields, and stores its own result for later getters. Order matters: GetRefNumPerVs
 * needs the GCLK unit count, GetTotalGclkUnitNumPerScan needs the refresh count, and
 * GetBrightEfficiency needs both the GCLK count and the refresh count. Several getters catch a
 * divide-by-zero, log it and return 0.
 */
using System;
using Nova.DMLayer.Object.ScanBoard;
using ChipCommon.Interfaces;
using Nova.PDLayer.Plugins.ChipCommon;
using ScanBoard = Nova.DMLayer.Object.ScanBoard;
using ChipCommon.Helper;

namespace Chip_ICND1069L_Pro.SupportFrequency2_1
{
    /// <summary>
    /// Results pass between methods through the instance fields below, so calls on one instance
    /// share and overwrite the same state.
    /// </summary>
    class Chip_ICND1069L_Caculator : IUpdateCapability, ICommonCaculator
    {
        /// <summary>
        /// Set by SetPreNumer and UpdateCapability; GetGclkNumPerScan and GetRefNumPerVs read this
        /// field rather than their parameter.
        /// </summary>
        private ScanBoard.ReceiverCard _receiverCard;

        /// <summary>
        /// Set by GetGclkNumPerScan; GetBrightEfficiency reads it, so that call must come first.
        /// </summary>
        protected int _gclkNumPerScan;

        /// <summary>
        /// Divisor or factor in the blank-time, refresh and unit formulas; it stays 0 until
        /// SetPreNumer runs.
        /// </summary>
        private byte _dclkUnitCycle = 0;

        //扫描数
        private int _scanCount = 0;

        //场周期
        private float _fieldPeriod = 0;

        //GCLK加载时间
        private float _fieldWaitTime;

        //每扫描周期总的Unit数:全黑时间算入Unit总数中
        protected int _totalGclkUintNumPerScan;

        //RefNumPerVs
        private int _refNumPerVs = 0;

        //SHIFT数量
        private int _shiftNumPerSubField = 0;

        //消隐时间
        private int _blackingTime = 0;

        //Gclk数量(Unit)
        private int _gclkUnitNumPerScan = 0;

        //负载时间(Unit)
        private int _lineOpUnitNumPerScan = 0;

        /// <summary>
        /// 公共数据设置
        /// </summary>
        /// <param name="scanBdProperty"></param>
        /// <param name="vsFreq"></param>
        public void SetPreNumer(ScanBoard.ReceiverCard scanBdProperty, float vsFreq)
        {
            // Must run before the other getters, since they read the fields set here; e.g. vsFreq
            // 50 gives a 20 ms field period, and BlankTime 60 with DclkUnitCycle 4 gives a blank
            // time of 15 units.
            _receiverCard = scanBdProperty;
            // Wait time in ms, subtracted from the field period in the refresh and unit formulas.
            _fieldWaitTime = 0.1f;

            // Starts from the stored count; UpdateCapability replaces it with the helper's count
            // right after this call.
            _shiftNumPerSubField = (int)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount;

            //场周期： Unit:ms
            _fieldPeriod = 1000 / vsFreq;

            //扫描数:  1/2/4/8/16/32
            _scanCount = (int)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;

            //每DCLK持续周期
            _dclkUnitCycle = (byte)_receiverCard.ConstData.CapabilityParam.DclkUnitCycle;

            //全刷新帧刷新轮次
            _refNumPerVs = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;

            //消隐时间
            _blackingTime = (int)Math.Ceiling((double)_receiverCard.ConstData.DecodeParamCBB.BlankTime / (double)_dclkUnitCycle);

            // Computed last here because the refresh and total-unit formulas add these load units
            // to every scan.
            _lineOpUnitNumPerScan = GetLineOpUnitNumPerScan(scanBdProperty);

        }

        /// <summary>
        /// 获取bright_efficiency
        /// </summary>
        /// <returns></returns>
        public Single GetBrightEfficiency()
        {
            Single t_BrightEfficiency;
            // Field 7..3 of register group 2 is the PMN denominator and field 2..1 the numerator;
            // a zero in either is read as 1, so the ratio is never zero.
            int denominator = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Red, 7, 3);//PMN分母
            denominator = (denominator == 0) ? 1 : denominator;
            int molecule = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Red, 2, 1);//PMN分子
            molecule = (molecule == 0) ? 1 : molecule;

            try
            {
                // E.g. GCLK count 256, ratio 2, 32 scans, refresh 8, cycle 4 and a 16.667 ms
                // period: 128 × 32 × 8 × 8 × 4 = 1048576, divided by 16666700 gives about 0.063.
                t_BrightEfficiency = (Single)((_gclkNumPerScan / ((float)denominator / (float)molecule)) * _scanCount * _refNumPerVs * 8f * _dclkUnitCycle / (_fieldPeriod * Math.Pow(10, 6)));
            }
            catch (DivideByZeroException e)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo
                {
                    Caption = "ICND1069L除零异常",
                    Content = string.Format("Function = GetBrightEfficiency，Exception = {0}", e),
                    ErrLevel = Common.Log.ErrLevel.DEBUG
                });
                return 0;
            }
            return t_BrightEfficiency;
        }

        /// <summary>
        /// 获取GclkNumPerScan
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public int GetGclkNumPerScan(ScanBoard.ReceiverCard receiverCard)
        {
            // Reads _receiverCard, not the parameter; the 8-bit field of group 5 times 4, so 64
            // gives 256.
            var temptGclkNumPerScan = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0) * 4;
            _gclkNumPerScan = temptGclkNumPerScan;
            return _gclkNumPerScan;
        }

        /// <summary>
        /// 获取GclkUnitNumPerScan
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public int GetGclkUnitNumPerScan(ScanBoard.ReceiverCard receiverCard)
        {
            // PB5, the group 5 field, PB3 and P9 are weighted 2, 4, 4 and 2, summed, divided by
            // the PMN ratio, truncated, then 9 is added; e.g. 4, 64, 2 and 3 sum to 278, ratio 2
            // gives 139, result 148.
            int PB5 = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[8].Red, 4, 0);
            int tempGclkNumPerScan5 = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0);
            int PB3 = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[9].Red, 3, 0);
            int P9 = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[7].Red, 4, 0);

            int denominator = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 7, 3);//PMN分母
            denominator = (denominator == 0) ? 1 : denominator;
            int molecule = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 2, 1);//PMN分子
            molecule = (molecule == 0) ? 1 : molecule;

            try
            {
                _gclkUnitNumPerScan = (int)((PB5 * 2 + tempGclkNumPerScan5 * 4 + PB3 * 4 + P9 * 2) / ((float)denominator / (float)molecule)) + 1 + 8;
            }
            catch (DivideByZeroException e)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo
                {
                    Caption = "ICND1069L除零异常",
                    Content = string.Format("Function = GetGclkUnitNumPerScan，Exception = {0}", e),
                    ErrLevel = Common.Log.ErrLevel.DEBUG
                });
                return 0;
            }

            // Also kept in _gclkUnitNumPerScan, which GetRefNumPerVs recomputes through this
            // method.
            return _gclkUnitNumPerScan;
        }

        /// <summary>
        /// 获取灰度位宽
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public byte GetGrayDepth(ScanBoard.ReceiverCard receiverCard)
        {
            // 15 remains only for MaxGamma above 65536; otherwise up to 4095 maps to 12 bits, up
            // to 8191 to 13, and so on to 16. UpdateCapability caps MaxGamma at 65535 just before
            // calling this.
            byte tempGrayDepth = 15;
            uint tempMaxGamma = receiverCard.ConstData.CapabilityParam.MaxGamma;
            if (tempMaxGamma <= 4095)
            {
                tempGrayDepth = 12;
            }
            else if (4095 < tempMaxGamma && tempMaxGamma <= 8191)
            {
                tempGrayDepth = 13;
            }
            else if (8191 < tempMaxGamma && tempMaxGamma <= 16383)
            {
                tempGrayDepth = 14;
            }
            else if (16383 < tempMaxGamma && tempMaxGamma <= 32767)
            {
                tempGrayDepth = 15;
            }
            else if (32767 < tempMaxGamma && tempMaxGamma <= 65536)
            {
                tempGrayDepth = 16;
            }
            return tempGrayDepth;
        }

        //GclkOnceNumPerScan
        public int GetRefNumPerVs(ScanBoard.ReceiverCard receiverCard)
        {
            try
            {
                // Recomputed from _receiverCard so this method needs no earlier
                // GetGclkUnitNumPerScan call; the parameter is not used.
                _gclkUnitNumPerScan = GetGclkUnitNumPerScan(_receiverCard);

                int tempBlankingTime = (_blackingTime < 10) ? 10 : _blackingTime;

                // The numerator is the usable field time (period less BlankOptPreSet × 0.001 and
                // the wait time) in ms, times 1000 and 125, less 22 DCLK cycles. The denominator
                // is one pass of all scans (GCLK units plus load units each) in DCLK cycles plus 2
                // cycles.
                float t_RefNumPerVsTop = 125 * ((_fieldPeriod - (_receiverCard.ConstData.CapabilityParam.BlankOptPreSet * 0.001f) - _fieldWaitTime) * 1000) - 22 * _dclkUnitCycle;

                float t_RefNumPerVsBottom = ((_gclkUnitNumPerScan + _lineOpUnitNumPerScan) * _scanCount * _dclkUnitCycle) + 2 * _dclkUnitCycle;

                // With 50 Hz, BlankOptPreSet 0, cycle 4, 32 scans, 148 GCLK units and 10 load
                // units: 2487412 / 20232 = 122.9, truncated to 122.
                _refNumPerVs = (int)(t_RefNumPerVsTop / t_RefNumPerVsBottom);

                // Bit 0 of register group 18 selects the wider, even-only range.
                bool isHighLiumEnable = UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[18].Red, 0, 0) == 0x01;

                if (isHighLiumEnable)
                {
                    // Clamp to 4..256, then an odd count drops by one, so 123 becomes 122 and 300
                    // becomes 256.
                    _refNumPerVs = ((_refNumPerVs > 256) ? 256 : _refNumPerVs);
                    _refNumPerVs = ((_refNumPerVs < 4) ? 4 : _refNumPerVs);
                    _refNumPerVs = ((_refNumPerVs % 2 == 0) ? _refNumPerVs : _refNumPerVs - 1);
                }
                else
                {
                    // Clamp to 2..128; odd counts are kept.
                    _refNumPerVs = ((_refNumPerVs > 128) ? 128 : _refNumPerVs);
                    _refNumPerVs = ((_refNumPerVs < 2) ? 2 : _refNumPerVs);
                }                
            }
            catch (DivideByZeroException e)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo
                {
                    Caption = "ICND1065L除零异常",
                    Content = string.Format("Function = GetRefNumPerVs，Exception = {0}", e),
                    ErrLevel = Common.Log.ErrLevel.DEBUG
                });
                return 0;
            }
            // GetTotalGclkUnitNumPerScan divides by this stored value and GetBrightEfficiency
            // multiplies by it.
            return _refNumPerVs;
        }

        //GclkVsyncNumPerScan
        public int GetTotalGclkUnitNumPerScan()
        {
            try
            {
                int tempBlankingTime = (_blackingTime < 10) ? 10 : _blackingTime;

                // Same usable field time as in GetRefNumPerVs; the formula is solved the other
                // way, for units per scan at the chosen refresh count.
                float t_GclkUnitNumPerScanTop = 125 * ((_fieldPeriod - (_receiverCard.ConstData.CapabilityParam.BlankOptPreSet * 0.001f) - _fieldWaitTime) * 1000);
                float tempV = 22 * _dclkUnitCycle;
                float t_GclkUnitNumPerScanBottom = 2 * _dclkUnitCycle;

                // Continuing the GetRefNumPerVs example with 122: 2487412 / 122 = 20388.6, less 8
                // is 20380.6, / 32 / 4 = 159.2, less 10 load units gives 149. Since the refresh
                // count was truncated down, this is not below the 148 units used there unless the
                // lower clamp raised it.
                _totalGclkUintNumPerScan = (int)(((t_GclkUnitNumPerScanTop - tempV) / _refNumPerVs - t_GclkUnitNumPerScanBottom) / _scanCount / _dclkUnitCycle - _lineOpUnitNumPerScan);
            }
            catch (DivideByZeroException e)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo
                {
                    Caption = "ICND1069L除零异常",
                    Content = string.Format("Function = GetTotalGclkUnitNumPerScan，Exception = {0}", e),
                    ErrLevel = Common.Log.ErrLevel.DEBUG
                });
                return 0;
            }
            return _totalGclkUintNumPerScan;
        }

        //SubFieldTotalScanNumber
        public int GetTotalUnitNumPerSubfield()
        {
            try
            {
                // Unlike the refresh formula, BlankOptPreSet is not subtracted. A fixed 38 cycles
                // plus 5 per shift unit come off before splitting over scans, and the result
                // counts steps of 16 DCLK cycles; e.g. 50 Hz, shift 2, cycle 4, 32 scans: (2487500
                // - 192) / 32 = 77728.4, less 8, / 64 gives 1214.
                float t_Unit_Total_cnt_topData = 125 * ((_fieldPeriod - _fieldWaitTime) * 1000);
                float t_Unit_Total_cnt_bottomData = (38 + _shiftNumPerSubField * 5) * _dclkUnitCycle;

                float t_GclkOnceIntervalData = 2 * _dclkUnitCycle;

                return (int)(((t_Unit_Total_cnt_topData - t_Unit_Total_cnt_bottomData) / _scanCount - t_GclkOnceIntervalData) / (16 * _dclkUnitCycle));
            }
            catch (DivideByZeroException e)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo
                {
                    Caption = "ICND1069L除零异常",
                    Content = string.Format("Function = GetTotalUnitNumPerSubfield，Exception = {0}", e),
                    ErrLevel = Common.Log.ErrLevel.DEBUG
                });
                return 0;
            }
        }

        /// <summary>
        /// Group 1 field 6..0 plus one, times the group 5 field, times 4, minus 1, capped at 65535;
        /// e.g. 3 and 64 give 1023, which GetGrayDepth maps to 12 bits.
        /// </summary>
        private static uint GetMaxGamma(ScanBoard.ReceiverCard scanBdProperty)
        {
            int PA0 = (int)UIntOperation.GetBitsValue(scanBdProperty.ConstData.ChipRegisterGroups[1].Red, 6, 0);//<7:1> 1+PA0[14 : 8]
            int P5 = (int)UIntOperation.GetBitsValue(scanBdProperty.ConstData.ChipRegisterGroups[5].Red, 7, 0);
            int temp;
            try
            {
                temp = (PA0 + 1) * P5 * 4 - 1;//with 2 bits left shifted
            }
            catch (DivideByZeroException e)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo
                {
                    Caption = "ICND1069L除零异常",
                    Content = string.Format("Function = GetMaxGamma，Exception = {0}", e),
                    ErrLevel = Common.Log.ErrLevel.DEBUG
                });
                return 65535;
            }
            return (uint)(temp > 65535 ? 65535 : temp);
        }

        /// <summary>
        /// T is not used. param[0] must be the card and param[1] a boxed float, since unboxing a
        /// boxed double to float throws InvalidCastException.
        /// </summary>
        public object UpdateCapability<T>(params object[] param)
        {            
            _receiverCard = (ScanBoard.ReceiverCard)param[0];
            float vsFreq = (float)param[1];
            SetPreNumer(_receiverCard, vsFreq);

            // The helper's shift count is written back to the card and replaces the one
            // SetPreNumer read, before GetTotalUnitNumPerSubfield uses it.
            _shiftNumPerSubField = ChipCaculatorHelper.GetShiftUnitCount(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint)_shiftNumPerSubField;

            //GclkNumPerScan
            _gclkNumPerScan = GetGclkNumPerScan(_receiverCard);

            //GclkUnitNumPerScan
            _gclkUnitNumPerScan = GetGclkUnitNumPerScan(_receiverCard);

            //GclkNumPerScan
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)_gclkNumPerScan;

            //GclkOnceCountPerScan
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)GetRefNumPerVs(_receiverCard);

            // Written before GetGrayDepth, which reads MaxGamma back from the card.
            _receiverCard.ConstData.CapabilityParam.MaxGamma = GetMaxGamma(_receiverCard);

            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)GetGrayDepth(_receiverCard);

            //GclkVsyncNumPerScan
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)GetTotalGclkUnitNumPerScan();

            //SubFieldTotalScanNumber
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)GetTotalUnitNumPerSubfield();

            // Last, because it reads _gclkNumPerScan and _refNumPerVs set above.
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = GetBrightEfficiency();

            // Reaching this point returns true; failures caught inside the getters show only as 0
            // values in the card.
            return true;
        }

        /// <summary>
        ///  获取负载时间（Unit）
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public int GetLineOpUnitNumPerScan(ScanBoard.ReceiverCard receiverCard)
        {
            try
            {
                // Blank time in DCLK units rounded up, less 3 and floor(11 / PMN), with a floor of
                // 2; e.g. BlankTime 60, cycle 4, PMN 2: 15 - (3 + 5) = 7, while BlankTime 20 gives
                // -3, raised to 2.
                int t_UnitNumInBlankTimePerScan = (int)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle);//每消隐时间内所含DCLK数量
                int LineOptTimePerScan = (int)(t_UnitNumInBlankTimePerScan - (3 + Math.Floor((double)(11f / GetPMN(receiverCard)))));//每消隐时间内留给负载时间的DCLK数量
                LineOptTimePerScan = LineOptTimePerScan >= 2 ? LineOptTimePerScan : 2;//负载时间最少需要2个DCLK
                return LineOptTimePerScan;
            }
            catch (Exception ex)
            {
                // Any exception gives 0 load units, which SetPreNumer then stores.
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo { Caption = "公式计算异常", Content = "Function = GetLineOpUnitNumPerScan, ex = $" + ex.StackTrace, ErrLevel = Common.Log.ErrLevel.DEBUG });
                return 0;
            }
        }

        /// <summary>
        /// 从PB2寄存器获取PMN倍率(M/N)
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public float GetPMN(ScanBoard.ReceiverCard receiverCard)
        {
            try
            {
                // m is field 7..3 and n field 2..1 of group 2, the same fields the other readers
                // use; e.g. m 3 and n 2 give 1.5.
                int m = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 7, 3);
                int n = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 2, 1);
                // As in the other readers, zero fields are replaced by 1 here.
                m = (m == 0) ? 1 : m;
                n = (n == 0) ? 1 : n;
                return (float)m / n;
            }
            catch (Exception ex)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo { Caption = "公式计算异常", Content = "Function = GetPMN, ex = $" + ex.StackTrace, ErrLevel = Common.Log.ErrLevel.DEBUG });
                return 1;//除数取1，避免在除法运算的时候因为为0而出现异常。
            }
        }

        /// <summary>
        /// The chip has no M1/M2 transfers.
        /// </summary>
        int ICommonCaculator.GetM1TranCntNum()
        {
            // Explicit interface members, reachable only through an ICommonCaculator reference.
            return 0;
        }

        int ICommonCaculator.GetM2TranCntNum()
        {
            return 0;
        }
    }
}
