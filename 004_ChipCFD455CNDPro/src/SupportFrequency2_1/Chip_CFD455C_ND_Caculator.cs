/*
 * Derives a chip's timing capabilities from a receiver card's register bits and constants, and
 * writes the results back onto the card's capability parameters. UpdateCapability is the entry
 * point. It runs SetPreNumer to load the field period, scan count, clock unit cycles, blanking and
 * register-derived switches into private fields, then calls the calculators in a fixed order. Each
 * calculator reads fields filled by earlier steps and keeps its own result in a field for later
 * ones: RefNumPerVs needs the per-scan Gclk unit count, and gray depth needs both the per-Ref Gclk
 * count and RefNumPerVs. Field times are in milliseconds and become 125M clock counts by
 * multiplying by 125 and 1000.
 */
namespace Chip_CFD455C_ND_Pro.SupportFrequency2_1
{
    using ChipCommon.Helper;
    using ChipCommon.Interfaces;
    using Common.Log;
    using Nova.DMLayer.Object.ScanBoard;
    using Nova.PDLayer.Plugins.ChipCommon;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// 运算类
    /// </summary>
    internal partial class Chip_CFD455C_ND_Caculator : IUpdateCapability, ICommonCaculator
    {
        /// <summary>
        /// 变量
        /// </summary>
        private ReceiverCard _receiverCard;
        /// <summary>
        /// Dclk cyc数
        /// </summary>
        private byte _dclkUnitCycle = 0;
        /// <summary>
        /// N
        /// </summary>
        private int _scanCount = 0;
        /// <summary>
        /// 场周期
        /// </summary>
        private float _fieldPeriod = 0;
        /// <summary>
        /// 一个场刷新Ref数 
        /// </summary>
        private int _refNumPerVs = 0;
        /// <summary>
        /// 一个sub field所消耗时间
        /// </summary>
        private int _shiftNumPerSubField = 0;
        /// <summary>
        ///  一个Ref的Gclk数
        /// </summary>
        protected int _gclkNumPerRef = 0;
        /// <summary>
        /// 扫描切换空消隐数
        /// </summary>
        private int _blackingTime = 0;
        /// <summary>
        /// 场等待时间
        /// </summary>
        private float _fieldWaitTime = 0;
        /// <summary>
        /// 场消隐时间
        /// </summary>
        protected float _blankOptPreSet = 0;
        /// <summary>
        /// 每行Clk数
        /// </summary>
        protected int _gclkNumPerScan = 0;
        /// <summary>
        /// 一个Ref所用的时间
        /// </summary>
        private int _partNumPerRef = 0;
        /// <summary>
        /// 一个子场所包含的单元数
        /// </summary>
        protected int _totalUnitNumPerSubField = 0;
        /// <summary>
        /// 每行包含的时间
        /// </summary>
        protected int _gclkUnitNumPerScan = 0;
        /// <summary>
        /// 一个Gclk所消耗的时间
        /// </summary>
        private int _gclkUnitCycle = 0;
        /// <summary>
        /// 是否开启低灰优化
        /// </summary>
        private bool _isOpenLowGrayOptimize = false;

        #region 1.一个子场所包含的单元数 --- 有用,计算亮效
        /// <summary>
        /// 计算一个子场包含的单元数
        /// Formula: ((125M *（场周期- 场预消隐） - (49+Shift单元数） * Dclk单元周期)
        /// /N -2*Dclk单元周期) / 16
        /// </summary>
        /// <returns></returns>
        public int GetTotalUnitNumPerSubfield()
        {
            // A DivideByZeroException here is logged and the method returns 0.
            try
            {
                // Turns the usable field time (period minus the 0.1 ms wait) into clock counts; at
                // 60 Hz this is (16.667 − 0.1) × 125 × 1000 ≈ 2,070,833.
                float freq = 125 * (_fieldPeriod - _fieldWaitTime) * 1000;
                // Fixed 49 units plus the subfield's shift units, each costing one Dclk unit
                // cycle.
                float uintCount = (49 + _shiftNumPerSubField) * _dclkUnitCycle;
                float blackCount = 2 * _dclkUnitCycle;

                // The remaining clocks are split over the N scans, two Dclk cycles are taken off
                // per scan, and the rest is counted in blocks of 16 Dclk cycles. The int cast
                // truncates toward zero, and the result is also kept in _totalUnitNumPerSubField.
                _totalUnitNumPerSubField = (int)(((freq - uintCount) / _scanCount - blackCount) / (16 * _dclkUnitCycle));

                return _totalUnitNumPerSubField;
            }
            catch (DivideByZeroException ex)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "CFD455C_ND芯片计算参数错误",
                    Content = "Function = GetTotalUnitNumPerSubField, Exception=" + ex.StackTrace,
                    ErrLevel = default(ErrLevel)
                });
            }
            return 0;
        }
        #endregion

        #region 2.每个场里包含的Ref数-有用--- 参与计算
        /// <summary>
        /// 计算一个场包含的Ref数
        /// Formula: ((125M *（场周期- 场预消隐-场等待时间） -(273+16F*2^F)* Dclk单元周期− NUMOFGCLK2_0* 16F *Gclk单元周期)
        /// /（NUMOFGCLK2_0* 16F *N*Gclk单元周期+2*N* Dclk单元周期）-2*Dclk单元周期)
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            try
            {
                // Unlike the subfield count, this also subtracts the field pre-blanking
                // _blankOptPreSet (in ms) before converting to clock counts.
                float freq = 125 * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000;
                // Fixed per-field overhead of 18 Dclk cycles plus 16 Gclk cycles.
                float uintCount = 18 * _dclkUnitCycle + 16 * _gclkUnitCycle;
                float blackCount = 2 * _dclkUnitCycle;

                // Each Ref costs _gclkUnitNumPerScan Gclk units for each of the N scans, plus 2
                // Dclk cycles per scan and 2 more. GetGclkUnitNumPerScan must run first, or the
                // divisor uses a stale or zero value. The truncated Ref count is also stored in
                // _refNumPerVs for the later steps.
                _refNumPerVs = (int)((freq - uintCount) / (_gclkUnitNumPerScan * _scanCount * _gclkUnitCycle + 2 * _scanCount * _dclkUnitCycle + blackCount));

                return _refNumPerVs;
            }
            catch (DivideByZeroException ex)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "CFD455C_ND芯片计算参数错误",
                    Content = "Function = GetRefNumPerVs, Exception=" + ex.StackTrace,
                    ErrLevel = default(ErrLevel)
                });
            }
            return 0;
        }
        #endregion

        #region 3.Gclk个数
        /// <summary>
        /// 计算每个Ref所占据的Gclk个数
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public int GetGclkNumPerScan(ReceiverCard receiverCard)
        {
            // Maps the subfield split, read in SetPreNumer from register bits 13..12, to Gclks per
            // Ref: 1→1024, 2→512, 4→256, 8→128. In the four listed cases the split times the Gclk
            // count is 1024; any other value falls back to 128.
            switch (_partNumPerRef)
            {
                case 1:
                    _gclkNumPerScan = 1024;
                    break;
                case 2:
                    _gclkNumPerScan = 512;
                    break;
                case 4:
                    _gclkNumPerScan = 256;
                    break;
                case 8:
                    _gclkNumPerScan = 128;
                    break;
                default:
                    _gclkNumPerScan = 128;
                    break;
            }

            // UpdateCapability keeps this result as _gclkNumPerRef for the gray depth step.
            return _gclkNumPerScan;
        }
        #endregion

        #region 4.每行包含多少个gclk单元
        /// <summary>
        /// 计算每行所包含的Gclk时间个数
        /// Formula: 2^F+M+17+MAX(0,数据切换空消隐数-17)
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public int GetGclkUnitNumPerScan(ReceiverCard receiverCard)
        {
            // Sums 2^F, M, a fixed 17, and any blanking beyond 17 Dclk units. For example, F = 8,
            // M = 2 and _blackingTime = 20 give 256 + 2 + 17 + 3 = 278, while a blanking of 17 or
            // less adds nothing.
            _gclkUnitNumPerScan = (int)(Math.Pow(2, this.GetF()) + this.GetM() + 17 + Math.Max(0, _blackingTime - 17));

            return _gclkUnitNumPerScan;
        }

        /// <summary>
        /// Looks up the exponent F from three inputs: the subfield count (2 to the power of group 0
        /// bits 13..12, so 1, 2, 4 or 8), the double-frequency switch (group 2 bit 2) and the mixed
        /// switch (group 2 bit 15). The table has a row for each of the 16 combinations, so First
        /// finds a match for any two-bit value. With the mixed switch on, the double-frequency
        /// switch does not change F. For example, 4 subfields with both switches off give F = 8.
        /// </summary>
        private byte GetF()
        {
            /*
            Tuple中
            Item1=rSubfieldNum
            Item2=rDoubleFreq
            Item3=rMixFreq
            Item4=f
            */
            List<Tuple<byte, bool, bool, byte>> xy = new List<Tuple<byte, bool, bool, byte>>()
            {
                new Tuple<byte,bool,bool,byte>(1,false,false,10),
                new Tuple<byte,bool,bool,byte>(2,false,false,9),
                new Tuple<byte,bool,bool,byte>(4,false,false,8),
                new Tuple<byte,bool,bool,byte>(8,false,false,7),
                new Tuple<byte,bool,bool,byte>(1,true,false,9),
                new Tuple<byte,bool,bool,byte>(2,true,false,8),
                new Tuple<byte,bool,bool,byte>(4,true,false,7),
                new Tuple<byte,bool,bool,byte>(8,true,false,6),
                new Tuple<byte,bool,bool,byte>(1,false,true,8),
                new Tuple<byte,bool,bool,byte>(1,true,true,8),
                new Tuple<byte,bool,bool,byte>(2,false,true,7),
                new Tuple<byte,bool,bool,byte>(2,true,true,7),
                new Tuple<byte,bool,bool,byte>(4,false,true,6),
                new Tuple<byte,bool,bool,byte>(4,true,true,6),
                new Tuple<byte,bool,bool,byte>(8,false,true,5),
                new Tuple<byte,bool,bool,byte>(8,true,true,5),
            };
            // 巡检数
            byte subField = (byte)Math.Pow(2, (byte)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Red, 13, 12));
            // 倍频开关
            bool doubleFreq = ((byte)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Red, 2, 2)) == 1 ? true : false;
            // 混压开关
            bool mixFreq = ((byte)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Red, 15, 15)) == 1 ? true : false;
            Tuple<byte, bool, bool, byte> element = xy.First(x => x.Item1 == subField && x.Item2 == doubleFreq && x.Item3 == mixFreq);
            return element.Item4;
        }
        /// <summary>
        /// Looks up M from the low-gray uniformity promote level (group 0 bits 15..14) and the
        /// HGSDC setting (group 4 bits 14..12). Pairs missing from the table, such as promote 0
        /// with HGSDC 0, return 0 through the null check. HGSDC 7 maps to 0 at every promote level.
        /// For example, promote 2 with HGSDC 3 gives M = 3.
        /// </summary>
        private byte GetM()
        {
            /*
            Tuple中
            Item1=LowGrayUniformity_Promote
            Item2=HGSDC
            Item3=M2M1_BLK_NUM
            */
            // 斜率增强 RL[15:12] 的高2位
            byte rLowGrayUniformityPromote = (byte)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Red, 15, 14);
            // 高灰斜率趋近降采样时间(HGSDC) RL[196:194]
            byte bit4 = (byte)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[4].Red, 14, 12);
            List<Tuple<byte, byte, byte>> xy = new List<Tuple<byte, byte, byte>>()
            {
                new Tuple<byte,byte,byte>(0,2,1),
                new Tuple<byte,byte,byte>(0,7,0),
                new Tuple<byte,byte,byte>(1,0,3),
                new Tuple<byte,byte,byte>(1,1,1),
                new Tuple<byte,byte,byte>(1,3,2),
                new Tuple<byte,byte,byte>(1,7,0),
                new Tuple<byte,byte,byte>(2,0,6),
                new Tuple<byte,byte,byte>(2,1,2),
                new Tuple<byte,byte,byte>(2,3,3),
                new Tuple<byte,byte,byte>(2,4,4),
                new Tuple<byte,byte,byte>(2,7,0),
                new Tuple<byte,byte,byte>(3,0,12),
                new Tuple<byte,byte,byte>(3,1,4),
                new Tuple<byte,byte,byte>(3,3,5),
                new Tuple<byte,byte,byte>(3,4,6),
                new Tuple<byte,byte,byte>(3,5,8),
                new Tuple<byte,byte,byte>(3,6,10),
                new Tuple<byte,byte,byte>(3,7,0),
            };
            Tuple<byte, byte, byte> element = xy.FirstOrDefault(x => x.Item1 == rLowGrayUniformityPromote && x.Item2 == bit4);
            if (null == element)
            {
                return 0;
            }
            return element.Item3;
        }
        #endregion

        #region 5.一个场里包含的Gclk单元数

        /// <summary>
        /// 计算一个场包含的Gclk单元个数
        /// Formula: (125M *（场周期- 场预消隐-场等待时间） -(273+16F*2^F) * Dclk单元周期)
        /// /RefNumPerVs-2*Dclk单元周期)/N
        /// </summary>
        /// <returns></returns>
        public int GetTotalGclkUnitNumPerScan()
        {
            try
            {
                float freq = 125 * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000;
                float uintCount = 18 * _dclkUnitCycle + 16 * _gclkUnitCycle;
                float blackCount = 2 * _dclkUnitCycle;

                // Uses the same usable clocks and overhead as GetRefNumPerVs, divided by the Ref
                // count just computed, less 2 Dclk cycles. That is split over the N scans, less 2
                // more Dclk cycles, and expressed in Gclk unit cycles. The int cast applies before
                // the last division, so that step is integer division and a zero _gclkUnitCycle
                // throws and is logged here. This must run after GetRefNumPerVs so _refNumPerVs is
                // current.
                return (int)(((freq - uintCount) / _refNumPerVs - blackCount) / _scanCount - 2 * _dclkUnitCycle) / _gclkUnitCycle;
            }
            catch (DivideByZeroException ex)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "CFD455C_ND芯片计算参数错误",
                    Content = "Function = GetTotalGclkUnitNumPerScan, Exception=" + ex.StackTrace,
                    ErrLevel = default(ErrLevel)
                });
            }
            return 0;
        }
        #endregion

        #region 计算亮效
        /// <summary>
        /// 计算亮效
        /// Formula: 2^F*N*RefNumPerVs*8*Gclk单元周期/（场周期(ms)*10^6）
        /// </summary>
        /// <returns></returns>
        public float GetBrightEfficiency()
        {
            try
            {
                // Multiplies 2^F by N scans, the Ref count, 8 and the Gclk unit cycle, truncates
                // to int, then divides by the field period in ns (ms × 10^6). For example, F = 8,
                // N = 32, 100 Refs and a Gclk cycle of 1 give 6,553,600 / 16,666,667 ≈ 0.393 at 60
                // Hz.
                return (float)((int)(Math.Pow(2, this.GetF()) * _scanCount * _refNumPerVs * 8 * _gclkUnitCycle) / (_fieldPeriod * Math.Pow(10, 6)));
            }
            catch (DivideByZeroException ex)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "CFD455C_ND芯片计算参数错误",
                    Content = "Function = GetTotalGclkUnitNumPerScan, Exception=" + ex.StackTrace,
                    ErrLevel = default(ErrLevel)
                });
            }
            return 0;
        }
        #endregion

        #region 计算Clk的预置帧率(Hz)
        /// <summary>
        /// 计算Clk的预置帧率(Hz)
        /// Formula: 1/（（场周期(ns)-BLANK_OPT_PRE_SET)/（47+shift_unit_cnt+16*N*shift_unit_cnt+N*2+2)）*8)*1000 两位小数
        /// </summary>
        /// <returns></returns>
        public double GetDclkFreMin(float filedRate)
        {
            // A non-positive frame rate is treated as 60 Hz.
            if (filedRate <= 0)
            {
                filedRate = 60;
            }
            // BlankOptPreSet is scaled by 1000 here to match the nanosecond period 10^9 / rate,
            // whereas SetPreNumer divides it by 1000 to match the millisecond field period.
            uint blankOpPreSet = _receiverCard.ConstData.CapabilityParam.BlankOptPreSet * 1000;
            // The divisor counts 47 fixed units, the shift units once, 16 shift units per scan, 2
            // per scan and 2 more. For example, shift 10 and N 32 give 47 + 10 + 5120 + 64 + 2 =
            // 5243.
            double dblFirst = (Math.Pow(10, 9) / filedRate - blankOpPreSet) / (47 + _shiftNumPerSubField + 16 * _scanCount * _shiftNumPerSubField + _scanCount * 2 + 2);
            // Inverts the time per unit times 8, scales by 1000 and rounds to two decimals.
            return Math.Round(1 / (dblFirst * 8) * 1000, 2);
        }
        #endregion

        #region 计算Gray Depth
        /// <summary>
        /// 计算Gray Depth
        /// 依据CFDT000255, 仅Gen3Pro支持b
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public byte GetGrayDepth(ReceiverCard receiverCard)
        {
            // 获得一个ref数所消耗的时间 = 一个Ref数包含the gclk 点数 * 一个Ref数 
            int refnumpervs = _refNumPerVs;
            // Maximum gamma is Gclks per Ref times Refs per field, capped at 65535. As a side
            // effect it is also written to MaxGamma on the card stored by SetPreNumer.
            int maxGamma = _gclkNumPerRef * refnumpervs > 65535 ? 65535 : _gclkNumPerRef * refnumpervs;
            _receiverCard.ConstData.CapabilityParam.MaxGamma = (uint)maxGamma;
            byte grayDepth;
            // Depth steps from 13 to 16 bits by these thresholds. For example, 256 Gclks × 100
            // Refs = 25600 exceeds 16384, giving 15.
            if (maxGamma > 32768)
            {
                grayDepth = 16;
            }
            else if (maxGamma > 16384)
            {
                grayDepth = 15;
            }
            else if (maxGamma > 8192)
            {
                grayDepth = 14;
            }
            else
            {
                grayDepth = 13;
            }
            // With low-gray optimization on, depths above 13 lose one bit, so the example becomes
            // 14; 13 is never reduced.
            if (this._isOpenLowGrayOptimize && grayDepth > 13)
            {
                grayDepth--;
            }
            return grayDepth;
        }
        #endregion

        /// <summary>
        /// Loads every input the calculators read from the card and frame rate, so it must run
        /// before them. The field period is in ms (60 Hz gives 16.667 ms), the field wait is fixed
        /// at 0.1 ms, and N comes from the first module's scan type.
        /// </summary>
        public void SetPreNumer(ReceiverCard scanBdProperty, float vsFreq)
        {
            _receiverCard = scanBdProperty;
            _fieldWaitTime = 0.1F;
            _fieldPeriod = 1000 / vsFreq;
            _scanCount = (int)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            _dclkUnitCycle = (byte)_receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            _gclkUnitCycle = (int)_receiverCard.ConstData.CapabilityParam.GclkUnitCycle;
            // This starting value is replaced by GetRefNumPerVs during UpdateCapability.
            _refNumPerVs = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            // Converts the blank time into whole Dclk units, rounding up; for example, 50 with a
            // cycle of 8 gives ceil(6.25) = 7.
            _blackingTime = (int)Math.Ceiling((double)_receiverCard.ConstData.DecodeParamCBB.BlankTime / _dclkUnitCycle);
            _blankOptPreSet = _receiverCard.ConstData.CapabilityParam.BlankOptPreSet / 1000F;
            // 巡检数
            _partNumPerRef = (int)Math.Pow(2, (byte)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[0].Red, 13, 12));

            // 是否开启低灰优化
            _isOpenLowGrayOptimize = (UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[1].VRed, 0, 0) == 1);  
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
        /// Expects param[0] to be the ReceiverCard and param[1] a boxed float frame rate. Any
        /// exception from the casts or steps is logged and returns false, and results already
        /// written to the card stay there.
        /// </summary>
        public object UpdateCapability<T>(params object[] param)
        {
            try
            {
                _receiverCard = (ReceiverCard)param[0];
                float vsFreq = (float)param[1];

                this.SetPreNumer(_receiverCard, vsFreq);

                // 计算Shift单元数
                _shiftNumPerSubField = ChipCaculatorHelper.GetShiftUnitCount(_receiverCard);
                // Shift units must be set before GetTotalUnitNumPerSubfield, which reads
                // _shiftNumPerSubField.
                _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint)_shiftNumPerSubField;
                // 计算一个场所包含的总单元数
                _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)this.GetTotalUnitNumPerSubfield();
                // 计算一个Ref数里包含多少个Gclk数Part 4
                _gclkNumPerRef = this.GetGclkNumPerScan(_receiverCard);
                // 计算每行Gclk单元的时间Part 4
                _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)this.GetGclkUnitNumPerScan(_receiverCard);
                // 计算一个场所包含的REF数
                _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)this.GetRefNumPerVs(_receiverCard);
                //计算一个场中包含多少个Gclk数
                _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)this.GetTotalGclkUnitNumPerScan();
                //计算亮效
                _receiverCard.ConstData.CapabilityParam.BrightEfficiency = this.GetBrightEfficiency();
                // Gray depth comes last because it reads both _gclkNumPerRef and the _refNumPerVs
                // set above.
                _receiverCard.ConstData.CapabilityParam.GrayDepth = this.GetGrayDepth(_receiverCard);

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "Chip_CFD455C_ND_Capability",
                    Content = "UpdateCapability出现异常" + ex.Message,
                    ErrLevel = default(ErrLevel)
                });
                return false;
            }
        }
    }
}
