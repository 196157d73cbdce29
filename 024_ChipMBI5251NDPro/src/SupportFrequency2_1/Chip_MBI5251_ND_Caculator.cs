/*
 * Computes the MBI5251_ND timing capability values from a receiver card's register groups, its
 * first module's scan type and its stored capability parameters, and writes them back into
 * CapabilityParam. UpdateCapability is the entry point. SetPreNumer loads the private fields, the
 * shift count is then refreshed, and each Get method reads fields that earlier steps left behind.
 * Because of that, the call order inside UpdateCapability is part of the result. Fields persist
 * between calls, so a method called on its own uses whatever the last update stored.
 */
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Common.Log;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using System;

namespace Chip_MBI5251_ND_Pro.SupportFrequency2_1
{
    class Chip_MBI5251_ND_Caculator : IUpdateCapability, ICommonCaculator
    {
        #region 参数

        private ReceiverCard _receiverCard = null;
        private int _blackingTime = 0;
        private float _blankOptPreSet = 0;                      //预消隐时间
        private int _scanCount = 0;                             //扫描类型
        private byte _dclkUnitCycle = 0;                        //时钟单元周期 4/8/16
        private int _shiftNumPerSubField = 0;                   //Shift单元个数
        private float _fieldPeriod = 0;
        /// <summary>
        /// Written as a side effect of GetTotalUnitNumPerSubfield, besides being returned.
        /// </summary>
        protected int _totalUnitNumPerSubField = 0;             //每子场data数据单元数 
        private int _refNumPerVs = 0;                           //刷新次数/场
        private int _gclkNumPerScan = 0;                      //每扫描一行Gclk单元个数
        private int _gclkUnitCycle = 0;                      //Gclk单元个数
        private int _maxUnitNumPerScan = 0;          //每行刷新时间对应的单元个数
        /// <summary>
        /// SetPreNumer sets this to 0.1 on every call. It is subtracted from _fieldPeriod in both
        /// unit-count formulas.
        /// </summary>
        private float _fieldWaitTime = 0;   //场等待时间 ms 

        #endregion

        #region 计算方法

        /// <summary>
        /// Example: 60 Hz gives _fieldPeriod 16.667 and 16.567 after the wait, so temp1 ≈
        /// 2,070,833. With shift 16, dclk 8 and scan 32: temp2 = 400 and temp3 = 16. Then
        /// (2,070,433 / 32 − 16) / 128 ≈ 505.35, which truncates to 505.
        /// </summary>
        public int GetTotalUnitNumPerSubfield()
        {
            try
            {
                float temp1 = 125 * (_fieldPeriod - _fieldWaitTime) * 1000;
                float temp2 = ((32 + _shiftNumPerSubField + 2) * _dclkUnitCycle);
                float temp3 = 2 * _dclkUnitCycle;

                // The cast truncates toward zero, so fractional units are dropped.
                _totalUnitNumPerSubField = (int)(((temp1 - temp2) / _scanCount - temp3) / (16 * _dclkUnitCycle));

                return _totalUnitNumPerSubField;
            }
            catch (System.DivideByZeroException excpt)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "MBI5251_ND芯片计算参数错误",
                    Content = "Function = GetTotalUnitNumPerSubField, Exception=" + excpt.StackTrace,
                    ErrLevel = ErrLevel.Error
                });
                return 0;
            }
        }

        public float GetBrightEfficiency()
        {
            try
            {
                // The integer product is converted to double by the division. Example: gclk 128,
                // scan 32, refresh 32, gclk cycle 8 at 60 Hz gives 8,388,608 / 16,666,667 ≈ 0.503.
                return (float)(_gclkNumPerScan * _scanCount * _refNumPerVs * 8 * _gclkUnitCycle / (_fieldPeriod * Math.Pow(10, 6)));
            }
            catch (DivideByZeroException excpt)
            {
                LogHelper.WriteLog(new MsgInfo()
                 {
                     Caption = "MBI5251_ND芯片计算参数错误",
                     Content = "Function = GetBrightEfficiency()=" + excpt.StackTrace,
                     ErrLevel = ErrLevel.Error
                 });

                return 0;
            }
        }

        /// <summary>
        /// Example: 60 Hz, preset 0, dclk 8, gclk cycle 8, refresh 32, scan 32, blanking 2. That
        /// gives temp1 ≈ 2,070,833 and temp2 = 378. Then ((2,070,455 / 32 − 16) / 32 / 8) − 2 ≈
        /// 250.68, which truncates to 250.
        /// </summary>
        public int GetTotalGclkUnitNumPerScan()
        {
            try
            {
                float temp1 = 125 * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000;
                float temp2 = 16 * _dclkUnitCycle + 250;
                float temp3 = 2 * _gclkUnitCycle;

                return (int)(((temp1 - temp2) / (_refNumPerVs) - temp3) / _scanCount / _gclkUnitCycle - _blackingTime);
            }
            catch (System.DivideByZeroException excpt)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "MBI5251_ND芯片计算参数错误",
                    Content = "Function = GetTotalGclkUnitNumPerScan, Exception=" + excpt.StackTrace,
                    ErrLevel = ErrLevel.Error
                });
                return 0;
            }
        }

        /// <summary>
        /// A null card returns 0 and leaves the field unchanged. Otherwise the result is also
        /// stored in _refNumPerVs, which later steps use.
        /// </summary>
        public int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            if (null == receiverCard)
            {
                return 0;
            }

            // Group 0 bits 7–6 choose the case, and group 1 bits 10 and 9 refine it. 0 gives 64. 1
            // gives 64 when bit 10 is set, else 32. 2 gives 64 when bit 10 is set and bit 9 is
            // clear, else 32. 3 gives 32 in that same bit case, else 16.
            switch (receiverCard.ConstData.ChipRegisterGroups[0].Red.GetBitsValue(7, 6))
            {
                case 0: _refNumPerVs = 64; break;
                case 1:

                    if (receiverCard.ConstData.ChipRegisterGroups[1].Red.GetBitsValue(10, 10) == 0x00)
                    {
                        _refNumPerVs = 32;
                    }
                    else
                    {
                        _refNumPerVs = 64;
                    }
                    break;
                case 2:
                    if (receiverCard.ConstData.ChipRegisterGroups[1].Red.GetBitsValue(10, 10) > 0
                        && receiverCard.ConstData.ChipRegisterGroups[1].Red.GetBitsValue(9, 9) == 0x00)
                    {
                        _refNumPerVs = 64;
                    }
                    else
                    {
                        _refNumPerVs = 32;
                    }
                    break;
                case 3:
                    if (receiverCard.ConstData.ChipRegisterGroups[1].Red.GetBitsValue(10, 10) > 0
                        && receiverCard.ConstData.ChipRegisterGroups[1].Red.GetBitsValue(9, 9) == 0x00)
                    {
                        _refNumPerVs = 32;
                    }
                    else
                    {
                        _refNumPerVs = 16;
                    }
                    break;
            }

            return _refNumPerVs;
        }

        public int GetGclkNumPerScan(ReceiverCard receiverCard)
        {
            //gclk参数只受P2,P3位宽控制，与扫描数目，工作模式，无关
            if (null == receiverCard)
            {
                return 0;
            }

            // Mapping: case 0 gives 512 if bit 9 is set, else 1024. Case 1 gives 256 when bits 10
            // and 9 are both set, 1024 when both are clear, else 512. Cases 2 and 3 give 128, 512
            // or 256 under the same three conditions.
            switch (receiverCard.ConstData.ChipRegisterGroups[0].Red.GetBitsValue(7, 6))
            {
                case 0:
                    if (receiverCard.ConstData.ChipRegisterGroups[1].Red.GetBitsValue(9, 9) == 0x01)
                    {
                        _gclkNumPerScan = 512;
                    }
                    else
                    {
                        _gclkNumPerScan = 1024;
                    }
                    break;
                case 1:
                    if (receiverCard.ConstData.ChipRegisterGroups[1].Red.GetBitsValue(10, 10) == 0x01
                        && receiverCard.ConstData.ChipRegisterGroups[1].Red.GetBitsValue(9, 9) == 0x01)
                    {
                        _gclkNumPerScan = 256;
                    }
                    else if (receiverCard.ConstData.ChipRegisterGroups[1].Red.GetBitsValue(9, 9) == 0x00
                        && receiverCard.ConstData.ChipRegisterGroups[1].Red.GetBitsValue(10, 10) == 0x00)
                    {
                        _gclkNumPerScan = 1024;
                    }
                    else
                    {
                        _gclkNumPerScan = 512;
                    }
                    break;
                case 2:
                case 3:
                    if (receiverCard.ConstData.ChipRegisterGroups[1].Red.GetBitsValue(10, 10) > 0
                        && receiverCard.ConstData.ChipRegisterGroups[1].Red.GetBitsValue(9, 9) == 0x01)
                    {
                        _gclkNumPerScan = 128;
                    }
                    else if (receiverCard.ConstData.ChipRegisterGroups[1].Red.GetBitsValue(10, 10) == 0x00
                        && receiverCard.ConstData.ChipRegisterGroups[1].Red.GetBitsValue(9, 9) == 0x00)
                    {
                        _gclkNumPerScan = 512;
                    }
                    else
                    {
                        _gclkNumPerScan = 256;
                    }
                    break;
            }
            return _gclkNumPerScan;
        }

        /// <summary>
        /// Reads the _gclkNumPerScan and _gclkUnitCycle fields, so GetGclkNumPerScan and
        /// SetPreNumer must run first. Example: 512 base, group 2 low byte 10, group 3 low byte 6,
        /// group 4 low byte 5, cycle 8. That gives 512 + ceil(16/8) + ceil(5/8) = 515.
        /// </summary>
        public int GetGclkUnitNumPerScan(ReceiverCard receiverCard)
        {
            int value = 0;
            try
            {
                value = _gclkNumPerScan
                    + (int)Math.Ceiling((receiverCard.ConstData.ChipRegisterGroups[2].VRed.GetBitsValue(7, 0) +
                   receiverCard.ConstData.ChipRegisterGroups[3].VRed.GetBitsValue(7, 0)) * 1.0f / _gclkUnitCycle)
                   + (int)Math.Ceiling(receiverCard.ConstData.ChipRegisterGroups[4].VRed.GetBitsValue(7, 0) * 1.0f / _gclkUnitCycle);
            }
            catch (DivideByZeroException excpt)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "计算参数错误",
                    Content = "Function = GetGclkUnitNumPerScan" + excpt.StackTrace,
                    ErrLevel = ErrLevel.Error
                });
            }

            return value;
        }

        /// <summary>
        /// The card reference and every timing field are overwritten here. The frequency becomes a
        /// period in ms, so 60 Hz gives 16.667.
        /// </summary>
        public void SetPreNumer(ReceiverCard scanBdProperty, float vsFreq)
        {
            _receiverCard = scanBdProperty;
            _fieldWaitTime = 0.1f;
            _shiftNumPerSubField = (int)scanBdProperty.ConstData.CapabilityParam.ShiftUnitCount;
            _fieldPeriod = 1000.0f / vsFreq;
            _scanCount = (int)scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;//采用行扫描类型为基数
            _dclkUnitCycle = (byte)scanBdProperty.ConstData.CapabilityParam.DclkUnitCycle;
            // This is the stored value. UpdateCapability later replaces it through GetRefNumPerVs
            // before the steps that divide by it.
            _refNumPerVs = (int)scanBdProperty.ConstData.CapabilityParam.RefNumPerVs;
            _gclkUnitCycle = (byte)scanBdProperty.ConstData.CapabilityParam.GclkUnitCycle;
            // Blank time is converted to gclk units, rounded up. Example: 10 with cycle 8 gives 2.
            _blackingTime = (int)Math.Ceiling(scanBdProperty.ConstData.DecodeParamCBB.BlankTime / (double)_gclkUnitCycle);
            // Scaled by 1/1000 before GetTotalGclkUnitNumPerScan subtracts it from _fieldPeriod.
            _blankOptPreSet = scanBdProperty.ConstData.CapabilityParam.BlankOptPreSet / 1000.0f;
            _gclkUnitCycle = (byte)scanBdProperty.ConstData.CapabilityParam.GclkUnitCycle;
        }

        /// <summary>
        /// Uses the _shiftNumPerSubField and _scanCount fields, so it reflects the last SetPreNumer
        /// or UpdateCapability call. The returned value is 1000 divided by the per-unit time,
        /// rounded to 2 places.
        /// </summary>
        public double GetDclkFreMin(ReceiverCard receiverCard, float filedRate)
        {

            if (filedRate <= 0)
            {
                //注意没有输入参数时的特定处理（用于初始化参数）
                filedRate = 60;
            }
            uint tblankOptpresSet = receiverCard.ConstData.CapabilityParam.BlankOptPreSet * 1000; //预消隐要转换成ns
            int unitCyle = 8;
            // Example: 60 Hz, preset 0, shift 16, scan 32. The divisor is 32 + 16 + 8192 + 64 + 2
            // = 8306, and 16,666,667 / 8306 ≈ 2006.6. The return is then 1000 / 2006.6 ≈ 0.50.
            double div = (Math.Pow(10f, 9f) / filedRate - tblankOptpresSet) / (32 + _shiftNumPerSubField + 16 * _scanCount * _shiftNumPerSubField + _scanCount * 2 + 2) / unitCyle;

            return Math.Round(1/(div* unitCyle) * 1000.0, 2);
        }

        #endregion

        #region 接口实现

        #region IUpdateCapability

        public object UpdateCapability<T>(params object[] param)
        {
            // Fewer than two arguments logs an error and returns null. A full update returns boxed
            // true.
            if (param == null || param.Length < 2)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "MBI5251_ND传参错误",
                    Content = "Function = UpdateCapability",
                    ErrLevel = ErrLevel.Error
                });
                return null;
            }
            _receiverCard = (ReceiverCard)param[0];
            // The unboxing cast needs param[1] to be a boxed float; a boxed double or int throws
            // InvalidCastException.
            float vsFreq = (float)param[1];

            SetPreNumer(_receiverCard, vsFreq);
            // The helper's shift count replaces the stored one before the total unit count is
            // computed, since that formula reads it.
            _shiftNumPerSubField = ChipCaculatorHelper.GetShiftUnitCount(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint)_shiftNumPerSubField;
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)GetTotalUnitNumPerSubfield();
            _maxUnitNumPerScan = _totalUnitNumPerSubField - 3;
            // Sets _gclkNumPerScan before GetGclkUnitNumPerScan adds its extra units to it.
            _gclkNumPerScan = GetGclkNumPerScan(_receiverCard);            
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)GetGclkUnitNumPerScan(_receiverCard);
            // After this call, _refNumPerVs holds the register-derived value, which the two
            // remaining steps read.
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)GetRefNumPerVs(_receiverCard);
            
            // The cast keeps only the low 16 bits. A negative result such as -1 is stored
            // as 65535.
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)GetTotalGclkUnitNumPerScan();
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = GetBrightEfficiency();
            return true;
        }

        #endregion

        #region ICommonCaculator

        int ICommonCaculator.GetM1TranCntNum()
        {
            return 0;
        }

        int ICommonCaculator.GetM2TranCntNum()
        {
            return 0;
        }

        byte ICommonCaculator.GetGrayDepth(ReceiverCard receiverCard)
        {
            return 0;
        }

        #endregion

        #endregion
    }
}
