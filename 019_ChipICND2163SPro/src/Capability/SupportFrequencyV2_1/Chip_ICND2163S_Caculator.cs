/*
 * Derives an ICND2163S receiver card's scan-timing capabilities from the card's constant data and
 * chip register groups, then writes them back into its CapabilityParam. UpdateCapability is the
 * entry point. SetPreNumer first loads shared fields such as field period, scan mode, DCLK unit
 * cycle, blank times and line-operation units, and each Get method then reads those fields. Order
 * matters because later steps read fields that earlier steps set: GetGclkUnitNumPerScan fills
 * _gclkUnitNumPerScan for GetRefNumPerVs, whose _refNumPerVs then feeds GetTotalGclkUnitNumPerScan
 * and GetBrightEfficiency. MaxGamma is stored before GetGrayDepth reads it, GetR supplies a
 * register-derived divisor to several formulas, and GetRefNumPerVs also writes a chip register.
 */
using System;
using ChipCommon.Helper;
using Common.Log;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;


namespace Chip_ICND2163S_Pro.Capability.SupportFrequencyV2_1
{
    /// <summary>
    /// Holds the last card and its derived values in fields, so every Get method that takes no card
    /// relies on an earlier SetPreNumer call.
    /// </summary>
    public class Chip_ICND2163S_Caculator : ChipCommon.Interfaces.IUpdateCapability, ChipCommon.Interfaces.ICommonCaculator
    {
        /// <summary>
        /// Must run before the Get methods, because it caches card values in fields. With vsFreq 60
        /// the field period is 1000/60 ≈ 16.67, and the 0.1 wait time and BlankOptPreSet/1000 are
        /// subtracted from it in later formulas. The scan mode comes only from the first module's
        /// ScanType.
        /// </summary>
        public void SetPreNumer(ReceiverCard scanBdProperty,  float vsFreq)
        {
            _receiverCard = scanBdProperty;
            _fieldWaitTime = 0.1f;
            _shiftNumPerSubField = (int)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            _fieldPeriod = 1000.0f / vsFreq;
            _scanMode = (int) _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            _dclkUnitCycle = (byte)_receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            _refNumPerVs = (int) _receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            _blankOptPreSet = _receiverCard.ConstData.CapabilityParam.BlankOptPreSet / 1000.0f;
            _blankUnitNumPerScan =
                (int) Math.Ceiling(_receiverCard.ConstData.DecodeParamCBB.BlankTime*1.0/
                                   _dclkUnitCycle);
            // Computed straight from the card's own DclkUnitCycle, so it does not depend on the
            // fields assigned above.
            _lineOpUnitNumPerScan = GetLineOpUnitNumPerScan(scanBdProperty);
            // Fixed latch count, used as part of the final divisor in GetTotalUnitNumPerSubfield.
            _channel = 16;

        }

        #region 每subfield内的总时间单元数
         
        public int GetTotalUnitNumPerSubfield()
        {
            float a = 125f*(_fieldPeriod - _fieldWaitTime)*1000f;
            float b = (79 + _shiftNumPerSubField * 5)*_dclkUnitCycle;
            float c = 2*_dclkUnitCycle;
            // The int cast happens before dividing by channel times dclk, so that last step is
            // truncating integer division, and a zero DCLK cycle throws there. Example: period
            // 16.67, shift 16, dclk 4, scan 32 gives a ≈ 2,070,833 and b = 636. Then (a−b)/32−8 ≈
            // 64,685, and 64,685/64 = 1010.
            _totalUnitNumPerSubField = (int)((a - b)/ _scanMode - c)/(_channel* _dclkUnitCycle);
            return _totalUnitNumPerSubField;
        }
        #endregion

        #region  每vs内的REF数
        public int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            try
            {
                // Reads _gclkUnitNumPerScan and _lineOpUnitNumPerScan, so SetPreNumer and
                // GetGclkUnitNumPerScan must run first. The quotient below is truncated toward
                // zero.
                float a = 125f * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000f;
                float b = 50*_dclkUnitCycle + 2*_dclkUnitCycle;
                float c = (_gclkUnitNumPerScan + _lineOpUnitNumPerScan) * _dclkUnitCycle;
                float d = 2 * _dclkUnitCycle;
                _refNumPerVs = (int)((a - b) / (c * _scanMode + d));
                int value = _refNumPerVs;
                UInt32 reg = receiverCard.ConstData.ChipRegisterGroups[23].Red;
                // Bit 6 of group 23 selects two-line mode, where the count is capped at 256 and
                // the register value is half of it. For example, a computed 300 returns 256 and
                // writes 128 − 1 = 127.
                if (UIntOperation.GetBitsValue(reg, 6, 6) == 1) //两行模式
                {
                    _refNumPerVs = _refNumPerVs > 256 ? 256 : _refNumPerVs;
                    value = _refNumPerVs / 2;
                    value = value > 256 ? 256 : value;
                }
                else
                {
                    reg = receiverCard.ConstData.ChipRegisterGroups[25].Red;
                    // With bit 1 of group 25 set, the count drops by one, so 100 returns 99 and
                    // writes 98.
                    if (UIntOperation.GetBitsValue(reg, 1, 1) == 1)
                    {
                        // Counts above 256 are held at 255; otherwise the byte cast keeps the
                        // decremented count within 0..255 before the 128 cap.
                        _refNumPerVs = _refNumPerVs > 256 ? 255 : (byte)(_refNumPerVs - 1);
                        value = _refNumPerVs;
                    }  
                    // Outside two-line mode, both the returned count and the register value are
                    // capped at 128. For example, 200 returns 128 and writes 127.
                    _refNumPerVs = _refNumPerVs > 128 ? 128 : _refNumPerVs;
                    value = value > 128 ? 128 : value;
                }

                // The register receives value minus one as a byte, so a value of 0 becomes 255.
                ChipCommon.Helper.WriteRegisterHelper.WriteReceiverRegister(receiverCard,
                ChipCommon.Interfaces.RGBType.All, 1, 6, 0, (UInt32)(byte)(value - 1));

                return _refNumPerVs;
            }
            catch (DivideByZeroException err)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "ICND2069S芯片计算参数错误",
                    Content = "Function = GetRefNumPerVs, Exception=" + err.StackTrace,
                    ErrLevel = ErrLevel.Debug
                });
                // Zero is returned after logging, and UpdateCapability stores it as RefNumPerVs.
                return 0;
            }
        }

        #endregion

        #region 每Scan内的GCLK数
        public int GetGclkUnitNumPerScan(ReceiverCard receiverCard)
        {
            var r = GetR(receiverCard);
            // Each color sums four register fields, with group 5 weighted by 4 and group 9 by 2,
            // divides by R and adds one before rounding up. For example, 4 + 32·4 + 2·2 + 3 = 139
            // with R 2 gives ceiling(70.5) = 71.
            int red = (int) Math.Ceiling((UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[8].Red, 4, 0) 
                + UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 6, 0) * 4
                + UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[9].Red, 3, 0) * 2
                + UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[7].Red, 4, 0))/r + 1);
            int green = (int)Math.Ceiling((UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[8].Green, 4, 0) 
                + UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Green, 6, 0) * 4
                + UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[9].Green, 3, 0) * 2 
                + UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[7].Green, 4, 0))/r + 1);
            int blue = (int)Math.Ceiling((UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[8].Blue, 4, 0) 
                + UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Blue, 6, 0) * 4
                + UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[9].Blue, 3, 0) * 2 
                + UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[7].Blue, 4, 0))/r + 1);
            // The largest of the three colors is kept and cached for GetRefNumPerVs.
            _gclkUnitNumPerScan = Math.Max(Math.Max(red, green), blue);

            return _gclkUnitNumPerScan;
        }
        #endregion

        #region 每Scan GCLK数
        public int GetGclkNumPerScan(ReceiverCard receiverCard)
        {
            var r = GetR(receiverCard);
            UInt32 reg = receiverCard.ConstData.ChipRegisterGroups[5].Red;
            int gclk = (int) UIntOperation.GetBitsValue(reg, 6, 0);
            // A field value of 127 counts as 128, so 127 with R 2 gives 128·4/2 = 256. The result
            // is truncated.
            if (gclk == 127)
            {
                gclk = 128;
            }
            int value = (int)(gclk * 4 / r);
            return value;
        }
        #endregion

        #region 每Scan内的总的GCLK数
        public int GetTotalGclkUnitNumPerScan()
        {
            try
            {
                int lineOpUnitNumPerScan = _lineOpUnitNumPerScan;
                float a = 125f * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000f;
                float b = 28 * _dclkUnitCycle;
                float c = 2 * _dclkUnitCycle;

                // Divides by the capped _refNumPerVs from GetRefNumPerVs, then subtracts the
                // line-operation units after truncating the per-scan unit count.
                float value = (a - b)/_refNumPerVs - c;
                return
                    (int)(value/(_scanMode * _dclkUnitCycle)) - lineOpUnitNumPerScan;
            }
            catch(DivideByZeroException err)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "ICND2163S芯片计算参数错误",
                    Content = "Function = GetTotalGclkUnitNumPerScan, Exception=" + err.StackTrace,
                    ErrLevel = ErrLevel.Debug
                });
                return 0;
            }
        }

        #endregion

        #region 亮度效率
        public float GetBrightEfficiency()
        {
            float value = 0.0f;
            // GCLK count per scan times scan mode, REF count, 8 and DCLK cycle, divided by the
            // field period scaled by 10^6. The numerator is computed in int before the float
            // division.
            value = (GetGclkNumPerScan(_receiverCard)* _scanMode * _refNumPerVs * 8 * _dclkUnitCycle)/(_fieldPeriod*(float) Math.Pow(10, 6));
           
            return value;
        }
        #endregion

        #region 获取灰度
        public byte GetGrayDepth(ReceiverCard receiverCard)
        {
            // MaxGamma minus one picks the smallest depth from 13 to 16 whose power of two exceeds
            // it. MaxGamma 16384 gives 16383 < 2^14, so depth 14. MaxGamma 0 wraps the unsigned
            // subtraction to its maximum and yields 16.
            uint grayMax = receiverCard.ConstData.CapabilityParam.MaxGamma - 1;
            byte grayDepth;

            if (grayMax < (Math.Pow(2, 13)))
            {
                grayDepth = 13;
            }
            else if (grayMax < (Math.Pow(2, 14)))
            {
                grayDepth = 14;
            }
            else if (grayMax < (Math.Pow(2, 15)))
            {
                grayDepth = 15;
            }
            else
            {
                grayDepth = 16;
            }
            return grayDepth;
        }
        #endregion

        #region 接口方法
        public object UpdateCapability<T>(params object[] param)
        {
            _receiverCard = (ReceiverCard)param[0];
            // The second argument must be a boxed float, because unboxing a different numeric type
            // throws.
            float vsFreq = (float)param[1];

            SetPreNumer(_receiverCard, vsFreq);

            // The helper recomputes the shift count after SetPreNumer read it. The new value is
            // stored back and feeds GetTotalUnitNumPerSubfield.
            _shiftNumPerSubField = ChipCaculatorHelper.GetShiftUnitCount(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (UInt32)_shiftNumPerSubField;
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (UInt32)GetTotalUnitNumPerSubfield();
            // These assignments run in dependency order. Moving RefNumPerVs before
            // GclkCountPerScan, or GrayDepth before MaxGamma, would read stale values.
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (UInt32)GetGclkUnitNumPerScan(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (UInt32)GetRefNumPerVs(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (UInt16)GetTotalGclkUnitNumPerScan();
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = GetBrightEfficiency();
            _receiverCard.ConstData.CapabilityParam.MaxGamma = GetMaxGamma(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GrayDepth = GetGrayDepth(_receiverCard);

            return true;

        }
        #endregion

        #region 获取R值
        /// <summary>
        /// R is red divided by green times blue, with all three read from the Red field of groups
        /// 3, 2 and 4. Zero fields become 1 and a blue field of 3 becomes 4, so the divisor is
        /// never zero. For example, 8, 2 and 3 give 8/(2·4) = 1.
        /// </summary>
        public float GetR(ReceiverCard receiverCard)
        {
            int red = (int) UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[3].Red, 4, 0);
            int green = (int) UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 4, 0);
            int blue = (int) UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 1, 0);

            if (red <= 0)
            {
                red = 1;
            }

            if (green <= 0)
            {
                green = 1;
            }

            if (blue <= 0)
            {
                blue = 1;
            }
            else if(blue == 3)
            {
                blue = 4;
            }

            float value = red/(float) (green*blue);
            return value;
        }
        #endregion

        #region 算空白区间操作的单元数
        public int GetLineOpUnitNumPerScan(ReceiverCard receiverCard)
        {
            try
            {
                int blankUnitNumPerScan =
                    (int)Math.Ceiling(receiverCard.ConstData.DecodeParamCBB.BlankTime * 1.0 / receiverCard.ConstData.CapabilityParam.DclkUnitCycle);

                // Subtracts 3 plus floor(4/R) from the blank-time units and keeps at least 2.
                // Blank 20 with R 1 gives 13, and with R 2 gives 15.
                int value =
                    (int)
                        (blankUnitNumPerScan -
                         (3 + Math.Floor(4/GetR(receiverCard))));
                value = value >= 2 ? value : 2;
                return value;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "公式计算异常",
                    Content = "Function = GetLineOpUnitNumPerScan, ex = $" + ex.StackTrace,
                    ErrLevel = ErrLevel.Debug
                });
                // Any exception is logged and yields 0 instead of the minimum of 2.
                return 0;
            }
        }
        #endregion
        
        #region 获取最大灰度
        private static UInt32 GetMaxGamma(ReceiverCard receiverCard)
        {
            UInt32 maxGamma = 0;
            UInt32 vMaxGammaPerRefNum = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Red, 6, 0);
            // Group 1 bits 6..0 plus one, times group 5 bits 6..0, times 4; for example, 63 and 32
            // give 64·128 = 8192. Unlike GetGclkNumPerScan, a field of 127 is not promoted to 128
            // here.
            maxGamma = (vMaxGammaPerRefNum + 1) * UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 6, 0) * 4;
            return maxGamma;
        }
        #endregion


        /// <summary>
        /// The chip has no M1/M2 transfers.
        /// </summary>
        int ChipCommon.Interfaces.ICommonCaculator.GetM1TranCntNum()
        {
            return 0;
        }

        /// <summary>
        /// Also reports zero.
        /// </summary>
        int ChipCommon.Interfaces.ICommonCaculator.GetM2TranCntNum()
        {
            return 0;
        }

        #region 内部成员属性
        private ReceiverCard _receiverCard;

        /// <summary>
        /// 1000 divided by the VS frequency passed to SetPreNumer.
        /// </summary>
        private float _fieldPeriod = 0.0f;        //场周期
        /// <summary>
        /// BlankOptPreSet divided by 1000, subtracted from the field period in the REF and total
        /// GCLK formulas.
        /// </summary>
        private float _blankOptPreSet = 0.0f;      //消隐后时间
        private float _fieldWaitTime = 0.0f;       //消隐前时间
        private int _shiftNumPerSubField = 0;      //锁存器16选1扫码的单元个数
        private byte _dclkUnitCycle = 0;          //Dclk的一个单位周期
        private int _scanMode = 0;                //扫码模式 2扫1
        private int _channel = 0;                 //锁存器个数
        protected int _totalUnitNumPerSubField = 0;     //场内一共的单元（255*255）
        /// <summary>
        /// Starts from the card value, then is replaced by GetRefNumPerVs. Later formulas divide by
        /// it or multiply by it.
        /// </summary>
        private int _refNumPerVs = 0;             //场内一共的Ref数(场内GCLK数)
        /// <summary>
        /// Set only by GetGclkUnitNumPerScan and read by GetRefNumPerVs.
        /// </summary>
        protected int _gclkUnitNumPerScan = 0;          //255*255
        private int _blankUnitNumPerScan = 0;     //BlankTime所占的单元数
        private int _lineOpUnitNumPerScan = 0;    //算出来的空白区间操作的单元数
        
        #endregion


    }
}
