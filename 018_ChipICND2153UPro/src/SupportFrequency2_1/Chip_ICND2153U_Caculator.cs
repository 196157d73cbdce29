/*
 * Computes ICND2153U driver timing and capability values for a receiver card and writes them back
 * into its CapabilityParam. UpdateCapability is the entry point: it stores the card and field
 * rate, then calls SetPreNumer to load base values into private fields. After that it calls the
 * calculators in a fixed order, because each one reads fields set by the ones before it, such as
 * the PMN ratio _R, the per-scan unit count and the refresh row count with its halved form.
 * Several values are counts of a 125 MHz time base, taken from the field period minus fixed
 * overheads and divided by scan count and DCLK unit cycle. Where a method catches an exception, it
 * logs it and returns 0.
 */
using System;
using ChipCommon.Interfaces;
using ChipCommon.Helper;
using Common.Params;
using Common.Public;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;

namespace Chip_ICND2153U_Pro.SupportFrequency2_1
{
    /// <summary>
    /// 芯片：ICND2153U 计算规则实现
    /// 说明：计算类继承于多个接口（ IUpdateCapability - 数据更新，ICommonCaculator - 公共基础计算任务）
    /// </summary>
    class Chip_ICND2153U_Caculator : IUpdateCapability, ICommonCaculator
    {
        /// <summary>
        /// Card last passed to SetPreNumer or UpdateCapability. GetTotalUnitNumPerSubfield and
        /// GetT1 read registers and capability values from it, so one of those calls must come
        /// first.
        /// </summary>
        private ReceiverCard _receiverCard;
        /// <summary>
        /// Set by UpdateCapability from GetGclkNumPerScanfloat and read by GetBrightEfficiency.
        /// </summary>
        protected float _gclkNumPerScan = 0f;                              // 无3D 情况：场时间内总零位源时钟数(零位源时钟个数=刷新行点数+补偿行个数[2]); 3D分左右眼过程亮度叠加 有3D情况：场时间内总零位源时钟数
        private float _fieldWaitTime;                                      // 场等待时间=0.1ms 
        private int _dclkUnitCycle = 0; // 输入时钟单位周期dclk_unit_cycle    = byte               DCLK时针单位周期 - 表示 DCLK 单位周期数
        private int _scanCount = 0; // 总扫描数 
        /// <summary>
        /// Field period in ms, 1000 / vsFreq; at 60 Hz it is about 16.667.
        /// </summary>
        private float _fieldPeriod = 0; // 场周期(刷新率频率), = unit.ms
        private int _refNumPerVs = 0; // 场时间内的刷新总行数
        private int _shiftNumPerSubField = 0; // 每子场 - 移位时钟总个数    Shift_Num_per_Subfield     = int(86 + Shift_Num_per_line * Scan_num) 
        protected int _gclkNumPerRef = 0; //Gclk_Num_per_ref_int = ceil (4/R_value + 1 ) + 3
        private int _blackingTime = 0;
        private int _lineOpUnitNumPerScan = 0; // 背光OE消隐行数
        protected float _blankOptPreSet = 0f;                           // 消影与点亮时间设置值 
        protected int _totalUnitNumPerSubField = 0;
        protected int _gclkUnitNumPerScan = 0;
        /// <summary>
        /// PMN ratio from GetPMN, set in UpdateCapability before GetGclkNumPerScanfloat and
        /// GetGclkUnitNumPerScan divide by it; it is 0 until then.
        /// </summary>
        private float _R = 0;
        /// <summary>
        /// Set in UpdateCapability to the subfield unit total minus 3.
        /// </summary>
        protected int _maxUnitNumPerScan;
        /// <summary>
        /// Set by GetRefNumPerVs to the refresh row count minus 1, or to half of it minus 1 when
        /// halving applies; GetGrayDepth multiplies by this value plus 1.
        /// </summary>
        private int _littleRefNumPerVs;

        /// <summary>
        /// 参考数，为ref/2，减1
        /// </summary>
        public int LittleRefNumPerVs
        {
            get { return _littleRefNumPerVs; }
        }

        #region 前期参数设置
        /// 前期参数设置
        /// 注：是所有参数计算的前置
        public void SetPreNumer(ReceiverCard scanBdProperty, float vsFreq)
        {
            // Returns without touching any field when the card or its module list is missing, so
            // values from an earlier call stay in place; UpdateCapability checks the same
            // condition afterwards and returns null.
            if (scanBdProperty == null
                || scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos == null
                || scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos.Length == 0) return;

            this._receiverCard = scanBdProperty;

            // 0.1 ms reserved per field, which the 125 MHz formulas subtract from the field
            // period.
            _fieldWaitTime = 0.1f;

            /* 每个子场-移位时钟总数 */
            _shiftNumPerSubField = (int)scanBdProperty.ConstData.CapabilityParam.ShiftUnitCount;

            /* 场周期(刷新率频率), = unit.ms */
            _fieldPeriod = 1000f / vsFreq;


            /* 总扫描数 */
            _scanCount = (int)scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;

            /* 周期随相位数变化 - DCLK 单位周期数 */
            _dclkUnitCycle = (byte)scanBdProperty.ConstData.CapabilityParam.DclkUnitCycle;

            /* 单场总刷新总行数; 场时间内的刷新总行数 */
            _refNumPerVs = (int)scanBdProperty.ConstData.CapabilityParam.RefNumPerVs;

            // 背光消隐行B
            _blackingTime = (int)Math.Ceiling(
                 (double)scanBdProperty.ConstData.DecodeParamCBB.BlankTime / (double)_dclkUnitCycle);

            /* 背光消影 */
            _blankOptPreSet = scanBdProperty.ConstData.CapabilityParam.BlankOptPreSet / 1000f;

            // 计算 背光OE消隐行数
            _lineOpUnitNumPerScan = GetLineOpUnitNumPerScan(_receiverCard);
        }
        #endregion


        /// <summary>
        /// 高灰亮度效率 = 场时间内总零位源时钟数*扫描数（场时钟数量） * 场时间内的刷新总行数（场一帧的刷新行点数） * 每行位深 * DCLK的周期数 / unit
        /// </summary>
        public float GetBrightEfficiency()
        {
            // Product of per-scan clocks, scan count, refresh rows, 8 and DCLK unit cycle, divided
            // by the field period in ms times 1e6. It relies on _gclkNumPerScan and _refNumPerVs,
            // so it must run after GetGclkNumPerScanfloat and GetRefNumPerVs.
            return (float)((_gclkNumPerScan * _scanCount * _refNumPerVs * 8f * _dclkUnitCycle) / (_fieldPeriod * Math.Pow(10, 6)));
        }


        /// <summary>
        /// Reads the red channel's register group 5 bits 7..0, multiplies by 4 and divides by _R;
        /// for example, 10 with _R = 4 gives 10. The division is in float, and _R must already be
        /// set by UpdateCapability.
        /// </summary>
        public float GetGclkNumPerScanfloat(ReceiverCard receiverCard)
        {
            return (((receiverCard.ConstData.ChipRegisterGroups[5].Red.GetBitsValue((byte)7, (byte)0)) * 4) /
                    _R);
        }

        /// <summary>
        /// 零源时钟单位数
        /// </summary>
        public int GetGclkUnitNumPerScan(ReceiverCard receiverCard)
        {
            // ICND2153 对应的行补偿模式
            int tBlankLineNum_R = (int)receiverCard.ConstData.ChipRegisterGroups[9].Red.GetBitsValue(4, 0);
            int tGclkNum_R = (int)receiverCard.ConstData.ChipRegisterGroups[5].Red.GetBitsValue(7, 0);
            int tGclkNum2_R = (int)receiverCard.ConstData.ChipRegisterGroups[10].Red.GetBitsValue(3, 0);
            int tBlankLineNum2_R = (int)receiverCard.ConstData.ChipRegisterGroups[8].Red.GetBitsValue(4, 0);

            int tBlankLineNum_G = (int)receiverCard.ConstData.ChipRegisterGroups[9].Green.GetBitsValue(4, 0);
            int tGclkNum_G = (int)receiverCard.ConstData.ChipRegisterGroups[5].Green.GetBitsValue(7, 0);
            int tGclkNum2_G = (int)receiverCard.ConstData.ChipRegisterGroups[10].Green.GetBitsValue(3, 0);
            int tBlankLineNum2_G = (int)receiverCard.ConstData.ChipRegisterGroups[8].Green.GetBitsValue(4, 0);

            int tBlankLineNum_B = (int)receiverCard.ConstData.ChipRegisterGroups[9].Blue.GetBitsValue(4, 0);
            int tGclkNum_B = (int)receiverCard.ConstData.ChipRegisterGroups[5].Blue.GetBitsValue(7, 0);
            int tGclkNum2_B = (int)receiverCard.ConstData.ChipRegisterGroups[10].Blue.GetBitsValue(3, 0);
            int tBlankLineNum2_B = (int)receiverCard.ConstData.ChipRegisterGroups[8].Blue.GetBitsValue(4, 0);
            // Per colour the result is ceil((4 + 2a + 4b + 4c + 2d) / _R + 1) + 3, with a, b, c
            // and d the group 9, 5, 10 and 8 fields. Example: a=2, b=10, c=d=0 and _R=4 give
            // ceil(48/4 + 1) + 3 = 16.
            int Red_MCmp =
               (int)Math.Ceiling((4 + tBlankLineNum_R * 2 + tGclkNum_R * 4 + tGclkNum2_R * 4 + tBlankLineNum2_R * 2) / _R + 1)
                + 3;
            int Green_MCmp =
              (int)Math.Ceiling((4 + tBlankLineNum_G * 2 + tGclkNum_G * 4 + tGclkNum2_G * 4 + tBlankLineNum2_G * 2) / _R + 1)
                + 3;
            int Blue_MCmp =
             (int)Math.Ceiling((4 + tBlankLineNum_B * 2 + tGclkNum_B * 4 + tGclkNum2_B * 4 + tBlankLineNum2_B * 2) / _R + 1)
                + 3;
            // The largest of the three channels wins, and the result is kept in
            // _gclkUnitNumPerScan for GetRefNumPerVs.
            _gclkUnitNumPerScan =
                Math.Max(Math.Max(Red_MCmp, Green_MCmp), Blue_MCmp);

            return _gclkUnitNumPerScan;
        }

        /// <summary>
        /// 计算灰度
        /// </summary>
        public byte GetGrayDepth(ReceiverCard receiverCard)
        {
            // Refresh rows (little count + 1) times group 5 red bits 7..0 times 4 times the Q
            // value of group 6 bits 6..5, minus 1. If the helper returns 2 for Q, then 128 * 40 *
            // 2 - 1 = 10239. This needs GetRefNumPerVs to have set _littleRefNumPerVs.
            var muliplyGamma =
                    (_littleRefNumPerVs + 1)
                        * ((int)receiverCard.ConstData.ChipRegisterGroups[5].Red.GetBitsValue(7, 0) * 4)
                        * ChipHelper.RegValueToGclkFreqQ((byte)receiverCard.ConstData.ChipRegisterGroups[6].Red.GetBitsValue(6, 5))
                        - 1;

            // 如果大于最大值
            muliplyGamma = muliplyGamma > 65535 ? 65535 : muliplyGamma;
            // Clamped to 0..65535 before the ladder below and before it is stored as MaxGamma.
            muliplyGamma = muliplyGamma < 0 ? 0 : muliplyGamma;

            int grayDepth;
            // Each bound is 2^n - 1, so the depth is the bit count the value needs, with 11 as the
            // floor; 10239 falls under 16383 and gives 14.
            if (muliplyGamma <= 2047)
            {
                grayDepth = 11;
            }
            else if (muliplyGamma <= 4095)
            {
                grayDepth = 12;
            }
            else if (muliplyGamma <= 8191)
            {
                grayDepth = 13;
            }
            else if (muliplyGamma <= 16383)
            {
                grayDepth = 14;
            }
            else if (muliplyGamma <= 32767)
            {
                grayDepth = 15;
            }
            else if (muliplyGamma <= 65535)
            {
                grayDepth = 16;
            }
            else
            {
                grayDepth = 16;
            }
            // The clamped product is also written to the card as MaxGamma, a side effect of this
            // getter.
            receiverCard.ConstData.CapabilityParam.MaxGamma = (uint)muliplyGamma;
            return (byte)grayDepth;
        }

        /// <summary>
        /// 单场总刷新总行数 [513-自动计算优化后的结果]
        /// (125e6 * (对应刷新率时间 - 消影和点烮时间[0-511]* 1e-6)
        ///             - (52 * DCLK_Unit_cycle + 2 * DCLK_Unit_cycle)) /s
        ///             ( (range_gclk_out_cnt[76] +OE_extern_time[1020])* DCLK_Unit_cycle* Scan_num + Ref_compensation[40])
        ///<remarks>(1000f / vsFreq * 0.000001f)-单位转换 (消影和点烮时间*0.000001[us])：</remarks>
        /// </summary>
        public int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            try
            {
                // 125 * ms * 1000 counts the 125 MHz ticks left in the field after the blank/light
                // preset and the 0.1 ms wait.
                var emp1 = 125f * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000;
                var template1 = 52 * _dclkUnitCycle + 2 * _dclkUnitCycle;
                var template2 = (_gclkUnitNumPerScan + _lineOpUnitNumPerScan) * _dclkUnitCycle;
                var template3 = 2 * _dclkUnitCycle;
                // Ticks minus 54 DCLK units, divided by the cost of one refresh row across all
                // scans, truncated. Example: 60 Hz, preset 0.5 ms, d=4, units 20+2 and 32 scans
                // give (2008333 - 216) / 2824 ≈ 711, which is then clamped to 512.
                _refNumPerVs = (int)((emp1 - template1) / ((template2) * _scanCount + (template3)));
                // refNumPerVs最大512	
                _refNumPerVs = _refNumPerVs > 512 ? 512 : _refNumPerVs;
                _littleRefNumPerVs = _refNumPerVs - 1;

                // Group 19 red bit 0; when it is set, halving applies even at 256 rows or fewer.
                var fstDemmaFactor = (int)receiverCard.ConstData.ChipRegisterGroups[19].Red.GetBitsValue(0, 0);
                ///REF值超出256则除2,256及以下不能除2处理
                if (_refNumPerVs > 256 || fstDemmaFactor > 0)
                {
                    // Even counts halve directly: 512 gives a little count of 255.
                    if (_refNumPerVs % 2 == 0)
                    {
                        _littleRefNumPerVs = _refNumPerVs / 2 > 256 ? 255 : (_refNumPerVs / 2 - 1);
                    }
                    else
                    {
                        // Odd counts drop one row first, and the stored count is made even too:
                        // 301 becomes 300 with a little count of 149.
                        _littleRefNumPerVs = (_refNumPerVs - 1) / 2 > 256 ? 255 : ((_refNumPerVs - 1) / 2 - 1);
                        _refNumPerVs = _refNumPerVs - 1;
                    }
                }
                else
                {
                    _littleRefNumPerVs = _refNumPerVs - 1;
                }
                return _refNumPerVs;
            }
            catch (DivideByZeroException ex)
            {
              // Logged with the stack trace; UpdateCapability then stores the returned 0 as
              // RefNumPerVs.
              Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo { Caption = "ICND2153U芯片计算参数错误", Content = "Function = GetRefNumPerVs, Exception=" + ex.StackTrace });
               
                return 0;
            }

        }

        /// <summary>
        /// 场时间内总零位源时钟数
        /// { 125e6 * (对应刷新率时间 - 消影和点烮时间 * 1e-6) 
        ///  -(54 * DCLK_Unit_cycle)) * /s
        ///  ( ref_num[204] * DCLK_Unit_cycle * Scan_num + Ref_compensation[40]) - OE_extern_time[1020] - Total_Unit_cnt_num[668] }/s
        ///</summary>
        public int GetTotalGclkUnitNumPerScan()
        {
            try
            {
                var template1 = 125f * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000;
                var template2 = 54 * _dclkUnitCycle;
                var template3 = 2 * _dclkUnitCycle;
                // Explicit zero check, since the divisions below are in float and would not throw;
                // this path returns 0. Otherwise the result is ((ticks - 54d) / rows - 2d) / scans
                // / d minus the OE blank lines, truncated toward zero.
                if (_refNumPerVs == 0) throw new DivideByZeroException();
                // 计算 - 不要四舍五入
                return (int)(((template1 - template2) / _refNumPerVs - template3) / _scanCount / _dclkUnitCycle - _lineOpUnitNumPerScan);
            }
            catch (DivideByZeroException ex)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo { Caption = "ICND2153U芯片计算参数错误", Content = "Function = GetTotalGclkUnitNumPerScan, Exception=" + ex.StackTrace });
                return 0;
            }
        }


        #region int GetTotalUnitNumPerSubfield()
        /// <summary>
        /// 每子场时间 //int:[668-模组的优化参数服务器返回值] 
        /// </summary>
        public int GetTotalUnitNumPerSubfield()
        {
            try
            {
                float template1, template2, template3;

                // Group 6 VRed bit 2 selects the mode; when it is set, the X1 and X2 overheads and
                // the 16-cycle divisor are halved, roughly doubling the result. It uses
                // _shiftNumPerSubField, which UpdateCapability refreshes just before this call.
                if (_receiverCard.ConstData.ChipRegisterGroups[6].VRed.GetBitsValue(2, 2) == 0)
                {
                    /* 每子场时间*/
                    template1 = 125f * (_fieldPeriod - _fieldWaitTime) * 1000;

                    /* X1 */
                    template2 = ((82 + _shiftNumPerSubField * 5) * _dclkUnitCycle);

                    /* X2 */
                    template3 = 2 * _dclkUnitCycle;
                    /* 每子场内DCLK时钟个数 = Num/s */
                    _totalUnitNumPerSubField =
                        (int)(((template1 - template2) / _scanCount - template3) / (16 * _dclkUnitCycle));
                }
                else
                {
                    /* 每子场时间*/
                    template1 = 125f * (_fieldPeriod - _fieldWaitTime) * 1000;

                    /* X1 */
                    template2 = (((82 + _shiftNumPerSubField * 5) * _dclkUnitCycle) / 2f);

                    /* X2 */
                    template3 = 2 * _dclkUnitCycle / 2f;
                    /* 每子场内DCLK时钟个数 = Num/s */
                    _totalUnitNumPerSubField = (int)(((template1 - template2) / _scanCount - template3) / (16 * _dclkUnitCycle / 2));

                }
                // Also kept in _totalUnitNumPerSubField, from which UpdateCapability derives
                // _maxUnitNumPerScan.
                return _totalUnitNumPerSubField;
            }
            catch (DivideByZeroException ex)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo { Caption = "ICND2153U芯片计算参数错误", Content = "Function = GetTotalUnitNumPerSubField, Exception=" + ex.StackTrace });
                return 0;
            }

        }
        #endregion

        #region 公式计算
        /// <summary>
        /// 计算PMN(系数R)的值;返回值:PMN(aq分频)
        /// <remarks>单位周期实际中的对应值=1/(n/pmn,pmn除以n的余数)</remarks>
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public static float GetPMN(ReceiverCard receiverCard)
        {
            // Group 2 red bits 7..3 divided by the Q value of bits 2..1, as a float; for example,
            // 16 over 4 gives 4.0. Being static, it reads only the card passed in.
            int pmn = (int)(receiverCard.ConstData.ChipRegisterGroups[2].Red.GetBitsValue(7, 3));
            int nValue = ChipHelper.RegValueToGclkFreqQ((byte)receiverCard.ConstData.ChipRegisterGroups[2].Red.GetBitsValue(2, 1));
            var result = (float)pmn / (float)(nValue);
            return result;
        }
        #endregion

        #region 刷新率计算
        /// <summary>
        ///  零源时钟频率(SRAMCLK频率):SRAMCLK数量 
        /// </summary>
        /// 返回实际时钟的零源时钟频率(MHz) 
        public string GetGclkFreq(ReceiverCard receiverCard, float dclkFreq)
        {
            // DCLK frequency times PMN, with two decimals in the current culture plus "MHz"; 25
            // with PMN 4 gives "100.00MHz".
            string result = (dclkFreq * GetPMN(receiverCard)).ToString("f2") + "MHz";
            return result;
        }

        /// <summary>
        ///  零源时钟频率(SRAMCLK频率)
        /// </summary>
        /// 返回实际时钟的零源时钟频率(MHz) 
        public float GetGclkFreqNum(ReceiverCard receiverCard, float dclkFreq)
        {
            var result = (float)dclkFreq * GetPMN(receiverCard);
            return result;
        }

        /// <summary>
        /// 返回对应刷新率时DCLK参数的值
        /// </summary>
        public double GetDclkFreMin(ReceiverCard receiverCard, float filedRate)
        {
            // A non-positive rate falls back to 60 Hz.
            if (filedRate <= 0f)
            {
                filedRate = 60f;
            }
            uint val = receiverCard.ConstData.CapabilityParam.BlankOptPreSet * 1000;
            int temp = 8;//分频因子固定为8
            // Field time in ns minus the preset scaled by 1000, divided by the DCLK count of one
            // field (80 + 5S + 16*scans*S + 2*scans + 2, where S is shift units), then by 8. It
            // needs SetPreNumer to have set S and the scan count.
            double template1 = (Math.Pow(10, 9d) / filedRate - val) / (80 + 5 * _shiftNumPerSubField + 16 * _scanCount * _shiftNumPerSubField + _scanCount * 2 + 2) / temp;

            // Inverts the per-cycle time; the *8 cancels the /8 above, 1e3 scales the result, and
            // it is rounded to 2 decimals.
            double dclkFrepMin = 1 / (template1 * 8) * 1e3;
            return Math.Round(dclkFrepMin, 2);
        }
        #endregion

        #region OE外部插入时间[10-125ns?]
        /// <summary>
        /// 获取T1数值
        /// T1计算 = (125e6 * 场工作周期 - 38 * DCLK_Unit_cycle 
        ///         - (Black_Off_Ctrl[235]+ Total_Unit_cnt_num[668])  * DCLK_Unit_cycle * Scan_num - 2 * DCLK_Unit_cycle) 
        ///         / (Scan_num * ref_num[204]  * DCLK_Unit_cycle) / s
        /// </summary>
        /// <param name="vsFreq"></param>
        /// <returns></returns>
        public float GetT1(float vsFreq)
        {
            /* 每子场时间*/
            var emp1 = 125f * (vsFreq - _fieldWaitTime) * 1000;
            var template1 = 38 * _dclkUnitCycle;
            // Reads TotalGclkUintCountPerScan from the card, which UpdateCapability writes before
            // calling this.
            float template2 = (_blackingTime + (long)_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan) * _dclkUnitCycle;
            var template3 = 2 * _dclkUnitCycle;
            // T1 is the ticks left after the 38-cycle overhead and all refresh rows, spread over
            // scans * rows * d, giving spare DCLK units per row per scan. The parameter is used as
            // a time in ms, and UpdateCapability passes _fieldPeriod.
            try
            {
                // T1计算
                var t1 = (emp1 - template1 - (template2 * _scanCount + template3) * _refNumPerVs) / (_scanCount * _refNumPerVs * _dclkUnitCycle);
                // The OE extern times derive from this value: with T1 = 3.4, 32 scans and d = 4,
                // the scan time is floor(3.4) * 4 = 12 and the refresh time is floor(0.4 * 32) * 4
                // = 48.
                return t1;
            }
            catch (Exception ex)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo { Caption = "ICND2153U 公式计算异常", Content = "Function = GetT1, ex = $" + ex.StackTrace });
                return 0;
            }
        }

        /// <summary>
        /// OE扫描的外部插入时间(ExtTimeForOEScan参数值; 支持P-615的参数)
        /// </summary>
        /// <param name="vsFreq"></param>
        /// <returns></returns>
        public UInt16 GetOeScanExternTime(float vsFreq)
        {
            /* 获取T1数值 */
            var OeT1 = GetT1(vsFreq);
            /* 得到T-us * 40 个单位*/
            var emp1 = (int)Math.Floor(OeT1);
            /* 得到T * 40 = OE的外部插入时间; */
            return (ushort)(emp1 * _dclkUnitCycle);
        }

        /// <summary>
        /// OE刷新的外部插入时间(ExtTimeForOERef参数值; 支持P-615的参数)
        /// </summary>
        /// <param name="vsFreq"></param>
        /// <returns></returns>
        public UInt16 GetOeRefExternTime(float vsFreq)
        {
            /* 获取T1数值 */
            var OeT1 = GetT1(vsFreq);
            /* 得到T - us*/
            var emp1 = (int)Math.Floor(OeT1);
            // ceil向上取整 floor向下取整
            /* 得到T - us的小数部分(除去整数部分）*/
            var emp2 = OeT1 - emp1;
            /* 得到T - ns */
            var template1 = emp2 * _scanCount;
            /* 得到T - *取整 */
            var emp3 = (int)Math.Floor(template1);
            /* 得到OE - 25个单位*/
            return (ushort)(emp3 * _dclkUnitCycle);
        }
        #endregion

        /// <summary>
        /// Blank time in DCLK units, rounded up, minus (floor(4 / PMN) + 3), and never below 2; for
        /// example, blank 100, cycle 4 and PMN 4 give 25 - 4 = 21. SetPreNumer calls this, and the
        /// catch returns 0.
        /// </summary>
        public int GetLineOpUnitNumPerScan(ReceiverCard receiverCard)
        {
            try
            {
                // 扫描总时钟点数 
                var totalGclkCountPerScan = (int)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / (double)receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
                var blankLineNum = (int)(totalGclkCountPerScan - (Math.Floor(4 / GetPMN(receiverCard)) + 3));
                blankLineNum = (blankLineNum >= 2) ? blankLineNum : 2;
                return blankLineNum;
            }
            catch (Exception ex)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo { Caption = "公式计算异常", Content = "Function = GetLineOpUnitNumPerScan, ex = $" + ex.StackTrace });
                return 0;
            }
        }


        /// <summary>
        /// Expects param[0] to be a ReceiverCard and param[1] a boxed float field rate. It returns
        /// null on too few arguments or on a card without modules, and true after all values are
        /// written.
        /// </summary>
        public object UpdateCapability<T>(params object[] param)
        {
            if (param == null || param.Length < 2)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo { Caption = "ICND2153U传参错误", Content = "Function = UpdateCapability" });
                return null;
            }
            _receiverCard = (ReceiverCard)param[0];
            // Unboxing needs exactly a float; any other numeric type throws InvalidCastException.
            float vsFreq = (float)param[1];
            SetPreNumer(_receiverCard, vsFreq);
            if (_receiverCard == null
                || _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos == null
                || _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos.Length == 0)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo { Caption = "ICND2153U传参错误", Content = "Function = UpdateCapability" });
                return null;
            }
            // Shift units are recomputed and written back before GetTotalUnitNumPerSubfield, which
            // reads them.
            _shiftNumPerSubField = ChipCaculatorHelper.GetShiftUnitCount(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint)_shiftNumPerSubField;
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)GetTotalUnitNumPerSubfield();
            _maxUnitNumPerScan = _totalUnitNumPerSubField - 3;
            // _R must be set before the next two calls, which divide by it.
            _R = GetPMN(_receiverCard);
            _gclkNumPerScan = GetGclkNumPerScanfloat(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)GetGclkUnitNumPerScan(_receiverCard);
            // The order below matters: refresh rows use the per-scan units just stored, the
            // per-scan total needs the rows, brightness and gray depth need both, and the OE times
            // read TotalGclkUintCountPerScan.
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)GetRefNumPerVs(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)GetTotalGclkUnitNumPerScan();
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = GetBrightEfficiency();
            _receiverCard.ConstData.CapabilityParam.GrayDepth = GetGrayDepth(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GclkUnitCycle = _receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            // 支持P615？ OE扫描 & OE刷新    
            if (ConstFunctionList.Instance.IsSupportScanP615)
            {
                // Passes the field period in ms, which GetT1 uses as a time.
                _receiverCard.ConstData.CapabilityParam.OeScanExternTime = GetOeScanExternTime(_fieldPeriod);
                _receiverCard.ConstData.CapabilityParam.OeRefExternTime = GetOeRefExternTime(_fieldPeriod);
            }
            return true;
        }

        /// <summary>
        /// The chip has no M1/M2 transfers.
        /// </summary>
        int ICommonCaculator.GetM1TranCntNum()
        {
            return 0;
        }

        int ICommonCaculator.GetM2TranCntNum()
        {
            return 0;
        }

        /// <summary>
        /// Truncates the float per-scan count toward zero.
        /// </summary>
        int ICommonCaculator.GetGclkNumPerScan(ReceiverCard receiverCard)
        {
            return (int)GetGclkNumPerScanfloat(receiverCard);
        }
    }
}
