/*
 * Turns a receiver card's chip register bits and a field frequency into timing capability values
 * written back onto the card. Its private fields are shared working state. SetPreNumer loads them
 * from the card and the frequency, and several getters both read and overwrite them, so call order
 * matters. UpdateCapability runs the required order: set up, shift count, total units per
 * subfield, GCLK per scan, GCLK units per scan, Ref count, brightness efficiency, then gamma. The
 * explicit ICommonCaculator members at the end return constant zeros.
 */
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Common.Log;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using System;

namespace Chip_CFD977B_ND_Pro.SupportFrequency2_1
{
    /// <summary>
    /// 2.1场频扫描版计算器
    /// </summary>
    class Chip_CDF977B_ND_Caculator : ChipCommon.Interfaces.IUpdateCapability, ChipCommon.Interfaces.ICommonCaculator
    {
        /// <summary>
        /// Set by SetPreNumer, and by UpdateCapability from its first argument.
        /// </summary>
        private ReceiverCard _receiverCard;
        /// <summary>
        /// Fixed at 0.1 by SetPreNumer and subtracted from the field period before DCLK units are
        /// counted.
        /// </summary>
        private float _fieldWaitTime;
        private int _scanCount = 0;                 // 扫描方式，如1/16 Sacn，就是16
        private byte _dclkUnitCycle = 0;            // Dclk的串化率
        private int _shiftNumPerSubField = 0;       // 单子场消隐内GCLK数量：包含Shift&Buf的GCLK数量总和
        private float _fieldPeriod = 0;             // 场周期
        protected int _totalUnitNumPerSubField = 0; // 单个子场总时间,以DCLK个数表示
        private float _tgclk = 0;                   // Tgclk耗时
        private int _refNumPerVs = 0;               // Ref个数= Ref个数 * 2^W的值
        private int _gclkNumPerScan = 0;            // 单Scan的Gclk个数
        private int _gclkUnitCycle = 0;             // Gclk的串化率

        /// <summary>
        /// 获取扫描方式给地址0x02赋值
        /// </summary>
        /// <param name="scan"></param>
        /// <returns></returns>
        public ushort GetScanTo02AddrRegiser(byte scan)
        {
            if (scan <= 16)
            {
                // Scan counts up to 16 map to 0; 17–32, 33–48 and 49–64 each map to their own
                // constant, and anything above 64 falls back to 0 like the lowest band.
                return 0;
            }

            if (scan <= 32)
            {
                return 17408;
            }

            if (scan <= 48)
            {
                return 9216;
            }

            if (scan <= 64)
            {
                return 58368;
            }

            return 0;
        }

        /// <summary>
        /// 获取场里面的DCLK个数 
        /// </summary>
        /// <returns></returns>
        public int GetTotalUnitNumPerSubfield()
        {
            try
            {
                //场周期（125*场周期 = 场里面的DCLK个数) - FPDP8(超频需要) / Scan数量 - 再加上每个Scan的消隐区里面的DCLK个数（消隐区DCLK个数）
                float fieldUnitCount = 125f * (_fieldPeriod - _fieldWaitTime) * 1000f;

                // Worked example: 60 Hz gives a field period of 16.6667; minus 0.1 that is
                // 16.5667, so fieldUnitCount is about 2,070,833. With shift 10 and DCLK cycle 4,
                // blankPart is (47+10+2)*4 = 236 and blankField is 8.
                float blankPart = (47f + _shiftNumPerSubField + 2) * _dclkUnitCycle;
                float blankField = 2 * _dclkUnitCycle;

                // Continuing: scan 16 gives (2,070,833 − 236)/16 − 8 ≈ 129,404, then divided by
                // 16*4 = 64 that is 2021.9, truncated to 2021. The result is also kept in the
                // protected field.
                _totalUnitNumPerSubField = (int)(((fieldUnitCount - blankPart) / (_scanCount) - blankField) / (16 * _dclkUnitCycle));
                
                return _totalUnitNumPerSubField;
            }
            catch (DivideByZeroException ex)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "CFD977B_ND芯片计算参数错误", Content = "Function = GetTotalUnitNumPerSubField, Exception=" + ex.StackTrace });
                return 0;
            }
        }

        /// <summary>
        /// 获取亮度效率
        /// </summary>
        /// <returns></returns>
        public float GetBrightEfficiency()
        {
            try
            {
                // Reads fields set elsewhere, so GetGclkNumPerScan, GetTgclk and GetRefNumPerVs
                // must have run first. Example: 64 GCLK × 4 × scan 16 × 128 Ref = 524,288, divided
                // by 16.6667e6 at 60 Hz, gives about 0.031.
                return (float)((_gclkNumPerScan * _tgclk * _scanCount * _refNumPerVs) / (_fieldPeriod * Math.Pow(10, 6)));
            }
            catch (DivideByZeroException ex)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "CFD977B_ND芯片计算参数错误", Content = "Function = GetBrightEfficiency()=" + ex.StackTrace });
                return 0;
            }
        }

        /// <summary>
        /// 获取Tgclk(单位:us)
        /// </summary>
        /// <returns></returns>
        public float GetTgclk(ReceiverCard receiverCard)
        {
            // M comes from Green bits 7–6 plus one (1–4) and N from bits 5–0 plus one (1–64).
            // Example: DCLK cycle 4, M 2 and N 1 give 4*8*2/1 = 64, rounded to two decimals. It
            // reads _dclkUnitCycle, which must already be set.
            int M = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Green, 7, 6) + 1;
            int N = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Green, 5, 0) + 1;
            _tgclk = (float)(Math.Round(((_dclkUnitCycle * 8 * 1d) * M / N), 2));

            return _tgclk;
        }

        /// <summary>
        /// 获取Ref个数
        /// </summary>
        /// <returns></returns>
        public int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            if (receiverCard == null) { return 0; }

            // Bits 15–14 minus bit 13 can be −1, for example 0 − 1; no case matches that, and
            // _refNumPerVs keeps its earlier value.
            int dualSelData = (int)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, (byte)15, (byte)14) - UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, (byte)13, (byte)13));
            int refPerLineSel = (int)(Math.Pow(2, (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, (byte)7, (byte)6)));

            // Example: bits 15–14 = 2 and bit 13 = 1 give 1, so 64 is used; Red bits 7–6 = 2 makes
            // refPerLineSel 4, for 256 in total.
            switch (dualSelData)
            {
                case 0: _refNumPerVs = 128 * refPerLineSel; break;
                case 1: _refNumPerVs = 64 * refPerLineSel; break;
                case 2: _refNumPerVs = 32 * refPerLineSel; break;
                case 3: _refNumPerVs = 16 * refPerLineSel; break;
            }
            return _refNumPerVs;
        }
        /// <summary>
        /// 获取Black Good校正时间（单位:us)
        /// </summary>
        /// <returns></returns>
        public float GetBlackgood(ReceiverCard receiverCard)
        {
            if (receiverCard == null) return 0;

            int N = (int)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Blue, 7, 0) + 4);
            // A field of 0 in Red bits 7–6 gives titp 3 and tinp 512; a field of 3 gives titp 0
            // and tinp 64.
            int titp = (int)(3 - UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 7, 6));
            //假设是3，则为64*2^3=512，以此类推
            int tinp = (int)Math.Pow(2, titp) * 64;

            int M = (int)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Green, 7, 6)) + 1;
            int N1 = (int)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Green, 5, 0)) + 1;
            // The same M/N formula as GetTgclk, but computed locally so _tgclk is left alone.
            float blackGood = (float)(Math.Round(((float)(_dclkUnitCycle * 8 * 1) * M / N1), 2));

            // The int cast truncates: 60 Hz gives 16,666,666.
            int FP = (int)(_fieldPeriod * 1000000);//fiPer 是不带小数点的微秒

            //Black Ctrl = （FP - Tgclk* SCAN * (N+1+Tinp) *(RFVS) )/1000；
            return (float)(Math.Round((FP - blackGood * _scanCount * (N + 1 + tinp) * _refNumPerVs) / 1000, 2));
        }

        /// <summary>
        /// 获取单Scan的Gclk个数
        /// </summary>
        /// <returns></returns>
        public int GetGclkNumPerScan(ReceiverCard receiverCard)
        {
            if (receiverCard == null) { return 0; }
            int leftObetionData = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, (byte)7, (byte)6);

            // The same Red bits 7–6 as Ref and tinp: 0 through 3 give 512 halved each step, down
            // to 64. The result is also stored for later calculations.
            switch (leftObetionData)
            {
                case 0: _gclkNumPerScan = 512; break;
                case 1: _gclkNumPerScan = 256; break;
                case 2: _gclkNumPerScan = 128; break;
                case 3: _gclkNumPerScan = 64; break;
            }

            return _gclkNumPerScan;
        }

        /// <summary>
        /// 计算单Scan中Gclk的数量
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public int GetGclkUnitNumPerScan(ReceiverCard receiverCard)
        {
            int unitNumPerScan = 0;

            try
            {
                // The stored GCLK count plus rounded-up quotients of register values over the GCLK
                // cycle. Example: 256, plus groups 2+3 = 10+6 over cycle 4 = 4, plus group 4 = 5
                // over 4 rounded up to 2, gives 262.
                unitNumPerScan = _gclkNumPerScan +
                                 (int)Math.Ceiling(((float)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].VRed, (byte)7, (byte)0) +
                UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[3].VRed, (byte)7, (byte)0)) * 1f / _gclkUnitCycle)) +
                                 (int)Math.Ceiling(((float)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].VRed, (byte)7, (byte)0)) * 1f / _gclkUnitCycle);
            }
            catch (DivideByZeroException ex)
            {
                // On this exception the method logs and returns 0.
                LogHelper.WriteLog(new MsgInfo { Caption = "计算参数错误", Content = "Function = GetGclkUnitNumPerScan" + ex.StackTrace });
            }

            return unitNumPerScan;
        }

        /// <summary>
        /// 根据场频初始化接收卡计算参数
        /// </summary>
        /// <param name="scanBdProperty"></param>
        /// <param name="vsFreq"></param>
        public void SetPreNumer(ReceiverCard scanBdProperty, float vsFreq)
        {
            _receiverCard = scanBdProperty;
            _fieldWaitTime = (float)0.1;
            // Taken from the card's stored capability; UpdateCapability replaces it right after
            // with a freshly computed shift count.
            _shiftNumPerSubField = (int)(scanBdProperty.ConstData.CapabilityParam.ShiftUnitCount);

            // Example: 60 gives 16.667. As float division, a frequency of 0 yields infinity, not
            // an exception.
            _fieldPeriod = 1000 / vsFreq;
            // Only the first module's scan type is used.
            _scanCount = (int)(scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType);

            _dclkUnitCycle = (byte)scanBdProperty.ConstData.CapabilityParam.DclkUnitCycle;
            // The stored Ref count is used until UpdateCapability recomputes it from the
            // registers.
            _refNumPerVs = (int)(scanBdProperty.ConstData.CapabilityParam.RefNumPerVs);
            _gclkUnitCycle = (byte)scanBdProperty.ConstData.CapabilityParam.GclkUnitCycle;
            // Called last because the Tgclk formula reads _dclkUnitCycle, which is set just above.
            _tgclk = GetTgclk(scanBdProperty);
        }

        /// <summary>
        /// 获取DCLK最小频率
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <param name="filedRate"></param>
        /// <returns></returns>
        public double GetDclkFreMin(ReceiverCard receiverCard, float filedRate)
        {
            if (filedRate <= 0)
            {
                // Non-positive rates fall back to 60.
                filedRate = 60;
            }
            var t1 = 1 * Math.Pow(10, 9) / filedRate;
            var t2 = 80000;  //场等待时间的总和 = FPDP8 80000

            // Uses the fields from SetPreNumer. Example: 60 Hz, shift 10, scan 16: (16,666,666.7 −
            // 80,000)/(47+10+2560+32+2) = 16,586,666.7/2651 ≈ 6256.8.
            var dClkNum = ((t1 - t2) / (47 + _shiftNumPerSubField + 16 * _scanCount * _shiftNumPerSubField + _scanCount * 2 + 2));

            // Continuing: 1/6256.8*1000 ≈ 0.1598, rounded to 0.16.
            return (Math.Round(1 / dClkNum * 1000, 2));
        }

        /// <summary>
        /// 获取GAMMA值
        /// </summary>
        /// <returns></returns>
        public uint GetGamma(ReceiverCard receiverCard)
        {
            // Red bits 15–14 = 0 give 2^16 − 1 = 65535; a value of 3 gives 2^13 − 1 = 8191.
            int refVs = 16 - (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 15, 14);
            uint refVsNum = (uint)Math.Pow(2, refVs);
            return refVsNum - 1;
        }

        /// <summary>
        /// 更新接收卡受频率影响的相关参数和能力信息
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public object UpdateCapability<T>(params object[] param)
        {
            // Needs the card and the frequency. param[1] must be a boxed float, since unboxing a
            // double or an int to float throws InvalidCastException.
            if (param == null || param.Length < 2)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "CFD977B_ND传参错误", Content = "Function = UpdateCapability" });
                return null;
            }

            _receiverCard = (ReceiverCard)param[0];
            var scanFreq = (float)param[1];

            SetPreNumer(_receiverCard, scanFreq);

            // Replaces the shift count from SetPreNumer and stores it back, before the total unit
            // count, which reads this field.
            _shiftNumPerSubField = ChipCaculatorHelper.GetShiftUnitCount(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint)_shiftNumPerSubField;
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)GetTotalUnitNumPerSubfield();

            // Must come before the next two lines: the unit count and brightness efficiency both
            // read _gclkNumPerScan. GclkCountPerScan receives the unit count, not this raw count.
            _gclkNumPerScan = GetGclkNumPerScan(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)GetGclkUnitNumPerScan(_receiverCard);
            // GetRefNumPerVs refreshes _refNumPerVs, which the efficiency line needs, so this
            // order is required.
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)GetRefNumPerVs(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = GetBrightEfficiency();
            _receiverCard.ConstData.CapabilityParam.MaxGamma = GetGamma(_receiverCard);

            // Returns boxed true on success and null when the arguments are missing.
            return true;
        }

        int ICommonCaculator.GetM1TranCntNum()
        {
            return 0;
        }

        int ICommonCaculator.GetM2TranCntNum()
        {
            return 0;
        }

        int ICommonCaculator.GetTotalGclkUnitNumPerScan()
        {
            return 0;
        }

        byte ICommonCaculator.GetGrayDepth(ReceiverCard receiverCard)
        {
            return 0;
        }    
    }
}
