/*
 * Derives the ICND3065_ND timing and capability values from chip register fields and from a field
 * frequency. UpdateCapability is the driver. It caches card constants in fields through
 * SetPreNumer, then calls the individual calculators in an order where each result feeds the next
 * ones: the PMN ratio comes before the gclk counts, the gclk unit count before the refresh count,
 * and the refresh count before the total gclk units, brightness and gray depth. Results are
 * written back into the card's CapabilityParam. Most calculators read these fields rather than
 * parameters, so calling them alone before UpdateCapability uses stale or zero values.
 */
using Nova.PDLayer.Plugins.ChipCommon;

namespace Chip_ICND3065_ND_Pro.SupportFrequency2_1
{
    using System;
    using System.Linq;

    using ChipCommon.Abstracts;
    using ChipCommon.Interfaces;
    using Common.Attributes;
    using Common.Log;
    using Common.Params;
    using Common.SmartSetting;
    using Common.SmartSetting.CommonData;
    using Nova.DMLayer.Object.ScanBoard;
    using Nova.SampleFrameWork.Common;
    using Nova.SampleFrameWork.UI.Wpf.Common;
    using Nova.SILayer.HardwareWrapper;
    using ScanBoardAccessor;

    using ChipCommon.Helper;
    using Nova.DMLayer.Object.ScanBoard.ProtocolParam;
    using ChipCommon.Attributes;
    using SmartSetting;
    using Nova.PDLayer.Plugins.ChipCommon.ModuleInterface;
    using LangStrResource;
    using System.Windows;
    using Nova.PDLayer.Plugins.ChipCommonUI.Controls;
    using Chip_ICND3065_ND_Pro.Device;

    /// <summary>
    /// Holds per-call state in fields. One instance should not be shared across concurrent
    /// calculations for different cards.
    /// </summary>
    class Chip_ICND3065_ND_Caculator : IUpdateCapability, ICommonCaculator
    {
        #region Parameters

        private ReceiverCard _receiverCard;

        /// <summary>
        /// This is a DclkUnitCycle copy, and every unit-to-time conversion below multiplies by it.
        /// </summary>
        private byte _dclkUnitCycle = 0;

        private int _scanCount = 0;

        /// <summary>
        /// The field period in milliseconds, derived as 1000 / vsFreq.
        /// </summary>
        private float _fieldPeriod = 0f;

        /// <summary>
        /// Set from the card constants in SetPreNumer, then overwritten by GetRefNumPerVs with the
        /// clamped value from 1 to 128.
        /// </summary>
        private int _refNumPerVs = 0;

        private int _shiftNumPerSubField = 0;

        protected float _gclkNumPerScan = 0f;

        protected int _gclkNumPerRef = 0;

        private float _fieldWaitTime;

        private int _blackingTime = 0;


        protected float _blankOptPreSet = 0f;

        private int _lineOpUnitNumPerScan = 0;

        protected int _totalUnitNumPerSubField = 0;

        protected int _gclkUnitNumPerScan = 0;

        /// <summary>
        /// The PMN ratio, set in UpdateCapability before any method that divides by it.
        /// </summary>
        private float _R;
        protected int _maxUnitNumPerScan;

        /// <summary>
        /// This is always GetRefNumPerVs's result minus one, so it ranges from 0 to 127.
        /// </summary>
        private int _littleRefNumPerVs;

        public int LittleRefNumPerVs
        {
            get
            {
                return _littleRefNumPerVs;
            }
        }

        /// <summary>
        /// Fields are cached only when the card has at least one module. Otherwise every field
        /// keeps its previous value.
        /// </summary>
        public void SetPreNumer(ReceiverCard scanBdProperty, float vsFreq)
        {
            if (scanBdProperty != null && scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos!=null && scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos.Length>0)
            {
                this._receiverCard = scanBdProperty;
                // This reserves 0.1 ms of each field as a safety margin.
                this._fieldWaitTime = 0.1f; // 裸点安全个0.1ms
                this._shiftNumPerSubField = (int)scanBdProperty.ConstData.CapabilityParam.ShiftUnitCount;
                this._fieldPeriod = 1000.0F / vsFreq;
                // The scan count comes from the first module only.
                this._scanCount = (int)scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
                this._dclkUnitCycle = (byte)scanBdProperty.ConstData.CapabilityParam.DclkUnitCycle;
                this._refNumPerVs = (int)scanBdProperty.ConstData.CapabilityParam.RefNumPerVs;
                // The blank time in dclk units, rounded up. BlankOptPreSet is stored in
                // thousandths and converted to ms here.
                this._blackingTime = (int)Math.Ceiling((double)scanBdProperty.ConstData.DecodeParamCBB.BlankTime / this._dclkUnitCycle);
                this._blankOptPreSet = scanBdProperty.ConstData.CapabilityParam.BlankOptPreSet / 1000.0f;
                // This uses GetPMN directly, because _R is not yet set at this point.
                _lineOpUnitNumPerScan = GetLineOpUnitNumPerScan(_receiverCard);
            }
        }

        /// <summary>
        /// The formula is gclk count per scan × scans × refreshes × 8 × dclkUnitCycle, divided by
        /// the field period in ms × 10^6.
        /// </summary>
        public float GetBrightEfficiency()
        {
            return (float)(_gclkNumPerScan * _scanCount * _refNumPerVs * 8 * _dclkUnitCycle / (_fieldPeriod * Math.Pow(10, 6)));
        }

        public float GetGclkNumPerScanfloat(ReceiverCard receiverCard)
        {
            // This gives DELTA_POINTS (bits 7..0 of group 5 red) × 4 ÷ _R. Example: 16 points with
            // R = 1 gives 64.
            return (float)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0) * 4) / _R;
        }

        /// <summary>
        /// Each colour channel uses the formula above with its own register values, and the largest
        /// of the three channel counts is kept and cached for GetRefNumPerVs. Example with R = 1,
        /// ZH = 2, DELTA = 16, ZL = 1 and PWM = 3: ceil((4+4+64+4+6)/1 + 1) + 3 = 86.
        /// </summary>
        public int GetGclkUnitNumPerScan(ReceiverCard receiverCard)
        {
            //((4 + DELTA_POINTS*4 + ZH_POINTS*2 + ZL_POINTS*4 + PWM_POINTS*2)/(P*M*N) + 1) + 3

            int ZH_POINTS1 = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[8].Red, 4, 0);
            int DELTA_POINTS1 = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0);
            int ZL_POINTS1 = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[9].Red, 3, 0);
            int PWM_POINTS1 = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[7].Red, 4, 0);

            int ZH_POINTS2 = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[8].Green, 4, 0);
            int DELTA_POINTS2 = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Green, 7, 0);
            int ZL_POINTS2 = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[9].Green, 3, 0);
            int PWM_POINTS2 = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[7].Green, 4, 0);

            int ZH_POINTS3 = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[8].Blue, 4, 0);
            int DELTA_POINTS3 = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Blue, 7, 0);
            int ZL_POINTS3 = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[9].Blue, 3, 0);
            int PWM_POINTS3 = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[7].Blue, 4, 0);

            int dclkNum1PerScan = (int)Math.Ceiling((double)((4 + ZH_POINTS1 * 2 + DELTA_POINTS1 * 4 + ZL_POINTS1 * 4 + PWM_POINTS1 * 2) / _R + 1)) + 3;
            int dclkNum2PerScan = (int)Math.Ceiling((double)((4 + ZH_POINTS2 * 2 + DELTA_POINTS2 * 4 + ZL_POINTS2 * 4 + PWM_POINTS2 * 2) / _R + 1)) + 3;
            int dclkNum3PerScan = (int)Math.Ceiling((double)((4 + ZH_POINTS3 * 2 + DELTA_POINTS3 * 4 + ZL_POINTS3 * 4 + PWM_POINTS3 * 2) / _R + 1)) + 3;

            _gclkUnitNumPerScan = Math.Max(Math.Max(dclkNum1PerScan, dclkNum2PerScan), dclkNum3PerScan);
            return _gclkUnitNumPerScan;
        }

        public byte GetGrayDepth(ReceiverCard receiverCard)
        {
            // The value is (refreshes) × (DELTA × 4) × 2^(bits 1..0 of group 31) − 1. Example:
            // refreshes 4, DELTA 16 and an exponent of 1 give 4×64×2−1 = 511.
            int gamma = (_littleRefNumPerVs + 1) * ((int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0) * 4) * (int)Math.Pow(2, (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[31].Red, 1, 0))  - 1;
            gamma = gamma > 65535 ? 65535 : gamma;

            int depth = 0;
            // Each threshold is a power of two minus one. In the example, 511 ≤ 2047 gives depth
            // 11, and 5000 would give 13.
            if (gamma <= 2 * 1024 - 1)
            {
                depth = 11;
            }
            else if (gamma <= 4 * 1024 - 1)
            {
                depth = 12;
            }
            else if (gamma <= 8 * 1024 - 1)
            {
                depth = 13;
            }
            else if (gamma <= 16 * 1024 - 1)
            {
                depth = 14;
            }
            else if (gamma <= 32 * 1024 - 1)
            {
                depth = 15;
            }
            else if (gamma <= 64 * 1024 - 1)
            {
                depth = 16;
            }
            else
            {
                depth = 16;
            }
            // MaxGamma is stored after the 65535 cap, as a side effect of computing the depth.
            receiverCard.ConstData.CapabilityParam.MaxGamma = (uint)gamma;
            return (byte)depth;
        }

        /// <summary>
        /// The available time is divided by the cost of one refresh, which is the scan count ×
        /// (gclk + line-op units) × cycle, plus a fixed overhead. Example at 60 Hz with no preset
        /// and cycle 8, with 20 gclk units, 2 line-op units and 32 scans: (2070833−168)/(176×32+16)
        /// ≈ 366, which is clamped to 128.
        /// </summary>
        public int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            try
            {
                float _t1avaliable = 125 * (_fieldPeriod - _blankOptPreSet - this._fieldWaitTime) * 1000;
                float td1 = (19 * _dclkUnitCycle) + (2 * _dclkUnitCycle);//ShiftTime 3+16 , td3 gclkPuls
                float val = ((_gclkUnitNumPerScan + _lineOpUnitNumPerScan) * _dclkUnitCycle);
                float td2 = (2 * _dclkUnitCycle);
                _refNumPerVs = (int)((_t1avaliable - td1) / (val * _scanCount + td2));
                _refNumPerVs = _refNumPerVs > 128 ? 128 : _refNumPerVs;
                _refNumPerVs = _refNumPerVs < 1 ? 1 : _refNumPerVs;
                _littleRefNumPerVs = _refNumPerVs - 1;
                return _refNumPerVs;
            }
            catch (DivideByZeroException Ex)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "ICND3065_ND芯片计算参数错误", Content = $"Function = GetRefNumPerVs, Exception={Ex.StackTrace}" });
                return 0;
            }
        }

        /// <summary>
        /// This inverts the refresh formula. Given _refNumPerVs, it yields the gclk units that fit
        /// in one scan after the line-op units are removed. GetRefNumPerVs must run first.
        /// </summary>
        public int GetTotalGclkUnitNumPerScan()
        {
            try
            {
                float _t1available = 125 * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000;
                float td1 = 21 * _dclkUnitCycle; //NoGated + 21单元
                float td2 = (2 * _dclkUnitCycle);
                float result = (int)((((_t1available - td1) / _refNumPerVs - td2) / (_scanCount) / _dclkUnitCycle)- _lineOpUnitNumPerScan);
                return (int)result;
            }
            catch (DivideByZeroException Ex)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "ICND3065_ND芯片计算参数错误", Content = $"Function = GetTotalGclkUnitNumPerScan, Exception={Ex.StackTrace}" });
                return 0;
            }
        }

        /// <summary>
        /// Unlike the other budgets, this one does not subtract BlankOptPreSet, and it converts
        /// time in steps of 16 dclk units. Example with 16 shift units and cycle 8: td1 = (51+80)×8
        /// = 1048.
        /// </summary>
        public int GetTotalUnitNumPerSubfield()
        {
            try
            {
                float _t1available = 125 * (_fieldPeriod - _fieldWaitTime) * 1000;
                float td1 = ((51 + _shiftNumPerSubField * 5) * _dclkUnitCycle); //Line Data sendout 8单元返回指令，5unit
                float td2 = 2 * _dclkUnitCycle;
                _totalUnitNumPerSubField = (int)(((_t1available - td1 ) / _scanCount - td2) / (16 * _dclkUnitCycle));
                return this._totalUnitNumPerSubField;
            }
            catch (DivideByZeroException Ex)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "ICND3065_ND芯片计算参数错误", Content = $"Function = GetTotalUnitNumPerSubField, Exception={Ex.StackTrace}" });
                return 0;
            }
        }

        /// <summary>
        /// The P, M and N register fields give the gclk/dclk ratio. An N field of 3 is treated as
        /// 4. Example: P = 8, M = 2, N field 3 gives 8/(2×4) = 1.0.
        /// </summary>
        public static float GetPMN(ReceiverCard receiverCard)
        {
            int p = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[3].Red, 4, 0);
            int m = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 4, 0);
            int n = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 1, 0);
            n = n == 3 ? 4 : n;

            return (float)p / (m * n);
        }

        /// <summary>
        /// The text has two decimals with a "MHz" suffix. Example: dclk 25 with PMN 1.0 gives
        /// "25.00MHz".
        /// </summary>
        public string GetGclkFreq(ReceiverCard receiverCard, float dclkFreq)
        {
            return ((dclkFreq * GetPMN(receiverCard)).ToString("f2") + "MHz");
        }

        public float GetGclkFreqNum(ReceiverCard receiverCard, float dclkFreq)
        {
            float gclkfrequence = dclkFreq * GetPMN(receiverCard);
            return gclkfrequence;
        }

        /// <summary>
        /// A field rate that is zero or negative falls back to 60. BlankOptPreSet is scaled ×1000
        /// here, the reverse of the /1000 in SetPreNumer. The result is rounded to two decimals.
        /// </summary>
        public double GetDclkFreMin(ReceiverCard receiverCard, float filedRate)
        {
            if (filedRate <= 0)
            {
                filedRate = 60;
            }
            uint optimization = receiverCard.ConstData.CapabilityParam.BlankOptPreSet * 1000;//us 
            int cycle = 8;
            double dclkFreMax = (Math.Pow(10, 9) / filedRate - optimization) / (49 + 5 * _shiftNumPerSubField + 16 * _scanCount * _shiftNumPerSubField + _scanCount * 2 + 2) / cycle;

            return Math.Round((1 / (dclkFreMax * 8)) * 1000, 2);
        }
        /// <summary>
        /// 获取OE slope外扩时间扫描
        /// </summary>
        public ushort GetOeScanExternTime(float vsFreq)
        {
            // UpdateCapability passes the field period in ms as vsFreq. The whole units of T1
            // become the scan extension, measured in dclk cycles.
            float LOEin = GetT1(vsFreq);
            int value = (int)Math.Floor(LOEin);
           return  (ushort)(value * _dclkUnitCycle);
        }
        /// <summary>
        /// 获取OE slope外扩时间  ref
        /// </summary>
        /// <param name="vsFreq"></param>
        /// <returns></returns>
        public ushort GetOeRefExternTime(float vsFreq)
        {
            // The fractional part of T1, multiplied by the scan count and floored, becomes the ref
            // extension. Example: T1 = 3.75 with 32 scans and cycle 8 gives floor(24)×8 = 192,
            // while the scan extension would be 3×8 = 24.
            float LOEin = GetT1(vsFreq);
            int scan = (int)Math.Floor(LOEin);
            float ref_Value = LOEin - scan;
            float value1 = ref_Value * _scanCount;
            int value = (int)Math.Floor(value1);

            return (ushort)(value * _dclkUnitCycle);
        }
        /// <summary>
        /// 计算T1可用时间=Vs发送周期-裸点保证时间-ref1固定开销-扫描1固定开销--num(num等于ref T1 含义与N217类似，规格当前扫描和上次扫描间隔时间)
        /// 规格Vs发送周期=125000/场频
        /// </summary>
        /// <param name="vsFreq"></param>
        /// <returns></returns>
        public float GetT1(float vsFreq)
        {
            //125000/场频 - 裸点保证时间 - ref1固定开销 - 扫描1固定开销 - ref * num(规格当前扫描和上次扫描间隔时间)
            float _t1available = 125 * (vsFreq - _fieldWaitTime) * 1000;
            float td1 = 21 * _dclkUnitCycle; //NoGated + 21单元
            // This reads TotalGclkUintCountPerScan from the card, so it depends on
            // UpdateCapability having written that value just before.
            float td2 = (_blackingTime + _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan) * _dclkUnitCycle;
            try
            {
                float result = (float)((_t1available - td1 - (td2 *  _scanCount  + 2 * _dclkUnitCycle) * _refNumPerVs) / (_scanCount * _refNumPerVs *  _dclkUnitCycle));
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "ICND3065_ND 公式计算异常", Content = $"Function = GetT1, ex = ${ex.StackTrace}" });
                return 0;
            }

        }
        /// <summary>
        /// The result is blank time in dclk units, minus 3, minus floor(4/PMN), with a minimum of
        /// 2. Example: blank 100 with cycle 8 gives 13; with PMN 1.0 that is 13−7 = 6.
        /// </summary>
        public int GetLineOpUnitNumPerScan(ReceiverCard receiverCard)
        {
            try
            {
                int blankTime = (int)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
                int lineOpUnitNumPerScan = (int)(blankTime - (3 + Math.Floor(4 / GetPMN(receiverCard))));
                lineOpUnitNumPerScan = lineOpUnitNumPerScan >= 2 ? lineOpUnitNumPerScan : 2;
                return lineOpUnitNumPerScan;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "公式计算异常", Content = $"Function = GetLineOpUnitNumPerScan, ex = ${ex.StackTrace}" });
                return 0;
            }

        }

        #endregion
        #region 公共部分
        /// <summary>
        /// Expects a ReceiverCard as param[0] and a float vsFreq as param[1]. Fewer than two
        /// arguments logs and returns null; success returns true.
        /// </summary>
        public object UpdateCapability<T>(params object[] param)
        {
            if (param == null ||param.Length <2)
            {
                    LogHelper.WriteLog(new MsgInfo { Caption = "ICND3065_ND传参错误", Content = $"Function = UpdateCapability" });
                
                return null;
            }
            _receiverCard = (ReceiverCard)param[0];
            var vsFreq = (float)param[1];

            this.SetPreNumer(this._receiverCard, vsFreq);

            // The shift count is recomputed and stored both in the field and on the card before
            // GetTotalUnitNumPerSubfield reads it.
            this._receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint)(this._shiftNumPerSubField = ChipCaculatorHelper.GetShiftUnitCount(this._receiverCard));
            this._receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)this.GetTotalUnitNumPerSubfield();
            this._maxUnitNumPerScan = this._totalUnitNumPerSubField - 3;

            //R,P,N
            this._R = GetPMN(this._receiverCard);
            this._gclkNumPerScan = this.GetGclkNumPerScanfloat(_receiverCard);

            // The order matters. The gclk units feed the refresh count, and the refresh count
            // feeds the total gclk units, brightness and gray depth.
            this._receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)this.GetGclkUnitNumPerScan(this._receiverCard);    //CTRL_NO
            this._receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)this.GetRefNumPerVs(this._receiverCard);              //REF_EN 
            this._receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)this.GetTotalGclkUnitNumPerScan();   //CTRL_EN

            this._receiverCard.ConstData.CapabilityParam.BrightEfficiency = this.GetBrightEfficiency();
            this._receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)this.GetGrayDepth(this._receiverCard);
            this._receiverCard.ConstData.CapabilityParam.GclkUnitCycle = this._receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            //外扩时间
            if (ConstFunctionList.Instance.IsSupportScanP615)
            {
                this._receiverCard.ConstData.CapabilityParam.OeScanExternTime = this.GetOeScanExternTime(this._fieldPeriod);
                this._receiverCard.ConstData.CapabilityParam.OeRefExternTime = this.GetOeRefExternTime(this._fieldPeriod);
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
        /// The float gclk count is truncated toward zero.
        /// </summary>
        int ICommonCaculator.GetGclkNumPerScan(ReceiverCard receiverCard)
        {
            return (int)GetGclkNumPerScanfloat(receiverCard);
        }

        #endregion

    }
}
