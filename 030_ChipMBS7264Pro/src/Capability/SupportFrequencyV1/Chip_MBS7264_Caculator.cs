/*
 * Computes timing parameters for one receiver card from a field frequency, its capability settings
 * and fields of its chip register groups, then writes the results back into that card.
 * UpdateParameters runs three steps in order: SetPreNumer caches the card and its inputs,
 * CalculateAllParameters derives the values in a fixed sequence, and UpdateScanBdProperty copies
 * them onto the card. The Get methods share state through private fields instead of arguments.
 * GetWaitTime sets tdclk, tgclk and _tdth, GetRefNumPerVs sets _realRefNumPerVs, and
 * GetTotalGclkUnitNumPerScan sets the value that GetM2TranCntNum inverts. Calling them out of
 * order reads stale or zero fields.
 */
namespace Chip_MBS7264_Pro.Capability.SupportFrequencyV1
{
    using Nova.DMLayer.Object.ScanBoard;
    using ChipCommon.Interfaces;
    using System.Collections.Generic;
    using System;
    using Nova.DMLayer.Object.CabinetConstruction;
    using Nova.DMLayer.Common;
    using Nova.PDLayer.Plugins.ChipCommon;
    using Chip_MBS7264_Pro.CommonClass;
    using Common.Log;

    /// <summary>
    /// 相关参数计算函数的封装类
    /// </summary>
    class Chip_MBS7264_Caculator : IUpdateCapability,ICommonCaculator
    {
        /// <summary>
        /// Read from CapabilityParam.DclkUnitCycle in SetPreNumer. A zero value makes the integer
        /// division in GetGclkNumPerScan throw DivideByZeroException.
        /// </summary>
        private byte _dclkUnitCycle = 0;              //单位DotClk的Cycle数
        /// <summary>
        /// Taken from the first module only, and used as a divisor in the per-scan formulas.
        /// </summary>
        private int _scanCount = 0;                   //模块扫描类型
        /// <summary>
        /// Milliseconds per field, set as 1000 / vsFreq, so 60 Hz gives about 16.667.
        /// </summary>
        private float _fieldPeriod = 0;               //场正点时间
        /// <summary>
        /// Readonly, so M1TranCount always receives 3.
        /// </summary>
        private readonly int _m1TranCntNum = 3;            //MX预消隐
        /// <summary>
        /// Starts at 3 and is read by GetTotalGclkUnitNumPerScan before GetM2TranCntNum replaces
        /// it, so a fresh instance budgets with 3.
        /// </summary>
        private int _m2TranCntNum = 3;                //MX后消隐TranCnt
        /// <summary>
        /// Seeded from CapabilityParam in SetPreNumer, then replaced by GetRefNumPerVs' result
        /// before GetBrightEfficiency reads it.
        /// </summary>
        private int _refNumPerVs = 0;                 //每场刷新次数
        private int _totalUnitNumPerSubField = 0;     //TotalUnitNum
        /// <summary>
        /// Seeded from CapabilityParam, then recomputed by CaculateShiftUnitNum.
        /// GetTotalUnitNumPerSubfield reads whichever value is current.
        /// </summary>
        private int _shiftNumPerSubField = 0;         //ShiftPerSubField
        /// <summary>
        /// BlankUintNumPerScan from CapabilityParam. It is multiplied by tdclk in GetWaitTime and
        /// takes part in both per-scan budget formulas.
        /// </summary>
        private int _blackingTime = 0;                //消隐时间
        private float _brightEfficiency = 0;          //亮度有效率

        #region 中间计算值
        /// <summary>
        /// 0.03 when ShortenSynchronizationTime is set, else 0.1. It is subtracted from the field
        /// period before the 125x scaling.
        /// </summary>
        private float _fieldWaitTime;               //场等待时间
        private int _totalGclkUnitNumPerScan;       //Gclk单位数/扫描线
        private int _realRefNumPerVs;               //实际刷新次数
        /// <summary>
        /// Set by GetWaitTime. Twice its value feeds the budget formulas and is written, truncated
        /// to short, into SixthConfigRegister[0].
        /// </summary>
        private float _tdth;                        //等待时间
        private int _gclkNumperScan;                //GclkCountPerScan
        /// <summary>
        /// Set by GetWaitTime and read by GetGclkNumPerScan and GetBrightEfficiency.
        /// </summary>
        float tgclk, tdclk;
        #endregion

        /// <summary>
        /// Set by SetPreNumer and read by UpdateScanBdProperty and GetBrightEfficiency. The Get
        /// methods that take a card parameter use that argument instead.
        /// </summary>
        private ReceiverCard _receiverCard { get; set; }

        /// <summary>
        /// 点击计算触发的计算函数
        /// </summary>
        /// <param name="scanBdProperty">接收卡</param>
        /// <param name="vsFreq">场频</param>
        /// <returns>计算是否成功 成功true；失败false</returns>
        public bool UpdateParameters(ReceiverCard scanBdProperty, float vsFreq)
        {
            // SetPreNumer must cache the card before CalculateAllParameters reads it, and
            // UpdateScanBdProperty only copies what that calculation left in the fields. The
            // method returns true on every path that does not throw.
            SetPreNumer(scanBdProperty, vsFreq);
            CalculateAllParameters(_receiverCard);
            UpdateScanBdProperty();
            return true;
        }
        /// <summary>
        /// 初始化前置条件的参数
        /// </summary>
        /// <param name="scanBdProperty"></param>
        /// <param name="vsFreq"></param>
        public void SetPreNumer(ReceiverCard scanBdProperty, float vsFreq)
        {
            _receiverCard = scanBdProperty;
            _fieldWaitTime = 0.1f;
            _shiftNumPerSubField = (int)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            // With vsFreq in Hz this gives the field period in milliseconds, so 50 Hz gives 20.
            _fieldPeriod = 1000.0f / vsFreq;

            if (scanBdProperty.ControlParam.ShortenSynchronizationTime)
            {
                _fieldWaitTime = 0.03f;
            }
            else
            {
                _fieldWaitTime = 0.1f;
            }

            #region 根据SmartSetting刷新部分参数
            // Only the first module is consulted, and an empty ModuleInfos throws here.
            _scanCount = (int)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            _dclkUnitCycle = (byte)_receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            _refNumPerVs = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            _blackingTime = (int)_receiverCard.ConstData.CapabilityParam.BlankUintNumPerScan;
            #endregion
        }

        /// <summary>
        ///从IC寄存器记录值更新到接收卡对象
        /// </summary>
        private void UpdateScanBdProperty()
        {
            // The casts truncate: a negative result, or one above 65535, keeps only its low 16
            // bits as ushort.
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)_totalGclkUnitNumPerScan;
            _receiverCard.ConstData.CapabilityParam.M1TranCount = (uint)_m1TranCntNum;
            _receiverCard.ConstData.CapabilityParam.M2TranCount = (uint)_m2TranCntNum;
            _receiverCard.ConstData.CapabilityParam.IsEnabledMxTran = true;
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)_refNumPerVs;
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)_gclkNumperScan;
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)_totalUnitNumPerSubField;
            _receiverCard.ConstData.CapabilityParam.MaxGamma = 4095;
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = _brightEfficiency;
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint)_shiftNumPerSubField;

            // _tdth is a float, so doubling and casting to short drops the fraction; 3.7 becomes
            // 7.
            _receiverCard.Scanboard02Info.SixthConfigRegister[0] = (short)(_tdth * 2);
        }

        /// <summary>
        ///根据接收卡对象计算相关参数
        /// </summary>
        /// <param name="scanBdProperty"></param>
        private void CalculateAllParameters(ReceiverCard scanBdProperty)
        {
            ModuleInfo module = scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0];
            // Each step reads fields set by earlier ones: _tdth, tdclk and tgclk from GetWaitTime,
            // the shift count from CaculateShiftUnitNum, and _realRefNumPerVs from GetRefNumPerVs.
            // _totalGclkUnitNumPerScan is also set before GetM2TranCntNum inverts it, so
            // reordering these lines changes the results.
            _tdth = GetWaitTime(scanBdProperty);
            _shiftNumPerSubField = CaculateShiftUnitNum(module.PixelCols, module.PixelRows, module.TotalPointInTable, (ModuleDataDirectionType)module.DataDirectionType, module.PixelColsOfEnclosingRectangle, module.PixelRowOfEnclosingRectangle);
            _totalUnitNumPerSubField = GetTotalUnitNumPerSubfield();
            _gclkNumperScan = GetGclkNumPerScan(scanBdProperty);
            _refNumPerVs = GetRefNumPerVs(scanBdProperty);
            // Uses the current _m2TranCntNum (3 on a fresh instance). The next line then solves
            // the same budget for M2 from this truncated result, so the leftover goes to M2.
            _totalGclkUnitNumPerScan = GetTotalGclkUnitNumPerScan();
            _m2TranCntNum = GetM2TranCntNum();
            _brightEfficiency = GetBrightEfficiency();
        }

        /// <summary>
        /// 优化2020.07.30
        /// 更新模块的相关能力参数
        /// </summary>
        public object UpdateCapability<T>(params object[] param)
        {
            // Returns boxed false rather than throwing when there are fewer than two params, the
            // first is not a ReceiverCard, or the second's text does not parse as a float. Extra
            // params and T are ignored.
            if (param == null || param.Length < 2) return false;

            if (!(param[0] is ReceiverCard)) return false;

            // Parsing the ToString text accepts either a float or a numeric string, and
            // float.TryParse uses the current culture.
            if (!float.TryParse(param[1].ToString(), out float vsFreq)) return false;

            return this.UpdateParameters(param[0] as ReceiverCard, vsFreq);
        }

        /// <summary>
        /// 优化2020.07.30
        /// 计算每个SubField里面的UnitNum总数
        /// </summary>
        /// <returns>计算TotalUnitNum值并返回</returns>
        public int GetTotalUnitNumPerSubfield()
        {
            // A is 125 times the field time left after the wait, in microseconds. At 60 Hz with a
            // 0.1 wait, 125 × 16.567 × 1000 ≈ 2,070,833.
            float A = Convert.ToSingle(125.0f * (_fieldPeriod - _fieldWaitTime) * 1000.0f);
            // The middle term is integer arithmetic, so an odd (shift + 8) × cycle product loses
            // its half before the float addition.
            float B = 33 + (_shiftNumPerSubField + 8) * _dclkUnitCycle / 2 + 4 * (_dclkUnitCycle + 1);
            // Worked example: A ≈ 2,070,833 with shift 64, cycle 4 and scan 32 gives B = 33 + 144
            // + 20 = 197 and C = 8. Then ((2,070,636 / 32 − 8) / 16 − 5) / 2 ≈ 2019.4, which is
            // returned as 2019.
            float C = _dclkUnitCycle + _dclkUnitCycle;

            // _dclkUnitCycle / 2f keeps the half (5 gives 2.5). Convert.ToInt32 rounds to the
            // nearest even value, unlike the truncating (int) casts elsewhere.
            return Convert.ToInt32((((A - B) / _scanCount - C) / 16f - (_dclkUnitCycle + 1)) / (_dclkUnitCycle / 2f));
        }

        /// <summary>
        /// 优化2020.07.30
        /// 计算当前接收卡的RefNumPerVs
        /// </summary>
        /// <param name="receiverCard">接收卡属性</param>
        /// <returns>计算RefNumPerVs值并返回</returns>
        public int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            // The M1 field enters below as a power of two times 16, so a field value of 1 gives
            // 32.
            int controlMode = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[8].Red, 15, 15);
            int m1TranCntNum = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 3, 2);
            int m1TranTime = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[8].Red, 3, 0);
            int refExpandTime = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[8].Red, 14, 12);
            int refLastTime = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].VRed, 15, 0);

            //首先展开过程
            if (controlMode == 0)
            {
                // In mode 0 only the base count is used, so M1 field 1 and M1 time 3 give 2^1 × 16
                // + 3 = 35.
                _realRefNumPerVs = (int)(Math.Pow(2, m1TranCntNum) * 16 + m1TranTime);
            }
            else
            {
                //再采用7263的模式2
                if (refExpandTime == 0)
                    _realRefNumPerVs = (int)(Math.Pow(2, m1TranCntNum) * 16 + m1TranTime + refLastTime);
                else
                    _realRefNumPerVs = (int)((Math.Pow(2, m1TranCntNum) * 16 + m1TranTime) * (refExpandTime + 1));
            }

            // In the other mode, that base of 35 becomes 35 + refLastTime when the expand field is
            // 0, or 35 × (expand + 1) otherwise (105 for expand 2). The value is kept in
            // _realRefNumPerVs for the later budget methods.
            return _realRefNumPerVs;
        }

        /// <summary>
        /// 优化2020.07.30
        /// 计算须扫描所有行需要的行锁存时间数
        /// </summary>
        /// <returns>计算Gclk数/扫描线并返回</returns>
        public int GetTotalGclkUnitNumPerScan()
        {
            int result;
            // This is the same budget A as in GetTotalUnitNumPerSubfield. Overhead B depends on
            // _tdth and the current _m2TranCntNum.
            float constA = Convert.ToSingle(125.0f * (_fieldPeriod - _fieldWaitTime) * 1000.0f);
            float constB = (6 + _tdth * 2) * _dclkUnitCycle + (_m2TranCntNum + 1) * 3;
            float constC = _dclkUnitCycle + (_m2TranCntNum + 1);

            // Divides the budget across refreshes and scan lines, converts it to counts of
            // _dclkUnitCycle and removes the blanking. The (int) cast truncates toward zero, and
            // the result is negative when the budget is too small.
            result = (int)((((constA - constB) / _realRefNumPerVs - constC) / _scanCount - 2 * (_m2TranCntNum + 1)) / _dclkUnitCycle - _blackingTime);

            return result;
        }

        /// <summary>
        /// 优化2020.07.30
        /// 计算接收卡等待时间
        /// </summary>
        /// <param name = "receiverCard">接收卡属性</param>
        /// <returns>计算等待时间值并返回</returns>
        public float GetWaitTime(ReceiverCard receiverCard)
        {
            // clktype is 2 to the power (3 − field), so field values 0 to 3 give 8, 4, 2 and 1;
            // clknum adds 1 to its field.
            uint tdt = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 6, 0);
            uint clkdiv = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 11, 7);
            double clktype = Math.Pow(2, 3 - UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 13, 12));
            uint clknum = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 10, 8) + 1;
            // tdclk = 1000 × cycle / 125 = 8 × cycle, so cycle 4 gives 32.
            tdclk = (float)(1.0 * Math.Pow(10, 3) * _dclkUnitCycle / 125);
            // With tdt 64, clkdiv 2, clktype 2 and clknum 4: 64 / 16 = 4, so tgclk = 32 / 4 = 8.
            // The arithmetic is floating point, so zero fields give infinite, NaN or zero values
            // rather than an exception.
            tgclk = (float)(tdclk / (tdt / (clkdiv * clktype * clknum)));//Tgclk = Tdclk/(Tdt/(GclkDiv*Tdtype*GclkNum));

            uint maxt5 = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Red, 9, 0);
            // Values below 3 are raised to 3 before scaling by tgclk.
            maxt5 = maxt5 < 3 ? 3 : (uint)maxt5;
            float pwm = maxt5 * tgclk;

            // With blanking 10, tdclk 32, maxt5 3 and tgclk 8: (320 + 24) / 160 = 2.15.
            _tdth = (_blackingTime * tdclk + pwm) / 160;

            return _tdth;
        }
        /// <summary>
        /// 计算亮度有效率SDdclk/(Tlh*SgClkNum*PWM/(TgclkUintCountPerScan+BlankCount)/(125*100000
        /// </summary>
        public float GetBrightEfficiency()
        {
            try
            {
                float result;
                // Reads the same register fields as GetWaitTime; totalGclkNum is the field
                // GetWaitTime calls tdt.
                uint totalGclkNum = UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[4].Red, 6, 0);
                uint gclkDiv = UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[4].Red, 11, 7);
                double gclkType = Math.Pow(2, 3 - UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[4].Red, 13, 12));
                uint gclkNum = UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Red, 10, 8) + 1;
                // The M1 count (2^field × 16) and Duty (16 minus a group-0 field) together form
                // the key for the PWM table lookup.
                int m1TranCntNum = (int)(Math.Pow(2, UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Red, 3, 2)) * 16);
                uint Duty = 16 - UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Red, 6, 5);
                List<Tuple<int, int, int>> result_ = CommonFunc.Instance.GetPwm();
                int Pwm = 0;
                // The loop has no break, so when several entries match the last one wins. With no
                // match Pwm stays 0 and the result is 0.
                foreach (Tuple<int, int, int> item in result_)
                {
                    if (item.Item1 == Duty && item.Item2.Equals(m1TranCntNum))
                    {
                        Pwm = item.Item3;
                    }
                }

                // Uses tdclk from GetWaitTime and the _refNumPerVs already replaced by
                // GetRefNumPerVs. The product is rounded to four decimal places.
                result = (float)Math.Round(Pwm * gclkDiv * gclkType * gclkNum / totalGclkNum * _scanCount * _refNumPerVs * tdclk / (_fieldPeriod * Math.Pow(10, 6)), 4);
                return result;
            }
            catch (DivideByZeroException ex)
            {
                // A DivideByZeroException is logged and reported as 0 instead of being rethrown.
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "MBS7264计算亮度有效率除零异常",
                    Content = $"Function = {nameof(GetBrightEfficiency)}，{nameof(Exception)} = {ex.ToString()}",
                    ErrLevel = ErrLevel.Error
                });
                return 0;
            }
        }

        /// <summary>
        /// 占位无实质内容作用
        /// 计算MX前消隐TranCnt
        /// </summary>
        /// <returns></returns>
        public int GetM1TranCntNum()
        {
            // Callers get NotSupportedException; M1 comes from the readonly _m1TranCntNum.
            throw new NotSupportedException();
        }

        /// <summary>
        /// 优化2020.07.30
        /// 计算MX后消隐tranCnt
        /// </summary>
        /// <returns>计算MX后消隐TranCnt值并返回</returns>
        public int GetM2TranCntNum()
        {
            int result;
            // Solves the GetTotalGclkUnitNumPerScan formula for M2. With T the total, S the scan
            // count, R the real refresh count and d the cycle: A − (6 + 2·tdth)·d − (T +
            // blank)·d·R·S − R·d = (M2 + 1)·((2S + 1)·R + 3).
            float constA = Convert.ToSingle(125.0f * (_fieldPeriod - _fieldWaitTime) * 1000.0f -
            (6 + _tdth * 2) * _dclkUnitCycle);
            float constB = (_totalGclkUnitNumPerScan + _blackingTime) * _dclkUnitCycle * _realRefNumPerVs * _scanCount;
            float constC = _realRefNumPerVs * _dclkUnitCycle;
            float constD = (2 * _scanCount + 1) * _realRefNumPerVs + 3;

            // The (int) cast truncates toward zero before the floor below is applied.
            result = (int)((constA - constB - constC) / constD - 1);

            // 3 is the minimum, the same starting value GetTotalGclkUnitNumPerScan budgets with.
            if (result < 3) result = 3;

            return result;
        }

        /// <summary>
        /// 优化2020.07.30
        /// 计算ShiftUnitNum
        /// </summary>
        /// <param name="modWidth">当前模组宽度</param>
        /// <param name="modHeight">当前模组高度</param>
        /// <param name="modTotalPointInTable">当前模组点密度</param>
        /// <param name="directionType">模组数据传输方向</param>
        /// <param name="cabinetRealWidth">当前箱体宽度</param>
        /// <param name="cabinetRealHeight">当前箱体高度</param>
        /// <returns></returns>
        public int CaculateShiftUnitNum(int modWidth, int modHeight, int modTotalPointInTable,
            ModuleDataDirectionType directionType, int cabinetRealWidth, int cabinetRealHeight)
        {
            int result;
            // By-column modules divide the enclosing width by the module width; others divide the
            // heights. Integer division drops a partial module, so 130 / 64 gives 2, and 2 × 16
            // points gives 32. A zero module size throws DivideByZeroException.
            if (directionType == ModuleDataDirectionType.ByColTransfer)
            {
                result = cabinetRealWidth / modWidth;
            }
            else
            {
                result = cabinetRealHeight / modHeight;
            }

            return result * modTotalPointInTable;
        }

        /// <summary>
        /// 优化2020.07.30
        /// 计算Gclk数/扫描线
        /// </summary>
        /// <param name="receiverCard">接收卡属性</param>
        /// <returns>计算GclkCountPerScan值并返回</returns>
        public int GetGclkNumPerScan(ReceiverCard receiverCard)
        {
            //生成一行数据周期
            uint maxt3 = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Red, 9, 0);
            // maxt3 reads the same group-1 field as maxt5 in GetWaitTime. Both maxt3 and maxt4 are
            // floored at 3.
            maxt3 = maxt3 < 3 ? 3 : (uint)maxt3;

            uint maxt4 = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 7, 0);
            maxt4 = maxt4 < 3 ? 3 : (uint)maxt4;

            //MAXt3
            float maxt3_Value_i16 = (float)maxt3 * tgclk;

            // The difference between the same field in groups 1 and 11, scaled by tgclk.
            float preRow = (float)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Red, 14, 10) - UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[11].Red, 14, 10)) * tgclk;
            
            //MAXt4
            float maxt4_value_i16 = (float)maxt4 * tgclk;

            ////MAXt5
            float maxt5_value_i16 = (float)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 14, 10)) * tgclk;
            
            /////m1tn
            int m1Tn;
            // Uses the same M1 and Duty key and last-match PWM lookup as GetBrightEfficiency.
            int m1TranCntNum = (int)(Math.Pow(2, UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 3, 2)) * 16);
            uint Duty = 16 - UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 6, 5);

            List<Tuple<int, int, int>> result = CommonFunc.Instance.GetPwm();

            int Pwm = 0;
            foreach (Tuple<int, int, int> item in result)
            {
                if (item.Item1 == Duty && item.Item2.Equals(m1TranCntNum))
                {
                    Pwm = item.Item3;
                }
            }

            // The PWM steps are scaled by tgclk and truncated to int before the sum.
            m1Tn = (int)(Pwm * tgclk);

            // The cast applies to the float sum, which is then divided as integers by
            // _dclkUnitCycle × 8. That divisor equals tdclk, so a sum of 1000 with cycle 4 gives
            // 31. A zero cycle throws DivideByZeroException.
            return (int)(maxt3_Value_i16 + preRow + maxt4_value_i16 + maxt5_value_i16 + m1Tn) / (_dclkUnitCycle * 8);
        }

        /// <summary>
        /// This member and GetGrayDepth below only throw NotSupportedException.
        /// </summary>
        public int GetGclkUnitNumPerScan(ReceiverCard receiverCard)
        {
            throw new NotSupportedException();
        }

        public byte GetGrayDepth(ReceiverCard receiverCard)
        {
            throw new NotSupportedException();
        }
    }
}
