/*
 * Computes the timing and brightness capability values of a receiver card with the CFD325E chip
 * and writes them back into the card's CapabilityParam. The inputs are the card's constant data,
 * the mode bits 11..10 of the Red registers, and a frame sync frequency. UpdateCapability is the
 * entry point: it loads shared fields through SetPreNumer, then calls the getters in a fixed
 * order, since each reads fields or CapabilityParam values set by an earlier step. Most getters
 * catch DivideByZeroException, log it and return 0.
 */
using System;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Common.Log;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;

namespace Chip_CFD325E_Pro.SupportFrequency2_1
{
    /// <summary>
    /// CFD325E计算类
    /// </summary>
    class Chip_CFD325E_Caculator:IUpdateCapability,ICommonCaculator
    {
        /// <summary>
        /// Set by SetPreNumer; GetRefNumPerVs and GetTotalGclkUnitNumPerScan read this field rather
        /// than their argument, so it must be assigned before they run.
        /// </summary>
        private ReceiverCard _receiverCard;
        private byte _dclkUnitCycle = 0;
        private byte _gclkUnitCycle = 0;
        private int _scanCount = 0;
        /// <summary>
        /// Frame period in ms, 1000 / vsFreq; at 60 Hz this is about 16.667.
        /// </summary>
        private float _fieldPeriod = 0f;
        private int _refNumPerVs = 0;
        private int _shiftNumPerSubField = 0;
        /// <summary>
        /// Blank time per scan in GCLK units, used by both the reference-count and the total-GCLK
        /// formulas.
        /// </summary>
        private int _blackingTime = 0;
        private int _gclkUnitNumPerScan = 0;
        /// <summary>
        /// GCLK count per scan picked from the register mode; GetBrightEfficiency reads it.
        /// </summary>
        protected int _gclkNumPerScan;
        //其余时间（ms）
        private float _fieldWaitTime;
        protected int _totalGclkUintNumPerScan;

        /// <summary>
        /// 设置初始值
        /// </summary>
        /// <param name="scanBdProperty"></param>
        /// <param name="vsFreq"></param>
        public void SetPreNumer(ReceiverCard scanBdProperty, float vsFreq)
        {
            _receiverCard = scanBdProperty;
            // 0.1 ms of each frame is held back before the remaining time is split into scans.
            _fieldWaitTime = 100 * 0.001f;
            // UpdateCapability replaces this value right after this call with the result of
            // ChipCaculatorHelper.GetShiftUnitCount.
            _shiftNumPerSubField = (int) _receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            _fieldPeriod = 1000/vsFreq;
            _scanCount = (int) _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            _dclkUnitCycle = (byte) _receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            _gclkUnitCycle = (byte) _receiverCard.ConstData.CapabilityParam.GclkUnitCycle;
            // Starting value only; GetRefNumPerVs overwrites it during UpdateCapability.
            _refNumPerVs = (int) _receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            _blackingTime = (int) _receiverCard.ConstData.CapabilityParam.BlankUintNumPerScan;
            // This replaces the value assigned above: blank time over the GCLK unit cycle, rounded
            // up, e.g. 100 / 8 = 12.5 gives 13.
            _blackingTime = (int) (Math.Ceiling((double)_receiverCard.ConstData.DecodeParamCBB.BlankTime / (double)_gclkUnitCycle));
        }

        /// <summary>
        /// 亮度利用效率
        /// </summary>
        /// <returns></returns>

        public float GetBrightEfficiency()
        {
            float result;
            try
            {

                //((有效GCK时间/GCLK总时间)*100%) GCLK总时间=帧同步信号周期

                result = (float)(_gclkNumPerScan * _scanCount * _refNumPerVs * 8 * _gclkUnitCycle / (_fieldPeriod * Math.Pow(10,6)));
            }
            catch (DivideByZeroException divEx)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "CFD325E除零异常", Content = $"Function = GetBrightEfficiency，Exception = {divEx}", ErrLevel = ErrLevel.Error });
                return 0;
            }
            return result;
        }

        /// <summary>
        ///每个子场的扫描线数
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public int GetGclkNumPerScan(ReceiverCard receiverCard)
        {
            if (receiverCard == null)
                return 0;

            uint bitsValue = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 11, 10);
            int statucTimes = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 11, 10);
            // Register group 2's field picks a divider: 0 gives 1, 1 gives 2, any other value
            // gives 4.
            int num = statucTimes==0?1:statucTimes==1?2:4;
            // Group 0's field picks the base count 1024, 512, 256 or 128; e.g. field 1 with
            // divider 2 gives 256.
            switch (bitsValue)
            {
                case 0:
                    _gclkNumPerScan =  1024 / num;
                    break;
                case 1:
                    _gclkNumPerScan =  512 / num;
                    break;
                case 2:
                    _gclkNumPerScan =  256 / num;
                    break;
                case 3:
                    _gclkNumPerScan =  128 / num;
                    break;
                default:
                    _gclkNumPerScan =  1024 / num;
                    break;
            }
            return _gclkNumPerScan;
        }

        /// <summary>
        ///每个子场的扫描GCLK个数(单位是GCLK部分)
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public int GetGclkUnitNumPerScan(ReceiverCard receiverCard)
        {
            if (receiverCard == null)
                return 0;

            int num = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 11, 10);
            int statucTimes = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 11, 10);
            // Count is 32·2^(3−num)·2^(2−statucTimes) + 2^(2−statucTimes); num 1 and statucTimes 1
            // give 32·4·2 + 2 = 258, while 0 and 0 give 1028.
            try
            { _gclkUnitNumPerScan = (int)(32 * Math.Pow(2, 3 - num) * Math.Pow(2, 2 - statucTimes) + Math.Pow(2, 2 - statucTimes)); }
            catch (DivideByZeroException divEx)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "CFD325E除零异常", Content = $"Function = GetGclkUnitNumPerScan，Exception = {divEx}", ErrLevel = ErrLevel.Error });
                return 0;
            }
            return _gclkUnitNumPerScan;
        }

        public byte GetGrayDepth(ReceiverCard receiverCard)
        {
            if (receiverCard == null)
                return 0;

            // Stays 15 when MaxGamma is above 65536.
            byte nGrayBitDepth = 15;
            // Relies on MaxGamma having been written by GetMaxGamma earlier in UpdateCapability.
            uint gamaMax = receiverCard.ConstData.CapabilityParam.MaxGamma;
            if (gamaMax <= 8191)
            {
                nGrayBitDepth = 13;
            }
            else if (gamaMax >= 8192 && gamaMax <= 16383)
            {
                nGrayBitDepth = 14;
            }
            else if (gamaMax >= 16384 && gamaMax <= 32767)
            {
                nGrayBitDepth = 15;
            }
            else if (gamaMax >= 32768 && gamaMax <= 65536)
            {
                nGrayBitDepth = 16;
            }
            return nGrayBitDepth;
        }

        /// <summary>
        ///电流调节级数
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            if (receiverCard == null)
                return 0;
            try
            {
                uint mode = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 11, 10);
                // Mode 0 of register group 2 uses 20 GCLK cycles in the fixed overhead, any other
                // mode 16.
                int statucTimes = (mode == 0 ? 20 : 16);
                // Time left in the frame after the preset blank and the wait time, scaled by 125 ×
                // 1000 per ms; 16.667 − 0 − 0.1 ms gives about 2,070,833.
                var all = 125f * (_fieldPeriod - _receiverCard.ConstData.CapabilityParam.BlankOptPreSet*0.001f - _fieldWaitTime) * 1000;
                // ReSharper disable once PossibleLossOfFraction
                var fvalidTime = 25 * _dclkUnitCycle + (statucTimes + 2) * _gclkUnitCycle;
                var ftransparentTime = 2 * _dclkUnitCycle;
                // Divides the budget by one full pass of all scans; with GclkCountPerScan 258,
                // blank 13, 32 scans, GCLK cycle 8, DCLK cycle 4 and mode 1: (2,070,833 − 244) /
                // (271·32·8 + 8) ≈ 29.8, truncated to 29.
                _refNumPerVs = (int)((all - fvalidTime) / (((long)_receiverCard.ConstData.CapabilityParam.GclkCountPerScan + _blackingTime) * _scanCount * _gclkUnitCycle + ftransparentTime));
                return _refNumPerVs;
            }
            catch (DivideByZeroException divEx)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "CFD325E除零异常", Content = $"Function = GetRefNumPerVs，Exception = {divEx}", ErrLevel = ErrLevel.Error });
                return 0;
            }
        }


        /// <summary>
        /// 每个扫描的总GCLK单元数
        /// </summary>
        /// <returns>GCLK DIVIDER（调光级数）</returns>
        public int GetTotalGclkUnitNumPerScan()
        {
            if (_receiverCard == null)
                return 0;

            try
            {
                int mode = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Red, 11, 10);
                int statucTimes = (mode == 0 ? 20 : 16);
                var all = 125f * (_fieldPeriod - _receiverCard.ConstData.CapabilityParam.BlankOptPreSet*0.001f  - _fieldWaitTime) * 1000;
                // ReSharper disable once PossibleLossOfFraction
                var fvalidTime = 25 * _dclkUnitCycle + (statucTimes + 2) * _gclkUnitCycle;
                var ftransparentTime = 2 * _dclkUnitCycle;
                // Inverse of GetRefNumPerVs using _refNumPerVs: the same example gives ((2,070,589
                // / 29 − 8) / 32 / 8) − 13 ≈ 265.9, truncated to 265, so leftover time becomes
                // extra GCLK units.
                _totalGclkUintNumPerScan = (int) (((all - fvalidTime) / (float)_refNumPerVs - ftransparentTime) / _scanCount/ _gclkUnitCycle - _blackingTime);
                return _totalGclkUintNumPerScan;
            }
            catch (DivideByZeroException divEx)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "CFD325E除零异常", Content = $"Function = GetTotalGclkUnitNumPerScan，Exception = {divEx}", ErrLevel = ErrLevel.Error });
                return 0;
            }
        }

        /// <summary>
        /// 每个子场的数据单元数    
        /// </summary>
        /// <returns>Unit Count per Subfield（数据单元个数）</returns>
        public int GetTotalUnitNumPerSubfield()
        {
            try
            {
                // Unlike the GCLK formulas, the preset blank is not subtracted here.
                var all = 125f * (_fieldPeriod - _fieldWaitTime) * 1000;
                // ReSharper disable once PossibleLossOfFraction
                var fvalidTime = (16 + (31 + _shiftNumPerSubField) * 4 + 2) * _dclkUnitCycle;
                var ftransparentTime = 2 * _dclkUnitCycle;
                // Each data unit takes 16 DCLK cycles; the example gives ((2,070,265 / 32) − 8) /
                // 64 ≈ 1010.7, truncated to 1010.
                return (int)(((all - fvalidTime) / _scanCount - ftransparentTime) / (16 * _dclkUnitCycle));
            }
            catch (DivideByZeroException divEx)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "CFD325E除零异常", Content = $"Function = GetTotalUnitNumPerSubfield，Exception = {divEx}", ErrLevel = ErrLevel.Error });
                return 0;
            }
        }

        public static uint GetMaxGamma(ReceiverCard scanBdProperty)
        {
            if (scanBdProperty == null)
                return 0;

            // Uses only group 0's field; the group 2 divider applied in GetGclkNumPerScan is not
            // used here.
            int moduleMode = (int)UIntOperation.GetBitsValue(scanBdProperty.ConstData.ChipRegisterGroups[0].Red, 11, 10);
            int num;
            switch ((int)moduleMode)
            {
                case 0:
                    num =  1024;
                    break;
                case 1:
                    num =  512;
                    break;
                case 2:
                    num =  256;
                    break;
                default:
                    num =  128;
                    break;
            }
            // e.g. RefNumPerVs 29 × 512 − 1 = 14,847, which the tiers below raise to 16,383.
            var gamaMax = (int)(scanBdProperty.ConstData.CapabilityParam.RefNumPerVs * num - 1);
            int nGrayBitDepth;
            if (gamaMax <= 8191)
            {
                gamaMax = 8191;
            }
            else if (gamaMax >= 8192 && gamaMax <= 16383)
            {
                gamaMax = 16383;
            }
            else if (gamaMax >= 16384 && gamaMax <= 32767)
            {
                gamaMax = 32767;
            }
            else if (gamaMax >= 32768 && gamaMax <= 65536)
            {
                gamaMax = 65536;
            }
            // Values of 65536 and above are capped at 65535.
            nGrayBitDepth = gamaMax >65535?65535:gamaMax;
            return (uint)nGrayBitDepth;
        }

        public object UpdateCapability<T>(params object[] param)
        {
            _receiverCard = (ReceiverCard)param[0];
            // Unboxing needs param[1] to be a boxed float; a boxed double or int throws
            // InvalidCastException.
            float vsFreq = (float)param[1];
            SetPreNumer(_receiverCard, vsFreq);
            _shiftNumPerSubField = ChipCaculatorHelper.GetShiftUnitCount(_receiverCard);
            // Written back before later steps so CapabilityParam matches the shift count held in
            // the field.
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint)_shiftNumPerSubField;
            //来自寄存器
            _gclkNumPerScan = GetGclkNumPerScan(_receiverCard);
            _gclkUnitNumPerScan = GetGclkUnitNumPerScan(_receiverCard);
            // GetRefNumPerVs reads GclkCountPerScan, so it must be stored before the next line.
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)_gclkUnitNumPerScan;
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)GetRefNumPerVs(_receiverCard);
            // GetMaxGamma reads the RefNumPerVs just stored, and GetGrayDepth on the next line
            // reads this MaxGamma, so these three lines keep this order.
            _receiverCard.ConstData.CapabilityParam.MaxGamma = GetMaxGamma(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GrayDepth = GetGrayDepth(_receiverCard);
            // Uses _refNumPerVs set inside GetRefNumPerVs; the result is truncated to ushort.
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)GetTotalGclkUnitNumPerScan();
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)GetTotalUnitNumPerSubfield();
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = GetBrightEfficiency();
            return true;
        }

        /// <summary>
        /// The chip has no M1/M2 transfers.
        /// </summary>
        int ICommonCaculator.GetM1TranCntNum()
        {
            return 0;
        }

        /// <summary>
        /// Like the M1 count, this is a constant zero and reads no register or field state.
        /// </summary>
        int ICommonCaculator.GetM2TranCntNum()
        {
            return 0;
        }
    }
}
