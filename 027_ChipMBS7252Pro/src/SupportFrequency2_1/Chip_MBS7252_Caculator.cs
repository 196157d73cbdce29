/*
 * Derives timing capabilities for a receiver card driving this chip from its register groups and
 * the field frequency, and writes them back into the card's capability parameters.
 * UpdateCapability is the entry point: it passes the card and frequency to SetPreNumer, which
 * caches the field period, scan count, clock unit cycles, blanking, the clock ratio R and the
 * per-scan line overhead in fields, and then it calls the Get methods in turn. Those methods read
 * bit ranges of registers through UIntOperation and share the cached fields. GetGclkNumPerScan and
 * GetRefNumPerVs must therefore run before the methods that read _gclkNumPerScan and _refNumPerVs.
 * Some methods also write registers or capability values as a side effect.
 */
using System;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Common.Log;
using Nova.DMLayer.Object.ScanBoard;
using CommonData = Nova.PDLayer.Plugins.ChipCommon;


namespace Chip_MBS7252_Pro.SupportFrequency2_1
{
    class Chip_MBS7252_Caculator : IUpdateCapability, ICommonCaculator
    {
        private ReceiverCard _receiverCard = null;
        /// <summary>
        /// The byte cast in SetPreNumer keeps only the low 8 bits of DclkUnitCycle; this value
        /// divides the blanking time and the subfield timing.
        /// </summary>
        private byte _dclkUnitCycle = 0;
        private int _scanCount = 0;
        /// <summary>
        /// Set to 1000 / vsFreq, so a frequency of 60 gives about 16.67.
        /// </summary>
        private float _fieldPeriod = 0;
        private int _refNumPerVs = 0;
        protected int _gclkNumPerScan;
        private int _shiftNumPerSubField = 0;
        private int _blackingTime = 0;

        /// <summary>
        /// Clock ratio M / (N * G * DIV), decoded from register groups 4 and 2; several formulas
        /// divide GCLK counts by it.
        /// </summary>
        private float R = 0;
        /// <summary>
        /// Per-scan line overhead, subtracted at the end of GetTotalGclkUnitNumPerScan.
        /// </summary>
        private int _lineOpUnitNumPerScan = 0;
        private float _fieldWaitTime;
        private int _gclkUnitCycle;

        /// <summary>
        /// Fills every cached field the computation methods rely on, so it must run before any of
        /// them; UpdateCapability calls it first.
        /// </summary>
        public void SetPreNumer(ReceiverCard scanBdProperty, float vsFreq)
        {
            _receiverCard = scanBdProperty;
            _fieldWaitTime = 0.1f;
            _shiftNumPerSubField = (int) _receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            _fieldPeriod = 1000 / vsFreq;
            _scanCount = (int) _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            _dclkUnitCycle = (byte) _receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            // The GCLK unit cycle mirrors the DCLK unit cycle, both in the card and in
            // _gclkUnitCycle below.
            _receiverCard.ConstData.CapabilityParam.GclkUnitCycle = _receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            _refNumPerVs = (int) (_receiverCard.ConstData.CapabilityParam.RefNumPerVs);
            //MinBlankTime 是在1600bit位置下，先换算成DCLK个数，再除以DCLKUnit
            _blackingTime = (int) (Math.Ceiling(
                (double) _receiverCard.ConstData.DecodeParamCBB.BlankTime / _dclkUnitCycle));
            _gclkUnitCycle = (int) _receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            _receiverCard.ConstData.CapabilityParam.GclkFreqM = (byte)
                CommonData.UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[4].Red, 6, 0);
            _receiverCard.ConstData.CapabilityParam.GclkFreqN = (byte)
                CommonData.UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[4].Red, 11, 7);
            
            // G is 2^(3 - bits 13..12), so field values 0 to 3 give 8, 4, 2 and 1; DIV below is
            // bits 10..8 plus one, giving 1 to 8.
            _receiverCard.ConstData.CapabilityParam.GclkFreqG = (byte) Math.Pow(2,
                3u - CommonData.UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[4].Red, 13, 12));
           
            _receiverCard.ConstData.CapabilityParam.GclkFreqDIV= (byte) (
                CommonData.UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].Red, 10, 8) + 1);
            // Example: M = 64, N = 4, G = 2 and DIV = 2 give R = 64 / 16 = 4.
            R = _receiverCard.ConstData.CapabilityParam.GclkFreqM*1f / (_receiverCard.ConstData.CapabilityParam.GclkFreqN
                                                                        *
                                                                        _receiverCard.ConstData.CapabilityParam.
                                                                            GclkFreqG
                                                                        *
                                                                        _receiverCard.ConstData.CapabilityParam.
                                                                            GclkFreqDIV) ;
            
            // GetR is called inside this, so M, N, G and DIV are decoded and written a second
            // time.
            _lineOpUnitNumPerScan = GetLineOpUnitNumPerScan(scanBdProperty);

        }

        /// <summary>
        /// The blanking time in DCLK units, minus the largest of three 10-bit counts divided by R,
        /// with a floor of 2.
        /// </summary>
        public int GetLineOpUnitNumPerScan(ReceiverCard receiverCard)
        {
            try
            {
                int Tb = (int) Math.Ceiling((double) receiverCard.ConstData.DecodeParamCBB.BlankTime /
                                            receiverCard.ConstData.CapabilityParam.DclkUnitCycle); 
                
                uint redCnt = CommonData.UIntOperation.GetBitsValue(
                    receiverCard.ConstData.ChipRegisterGroups[1].Red,
                    9, 0);
                uint greenCnt = CommonData.UIntOperation.GetBitsValue(
                    receiverCard.ConstData.ChipRegisterGroups[1].Green,
                    9, 0);
                uint blueCnt = CommonData.UIntOperation.GetBitsValue(
                    receiverCard.ConstData.ChipRegisterGroups[1].Blue,
                    9, 0);
                uint RCnt8 = Math.Max(redCnt, Math.Max(greenCnt, blueCnt));


                int Trlm = (int) Math.Floor(RCnt8 / GetR(receiverCard));
               

                // Example: BlankTime 100 with DclkUnitCycle 8 gives Tb = 13; a largest count of 20
                // with R = 4 gives Trlm = 5, so N = 8. Any result of 2 or less, negatives
                // included, becomes 2.
                int N = (int) (Tb - Trlm);
                N = N > 2 ? N : 2;
                return N;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "公式计算异常",
                    Content = $"Function = GetLineOpUnitNumPerScan, ex = ${ex.StackTrace}",
                    ErrLevel = ErrLevel.DebugInfo
                });
                // An exception, for example from fewer than two register groups, is logged at
                // debug level and yields 0 instead of the floor of 2.
                return 0;
            }
        }

       

        /// <summary>
        /// Uses only cached fields, so it is meaningful only after SetPreNumer, GetGclkNumPerScan
        /// and GetRefNumPerVs have run, as in UpdateCapability.
        /// </summary>
        public float GetBrightEfficiency()
        {
            return
                (float)
                ((_gclkNumPerScan / R * _scanCount * _refNumPerVs * 8f * _gclkUnitCycle) /
                 (_fieldPeriod * Math.Pow(10, 6)));
        }


        /// <summary>
        /// 每扫描线的GCLK数
        /// 先判断ADDR0（reg0）中的Line Choice位，为0，每扫描线1024个GCLK，为1，每扫描线512个GCLK。
        /// 再计算ADDR0中的LP位，Line时间为 2^(LP)。由此经计算得出每扫描线的GCLK个数，并写入第5组寄存器。
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public int GetGclkNumPerScan(ReceiverCard receiverCard)
        {
            // Bit 2 of group 0 selects 1024 GCLKs when clear and 512 when set.
            int lineChioce = (int) CommonData.UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 2, 2);
            int GCLK = lineChioce == 0 ? 1024 : 512;
            int lP = (int) CommonData.UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 6, 5);
            // LP has two bits, so the divisor is 1, 2, 4 or 8; for example 1024 with LP = 2 gives
            // 256.
            int lineOpMulti = (int) Math.Pow(2, lP);
            _gclkNumPerScan = GCLK / lineOpMulti;
            // Stores the count minus one, so 256 is written as 255.
            receiverCard.ConstData.ChipRegisterGroups[5].VRed =
                CommonData.UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].VRed, 15, 0,
                    (uint) (_gclkNumPerScan - 1));
            return _gclkNumPerScan;
        }

        /// <summary>
        /// (bits 7..0 of group 2 + bits 9..0 of group 1 + _gclkNumPerScan) / R, truncated; for
        /// example (10 + 20 + 256) / 4 = 71.5 becomes 71. It needs R and _gclkNumPerScan to be set
        /// first.
        /// </summary>
        public int GetGclkUnitNumPerScan(ReceiverCard receiverCard)
        {
            float gclk=(CommonData.UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 7, 0) +
                             CommonData.UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Red, 9, 0) +
                             _gclkNumPerScan) /R;
            return (int) (gclk);
        }

        /// <summary>
        /// 只有P9系列使用该方法，其它没意义，输出值为0
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public byte GetGrayDepth(ReceiverCard receiverCard)
        {
            return 0;
        }

        /// <summary>
        /// A fixed count of 3 with no register read; GetM2TranCntNum below does the same.
        /// </summary>
        public int GetM1TranCntNum()
        {
            return 3;
        }

        public int GetM2TranCntNum()
        {
            return 3;
        }



        /// <summary>
        /// 每场的RowRef数
        /// </summary>

        public int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            uint lineChoice = CommonData.UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 2, 2);
            uint refAdd = CommonData.UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[13].Red, 6, 0);
            uint refMode = CommonData.UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[7].Red, 15, 15);
            // The base is 64 or 128, chosen by the same Line Choice bit as in GetGclkNumPerScan;
            // refAdd is 7 bits, so it ranges from 0 to 127.
            _refNumPerVs = lineChoice == 0 ? 64 : 128;
            // When bit 15 of group 7 is set, the base is ignored: refAdd 5 gives (64 + 2) * 2 =
            // 132, so an odd refAdd loses its low bit.
            if (refMode != 0)
            {
                _refNumPerVs = (int) ((64 + Math.Floor(refAdd / 2d)) * 2);
                return _refNumPerVs;
            }

            // Otherwise refAdd is added to the base: Line Choice 1 with refAdd 5 gives 133.
            _refNumPerVs = (int) (refAdd + _refNumPerVs);
            return _refNumPerVs;
        }

        public int GetTotalGclkUnitNumPerScan()
        {
            // _gclkUnitCycle was cached in SetPreNumer and is not read again after this call.
            WriteRegisterHelper.GetDCLKUNIT(_receiverCard.ConstData);
            float fieldClkNum = 125f * (_fieldPeriod - _receiverCard.ConstData.CapabilityParam.BlankOptPreSet * 0.001f - 0.1f) * 1000f;
            // The start overhead rounds 837.5 up to whole unit cycles, then multiplies by 8
            // cycles.
            double startClkNum = Math.Ceiling(837.5 / _gclkUnitCycle) * 8d * _gclkUnitCycle;
            float endClkNum = 18 * _gclkUnitCycle;
            float lineClkNum = 2 * _gclkUnitCycle;
            // Example: 60 Hz, BlankOptPreSet 0, cycle 8, _refNumPerVs 128, 32 scans and a line
            // overhead of 8 give a field of about 2,070,833 and a start of 105 * 64 = 6720; then
            // ((2,070,833 - 6,864) / 128 - 16) / 256 - 8 ≈ 54.9, which becomes 54.
            return (int) (((fieldClkNum - startClkNum - endClkNum) / _refNumPerVs - lineClkNum) /
                          (_scanCount * _gclkUnitCycle) - _lineOpUnitNumPerScan);
        }

        public int GetTotalUnitNumPerSubfield()
        {
            // Uses the fixed 0.1 wait set in SetPreNumer instead of BlankOptPreSet.
            float fieldClkNum = 125f * (_fieldPeriod - _fieldWaitTime) * 1000f;
            // _dclkUnitCycle / 2 is integer division, so a cycle of 7 counts as 3.
            float shiftClkNum = (32 + _shiftNumPerSubField) * (_dclkUnitCycle / 2);
            float lineClkNum = 2 * (_dclkUnitCycle / 2);
            // Example: cycle 8, 16 shift units, 32 scans and 60 Hz give ((2,070,833 - 192) / 32 -
            // 8) / 64 ≈ 1010.9, which becomes 1010.
            return (int) (((fieldClkNum - shiftClkNum) / _scanCount - lineClkNum) / (16 * _dclkUnitCycle / 2));
        }


        private uint GetMaxGamma(ReceiverCard scanBdProperty)
        {
            // The product is taken in long so it cannot overflow int, and it is clamped to 16
            // bits: 256 * 128 = 32768 is kept, while 512 * 140 = 71680 becomes 65535. It reads
            // CapabilityParam.RefNumPerVs, which UpdateCapability writes just before.
            long maxGamma = ((long) _gclkNumPerScan *
                             scanBdProperty.ConstData.CapabilityParam.RefNumPerVs);
            return (uint) (maxGamma > 65535 ? 65535 : maxGamma);
        }

        public float GetR(ReceiverCard receiverCard)
        {
            // A missing card or empty register groups give a neutral ratio of 1 and leave the
            // parameters untouched.
            if (receiverCard == null || receiverCard.ConstData.ChipRegisterGroups == null ||
                receiverCard.ConstData.ChipRegisterGroups.Length == 0)
                return 1;
            try
            {
                // Writes M, N, G and DIV into the capability parameters as a side effect, with the
                // same decoding as SetPreNumer.
                receiverCard.ConstData.CapabilityParam.GclkFreqM = (byte)
                    CommonData.UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 6, 0);
                receiverCard.ConstData.CapabilityParam.GclkFreqN = (byte)
                    CommonData.UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 11, 7);
                receiverCard.ConstData.CapabilityParam.GclkFreqG = (byte) Math.Pow(2,
                    3u - CommonData.UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 13, 12));
      
                receiverCard.ConstData.CapabilityParam.GclkFreqDIV = (byte) (
                    CommonData.UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 10, 8) + 1);

                return receiverCard.ConstData.CapabilityParam.GclkFreqM*1f / (receiverCard.ConstData.CapabilityParam.GclkFreqN
                                                                        *
                                                                        receiverCard.ConstData.CapabilityParam.
                                                                            GclkFreqG
                                                                        *
                                                                        receiverCard.ConstData.CapabilityParam.
                                                                            GclkFreqDIV) ;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "公式计算异常",
                    Content = $"Function = GetR, ex = ${ex.StackTrace}",
                    ErrLevel = ErrLevel.DebugInfo
                });
                // An exception, for example from fewer than five register groups, is logged and
                // returns 0.
                return 0;
            }
        }

        public object UpdateCapability<T>(params object[] param)
        {
            // param[0] must be a ReceiverCard, and param[1] must be a boxed float, because
            // unboxing a boxed double throws InvalidCastException.
            _receiverCard = (ReceiverCard) param[0];
            float vsFreq = (float) param[1];
            SetPreNumer(_receiverCard, vsFreq);
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint) _shiftNumPerSubField;
            // Must come before GetGclkUnitNumPerScan, GetMaxGamma and GetBrightEfficiency, which
            // all read _gclkNumPerScan.
            _gclkNumPerScan = GetGclkNumPerScan(_receiverCard);
            if (_receiverCard.Scanboard02Info.FirstConfigRegister == null)
            {
                // Creates a four-element array only when none exists; an existing array is kept.
                _receiverCard.Scanboard02Info.FirstConfigRegister = new short[4];
            }

            // Updates both _refNumPerVs and the capability value; GetMaxGamma reads the
            // capability, while GetTotalGclkUnitNumPerScan and GetBrightEfficiency read the field.
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint) GetRefNumPerVs(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint) GetGclkUnitNumPerScan(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.MaxGamma = GetMaxGamma(_receiverCard);
            // The cast keeps only the low 16 bits. A negative result, which happens when
            // the blanking and the line overhead exceed the field, wraps to a large unsigned value
            // instead of staying negative.
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan =
                (ushort) GetTotalGclkUnitNumPerScan();
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint) GetTotalUnitNumPerSubfield();

            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = GetBrightEfficiency();
            // Returns true once every step completes; exceptions outside GetR and
            // GetLineOpUnitNumPerScan propagate to the caller.
            return true;
        }
    }
}
