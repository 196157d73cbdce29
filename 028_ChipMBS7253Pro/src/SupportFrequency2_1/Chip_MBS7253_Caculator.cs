/*
 * Derives per-scan and per-field timing counts from a receiver card's chip register groups and a
 * field frequency, and writes them back into the card's capability parameters. UpdateCapability
 * and UpdateParameters run the same fixed sequence: SetPreNumer caches card values and the clock
 * ratio R, then the scan counter, frame reference count, unit counts, gamma limit, totals and
 * efficiency are computed in turn. The steps share instance fields such as R, _gclkNumPerScan,
 * _refNumPerVs, _scanCount and _lineOpUnitNumPerScan, so each step reads values stored by earlier
 * ones. Several getters also write into the card, including register group 5 VRed and the GclkFreq
 * fields.
 */
using System;
using System.Linq;
using ChipCommon.Interfaces;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Common.Log;
namespace Chip_MBS7253_Pro.SupportFrequency2_1
{
    /// <summary>
    /// Holds state between calls, so one instance serves one card at a time; SetPreNumer must run
    /// before the total and efficiency getters or they work on zeros or on the previous card's
    /// values.
    /// </summary>
    class Chip_MBS7253_Caculator : IUpdateCapability, ICommonCaculator
    {
        private ReceiverCard _receiverCard;

        /// <summary>
        /// Set by GetGclkNumPerScan and read by GetGclkUnitNumPerScan, GetMaxGamma and
        /// GetBrightEfficiency, so it must be computed before them.
        /// </summary>
        protected int _gclkNumPerScan;

        /// <summary>
        /// 场等待时间
        /// </summary>
        private float _fieldWaitTime;

        private int _gclkUnitCycle;

        private byte _dclkUnitCycle = 0;

        /// <summary>
        /// 扫描行数
        /// </summary>
        private int _scanCount = 0;

        /// <summary>
        /// 场周期
        /// </summary>
        private float _fieldPeriod = 0;

        /// <summary>
        /// 帧计数参考值 = RefNumPerVs
        /// </summary>
        private int _refNumPerVs = 0;

        /// <summary>
        /// 坏点间隔消隐数量 = ShiftUnitCount
        /// </summary>
        private int _shiftNumPerSubField = 0;

        // 消隐时间
        private int _blackingTime = 0;
        // C_GCLK_DIV（分频系数）、C_R20_DIV（刷新消隐初始数 2byte） 注意：后用计算方法
        private float R = 0;

        /// <summary>
        /// 扫描拖尾线个数
        /// </summary>
        private int _lineOpUnitNumPerScan = 0;

        /// <summary>
        /// 显示屏场参数赋值
        /// </summary>
        /// <param name="scanBdProperty"></param>
        /// <param name="vsFreq"></param>
        public void SetPreNumer(ReceiverCard scanBdProperty, float vsFreq)
        {
            // Cached card that GetTotalGclkUnitNumPerScan reads later without taking a parameter.
            _receiverCard = scanBdProperty;

            // 获取场等待时间
            _fieldWaitTime = 0.1f; // 暂时采用固定值1x10-4

            _shiftNumPerSubField = (int)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            // Field period in milliseconds, e.g. 60 Hz gives about 16.667.
            _fieldPeriod = 1000f / vsFreq;
            // If there is no module list, _scanCount keeps its previous value, which is 0 on a new
            // instance.
            if (_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos != null)
            {
                _scanCount = (int)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;  // 移位线个数
            }

            _dclkUnitCycle = (byte)_receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            // Overwrites the card's GclkUnitCycle so it always equals DclkUnitCycle.
            _receiverCard.ConstData.CapabilityParam.GclkUnitCycle = _receiverCard.ConstData.CapabilityParam.DclkUnitCycle;

            // Provisional value from the card; GetRefNumPerVs later recomputes it from registers.
            _refNumPerVs = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;

            // Ceiling division, e.g. BlankTime 100 with DCLK cycle 8 gives ceil(12.5) = 13.
            _blackingTime = (int)Math.Ceiling((double)_receiverCard.ConstData.DecodeParamCBB.BlankTime / (double)_dclkUnitCycle);
            _gclkUnitCycle = (int)_receiverCard.ConstData.CapabilityParam.DclkUnitCycle;

            _receiverCard.ConstData.CapabilityParam.GclkFreqM = (byte)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[3].Red, 11, 5);
            _receiverCard.ConstData.CapabilityParam.GclkFreqN = (byte)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[4].Red, 4, 0);
            // The two-bit field v gives G = 2^(3 - v), so G ranges from 8 (v = 0) down to 1 (v =
            // 3).
            _receiverCard.ConstData.CapabilityParam.GclkFreqG = (byte)Math.Pow(2, 3 - UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[3].Red, 15, 14));
            _receiverCard.ConstData.CapabilityParam.GclkFreqDIV = (byte)(UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].Red, 9, 8) + 1);

            // R = M / (N * G * DIV), e.g. M 40, N 2, G 4, DIV 2 gives 2.5; GetR repeats this same
            // derivation for any card.
            R = (float)_receiverCard.ConstData.CapabilityParam.GclkFreqM / (float)(_receiverCard.ConstData.CapabilityParam.GclkFreqN * _receiverCard.ConstData.CapabilityParam.GclkFreqG * _receiverCard.ConstData.CapabilityParam.GclkFreqDIV);

            _lineOpUnitNumPerScan = GetLineOpUnitNumPerScan(scanBdProperty);
        }

        /// <summary>
        /// 计算扫描拖尾个数
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public int GetLineOpUnitNumPerScan(ReceiverCard receiverCard)
        {
            try
            {
                //根据刷新消隐计数器的值计算扫描拖尾个数
                int beamPreUnitNumPerScan = (int)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / (double)receiverCard.ConstData.CapabilityParam.DclkUnitCycle);

                // Takes the largest 10-bit value across the red, green and blue channels of
                // register group 1.
                uint maxOutputGh = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Red, 9, 0);
                uint maxOutputGm = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Green, 9, 0);
                uint maxOutputGl = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Blue, 9, 0);

                uint maxOutputG = Math.Max(maxOutputGh, Math.Max(maxOutputGm, maxOutputGl));

                // Subtracts the blanking counter from the largest channel output scaled by R, e.g.
                // 13 - floor(20 / 2.5) = 5.
                int ret = (int)(beamPreUnitNumPerScan - Math.Floor((double)((float)maxOutputG / GetR(receiverCard))));
                // Results below 2 are raised to 2.
                return ret >= 2 ? ret : 2;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo() { Caption = "公式计算异常", Content = "Function = GetLineOpUnitNumPerScan, ex = $" + ex.StackTrace, ErrLevel = ErrLevel.High });
                // A thrown exception yields 0 rather than the floor of 2.
                return 0;
            }
        }

        /// <summary>
        /// 计算发光效率
        /// </summary>
        /// <returns></returns>
        public float GetBrightEfficiency()
        {
            // Integer _gclkNumPerScan divided by float R is float division; the product is scaled
            // by 8 and divided by the field period in milliseconds times 10^6.
            return (float)(_gclkNumPerScan / R * _scanCount * _refNumPerVs * 8f * _gclkUnitCycle / (_fieldPeriod * Math.Pow(10, 6)));
        }

        /// <summary>
        /// 获取扫描计数器的值
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public int GetGclkNumPerScan(ReceiverCard receiverCard)
        {
            // Pn is 2 raised to a two-bit field, so 1, 2, 4 or 8.
            double Pn = Math.Pow(2, UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 3, 2));
            int LSF = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 6, 5);
            // Integer arithmetic: LSF 1 gives 2^15 / 16 = 2048.
            int Hstep = (int)Math.Pow(2, 16 - LSF) / 16;   //对于PX特殊的点计算方式，需要除以1个16
            // Truncates, e.g. 2048 / 4 = 512.
            _gclkNumPerScan = (int)(Hstep / Pn);
            // Stores the count minus one into bits 15..0 of group 5 VRed, e.g. 511.
            receiverCard.ConstData.ChipRegisterGroups[5].VRed = UIntOperation.SetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].VRed, 15, 0, (uint)(_gclkNumPerScan - 1));
            return _gclkNumPerScan;
        }

        /// <summary>
        /// 获取扫描计数器单位值
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public int GetGclkUnitNumPerScan(ReceiverCard receiverCard)
        {
            // Adds two register fields each offset by 16, a third field and the scan counter, then
            // divides by R; the cast truncates.
            float gclkUnitNumPerScan = (((UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 7, 0) + 16) + (UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Red, 9, 0) + 16) + UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Red, 14, 10)) + _gclkNumPerScan) / R;
            return (int)gclkUnitNumPerScan;
        }

        public byte GetGrayDepth(ReceiverCard receiverCard)
        {
            return 0;
        }

        /// <summary>
        /// 消隐个数
        /// </summary>
        /// <returns></returns>
        public int GetM1TranCntNum()
        {
            return 3;
        }

        public int GetM2TranCntNum()
        {
            return 3;
        }

        /// <summary>
        /// 获取帧计数参考值
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            uint Pn = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 3, 2);

            // Pn field 2 gives 4 * 16 = 64.
            int numOfpn = (int)Math.Pow(2d, Pn) * 16;
            uint _grayOffsetVal = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[6].Red, 5, 4);
            uint _grayMulti = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[6].Red, 11, 10) + 1;

            // E.g. (64 + 1) * 2 = 130; replaces the value SetPreNumer cached, which the total and
            // efficiency getters then use.
            _refNumPerVs = (int)((numOfpn + _grayOffsetVal) * _grayMulti);
            return _refNumPerVs;
        }

        /// <summary>
        /// 获取扫描计数器单位总数
        /// </summary>
        /// <returns></returns>
        public int GetTotalGclkUnitNumPerScan()
        {
            int dclkUnit = ChipCommon.Helper.WriteRegisterHelper.GetDCLKUNIT(_receiverCard.ConstData);
            // Time budget: the field period minus the preset blank (scaled by 0.001) and 0.1,
            // times 125,000 per millisecond; 60 Hz with a zero preset gives about 2,070,833.
            float gclkUnitCycle = (125 * (_fieldPeriod - _receiverCard.ConstData.CapabilityParam.BlankOptPreSet * 0.001f - 0.1f)) * 1000;
            float otherTime = (UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[7].Red, 7, 0) + 16 + UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[1].Red, 9, 0)) / R;
            float firstLine = 18 * _gclkUnitCycle;
            float secondLine = 2 * _gclkUnitCycle;
            // Worked example: budget 2,070,833, otherTime 14.4, firstLine 144, reference 130,
            // secondLine 16, 32 scan lines, unit 8 and 5 trailing lines: ((2,070,674.6 / 130) -
            // 16) / 256 - 5 gives 57 after truncation.
            int totalGclkUnitNumPerScan = (int)(((gclkUnitCycle - otherTime - firstLine) / _refNumPerVs - secondLine) / (_scanCount * _gclkUnitCycle) - _lineOpUnitNumPerScan);
            return totalGclkUnitNumPerScan;
        }

        public int GetTotalUnitNumPerSubfield()
        {
            float blankTime = 125 * (_fieldPeriod - _fieldWaitTime) * 1000;
            // _dclkUnitCycle / 2 is integer division, so an odd cycle such as 7 counts as 3.
            float temp = (32 + _shiftNumPerSubField) * (_dclkUnitCycle / 2);
            float add = 2 * (_dclkUnitCycle / 2);
            // E.g. 60 Hz, DCLK 8, shift 0, 32 scan lines: ((2,070,705 / 32) - 8) / 64 gives 1010.
            int iii = (int)(((blankTime - temp) / _scanCount - add) / (16 * _dclkUnitCycle / 2));
            return iii;
        }

        private uint GetMaxGamma(ReceiverCard scanBdProperty)
        {
            // int times uint is evaluated as long, so the product cannot overflow before clamping,
            // e.g. 512 * 130 = 66,560.
            long lTemp = _gclkNumPerScan * scanBdProperty.ConstData.CapabilityParam.RefNumPerVs;
            // Clamped to 65535 so the value fits 16 bits.
            return (uint)(lTemp > 65535 ? 65535 : lTemp);
        }

        public float GetR(ReceiverCard receiverCard)
        {
            // Returns the neutral ratio 1 for a null card or an empty register array; a null array
            // instead throws in the try and returns 0.
            if (receiverCard == null || (receiverCard.ConstData.ChipRegisterGroups != null && receiverCard.ConstData.ChipRegisterGroups.Length == 0))
            {
                return 1;
            }
            try
            {
                // Also writes M, N, G and DIV back into the card, so calling GetR updates those
                // fields.
                receiverCard.ConstData.CapabilityParam.GclkFreqM = (byte)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[3].Red, 11, 5);
                receiverCard.ConstData.CapabilityParam.GclkFreqN = (byte)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 4, 0);
                receiverCard.ConstData.CapabilityParam.GclkFreqG = (byte)Math.Pow(2, 3 - UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[3].Red, 15, 14));
                receiverCard.ConstData.CapabilityParam.GclkFreqDIV = (byte)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 9, 8) + 1);
                return (float)receiverCard.ConstData.CapabilityParam.GclkFreqM / (float)(receiverCard.ConstData.CapabilityParam.GclkFreqN * receiverCard.ConstData.CapabilityParam.GclkFreqG * receiverCard.ConstData.CapabilityParam.GclkFreqDIV);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo() { Caption = "公式计算异常", Content = "Function = GetR, ex = $" + ex.StackTrace, ErrLevel = ErrLevel.High });
                return 0;
            }
        }

        /// <summary>
        /// 更新硬件相关参数
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public object UpdateCapability<T>(params object[] param)
        {
            // param[1] must be a boxed float, since unboxing to float fails for other numeric
            // types.
            _receiverCard = ((ReceiverCard)param[0]);
            float vsFreq = (float)param[1];

            SetPreNumer(_receiverCard, vsFreq);
            // Copies the shift count back to the card unchanged after the int round trip.
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint)_shiftNumPerSubField;
            _gclkNumPerScan = GetGclkNumPerScan(_receiverCard);
            if (_receiverCard.Scanboard02Info.FirstConfigRegister == null)
            {
                _receiverCard.Scanboard02Info.FirstConfigRegister = new short[4];
            }
            // Must precede GetMaxGamma, which reads RefNumPerVs from the card rather than the
            // field.
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)GetRefNumPerVs(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)GetGclkUnitNumPerScan(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.MaxGamma = GetMaxGamma(_receiverCard);
            // The cast to ushort keeps only the low 16 bits, so negative or larger totals wrap.
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)GetTotalGclkUnitNumPerScan();
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)GetTotalUnitNumPerSubfield();

            // Computed last because it uses _gclkNumPerScan, _refNumPerVs and R from the steps
            // above.
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = GetBrightEfficiency();

            return true;
        }

        /// <summary>
        /// 更新参数接口
        /// </summary>
        /// <param name="scanBdProperty"></param>
        /// <param name="vsFreq"></param>
        /// <returns></returns>
        public bool UpdateParameters(ReceiverCard scanBdProperty, float vsFreq)
        {
            // Same sequence as UpdateCapability with typed arguments; keep the two in step when
            // changing either.
            SetPreNumer(scanBdProperty, vsFreq);
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint)_shiftNumPerSubField;
            _gclkNumPerScan = GetGclkNumPerScan(_receiverCard);
            if (_receiverCard.Scanboard02Info.FirstConfigRegister == null)
            {
                _receiverCard.Scanboard02Info.FirstConfigRegister = new short[4];
            }
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)GetRefNumPerVs(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)GetGclkUnitNumPerScan(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.MaxGamma = GetMaxGamma(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)GetTotalGclkUnitNumPerScan();
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)GetTotalUnitNumPerSubfield();

            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = GetBrightEfficiency();
            return true;
        }
    }
}
