namespace Chip_MBS7264_ND_Pro.Capability.SupportFrequencyV2_1
{
    using System;
    using ChipCommon.Interfaces;
    using Nova.DMLayer.Object.ScanBoard;
    using Nova.PDLayer.Plugins.ChipCommon;

    /// <summary>
    /// The MBS7264_ND timing of one field: from the card's chip registers, DCLK unit cycle, shift
    /// units, row blanking and the field rate it counts the refreshes a field, the GCLK units a scan
    /// line and the brightness efficiency into the card's CapabilityParam. The registers as the
    /// capability page writes them: group 0 bits 3..2 the refresh split n (2^n * 16 refreshes) and
    /// bits 6..5 the gray depth (16 less the field); group 4 bits 6..0 M, 11..7 N and 13..12 the
    /// divider (2^(3 - field)); group 2 bits 10..8 P less one; group 8 bit 15 the extended refresh,
    /// bits 14..12 its multiple less one and bits 3..0 the added refreshes; group 2 V the refreshes
    /// added at the end. Times are in ns, the field period in ms; the DCLK source is 125 MHz.
    /// </summary>
    public class Chip_MBS7264_ND_Caculator : IUpdateCapability
    {
        /// <summary>
        /// The blanking transfers before and after the display of a refresh: the chip's fixed 3 before.
        /// </summary>
        private const int M1TranCntNum = 3;

        private ReceiverCard _receiverCard;
        private float _fieldPeriod;
        private float _fieldWaitTime;
        private int _scanCount;
        private int _dclkUnitCycle;
        private int _blankingTime;
        private int _refNumPerVs;
        private int _m2TranCntNum = 3;
        private int _totalGclkUnitNumPerScan;
        private float _tdclk;
        private float _tgclk;
        private float _waitTime;

        /// <summary>
        /// ReceiverCard and field rate (its text parsed as a float): computes the card's capability;
        /// false when the arguments are not these.
        /// </summary>
        public object UpdateCapability<T>(params object[] param)
        {
            if (param == null || param.Length < 2 || !(param[0] is ReceiverCard card) || !float.TryParse(param[1].ToString(), out float vsFreq))
            {
                return false;
            }
            return UpdateParameters(card, vsFreq);
        }

        /// <summary>
        /// Computes the capability of the card at a field rate and writes it into the card.
        /// </summary>
        public bool UpdateParameters(ReceiverCard receiverCard, float vsFreq)
        {
            SetPreNumer(receiverCard, vsFreq);
            CapabilityParamInfo cap = receiverCard.ConstData.CapabilityParam;
            cap.TotalUnitCount = (uint)GetTotalUnitNumPerSubfield();
            cap.GclkCountPerScan = (uint)GetGclkNumPerScan(receiverCard);
            cap.RefNumPerVs = (uint)GetRefNumPerVs(receiverCard);
            // The GCLK units a line take the back blanking as it stands, which then follows them.
            _totalGclkUnitNumPerScan = GetTotalGclkUnitNumPerScan();
            cap.TotalGclkUintCountPerScan = (ushort)_totalGclkUnitNumPerScan;
            _m2TranCntNum = GetM2TranCntNum();
            cap.M1TranCount = M1TranCntNum;
            cap.M2TranCount = (uint)_m2TranCntNum;
            cap.MaxGamma = 4095;
            cap.BrightEfficiency = GetBrightEfficiency();
            // The wait (doubled) goes to the chip's sixth configuration word.
            (receiverCard.Scanboard02Info.SixthConfigRegister ?? (receiverCard.Scanboard02Info.SixthConfigRegister = new short[3]))[0] = (short)(_waitTime * 2);
            return true;
        }

        /// <summary>
        /// Takes the card and the field rate the counts are made for, and the times of a DCLK unit,
        /// a GCLK and the wait at the start of a refresh.
        /// </summary>
        public void SetPreNumer(ReceiverCard scanBdProperty, float vsFreq)
        {
            _receiverCard = scanBdProperty;
            CapabilityParamInfo cap = scanBdProperty.ConstData.CapabilityParam;
            _fieldPeriod = 1000f / vsFreq;
            _fieldWaitTime = 0.1f;
            _scanCount = (int)scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            _dclkUnitCycle = (int)cap.DclkUnitCycle;
            _blankingTime = (int)cap.BlankUintNumPerScan;
            _refNumPerVs = (int)cap.RefNumPerVs;

            uint m = Bits(4, 6, 0), n = Bits(4, 11, 7), p = Bits(2, 10, 8) + 1;
            double div = Math.Pow(2, 3 - Bits(4, 13, 12));
            _tdclk = 1000f * _dclkUnitCycle / 125;
            _tgclk = (float)(_tdclk * n * div * p / m);
            _waitTime = (_blankingTime * _tdclk + Math.Max(3u, Bits(1, 9, 0)) * _tgclk) / 160;
        }

        /// <summary>
        /// The DCLK units a subfield holds beside its configuration: what shifting the data of every
        /// scan line leaves of the field.
        /// </summary>
        public int GetTotalUnitNumPerSubfield()
        {
            float field = 125f * (_fieldPeriod - _fieldWaitTime) * 1000f;
            float shift = 33 + (_receiverCard.ConstData.CapabilityParam.ShiftUnitCount + 8) * _dclkUnitCycle / 2 + 4 * (_dclkUnitCycle + 1);
            return Convert.ToInt32((((field - shift) / _scanCount - 2 * _dclkUnitCycle) / 16f - (_dclkUnitCycle + 1)) / (_dclkUnitCycle / 2f));
        }

        /// <summary>
        /// The refreshes a field: 2^n * 16 and the added ones; with the extended refresh, times its
        /// multiple, or with a multiple of one plus the refreshes added at the end.
        /// </summary>
        public int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            _receiverCard = receiverCard;
            int refNum = (int)(Math.Pow(2, Bits(0, 3, 2)) * 16 + Bits(8, 3, 0));
            if (Bits(8, 15, 15) == 1)
            {
                uint expand = Bits(8, 14, 12);
                refNum = expand == 0 ? refNum + (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].VRed, 15, 0) : refNum * (int)(expand + 1);
            }
            return _refNumPerVs = refNum;
        }

        /// <summary>
        /// The GCLK units of a scan line that fit the field at the refreshes counted, less the row blanking.
        /// </summary>
        public int GetTotalGclkUnitNumPerScan()
        {
            float field = 125f * (_fieldPeriod - _fieldWaitTime) * 1000f - (6 + _waitTime * 2) * _dclkUnitCycle - (_m2TranCntNum + 1) * 3;
            return (int)((((field / _refNumPerVs - _dclkUnitCycle - (_m2TranCntNum + 1)) / _scanCount - 2 * (_m2TranCntNum + 1)) / _dclkUnitCycle) - _blankingTime);
        }

        /// <summary>
        /// The blanking transfers after a refresh's display: what the lines leave of the field, at least 3.
        /// </summary>
        public int GetM2TranCntNum()
        {
            float rest = 125f * (_fieldPeriod - _fieldWaitTime) * 1000f - (6 + _waitTime * 2) * _dclkUnitCycle
                - (float)(_totalGclkUnitNumPerScan + _blankingTime) * _dclkUnitCycle * _refNumPerVs * _scanCount - _refNumPerVs * _dclkUnitCycle;
            return Math.Max(3, (int)(rest / ((2 * _scanCount + 1) * _refNumPerVs + 3) - 1));
        }

        /// <summary>
        /// The DCLK units a scan line's content takes: the GCLKs of the row fields (groups 1, 2 and
        /// 11) and of one refresh's PWM.
        /// </summary>
        public int GetGclkNumPerScan(ReceiverCard receiverCard)
        {
            _receiverCard = receiverCard;
            long gclks = Math.Max(3u, Bits(1, 9, 0)) + (long)Bits(1, 14, 10) - Bits(11, 14, 10) + Math.Max(3u, Bits(2, 7, 0)) + Bits(2, 14, 10);
            return (int)(gclks * _tgclk + (int)(GetPwm() * _tgclk)) / (_dclkUnitCycle * 8);
        }

        /// <summary>
        /// The gray depth the registers set: 13 to 16 bits.
        /// </summary>
        public byte GetGrayDepth(ReceiverCard receiverCard)
        {
            return (byte)(16 - UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 6, 5));
        }

        /// <summary>
        /// The share of the field in which the LEDs are lit: every refresh's PWM on every scan line.
        /// </summary>
        public float GetBrightEfficiency()
        {
            return (float)Math.Round(GetPwm() * _tgclk * _scanCount * _refNumPerVs / (_fieldPeriod * 1e6), 4);
        }

        /// <summary>
        /// The GCLKs of one refresh's PWM: the gray levels spread over the 2^n * 16 refreshes.
        /// </summary>
        private double GetPwm()
        {
            return Math.Pow(2, GetGrayDepth(_receiverCard)) / (Math.Pow(2, Bits(0, 3, 2)) * 16);
        }

        private uint Bits(int group, byte startBit, byte endBit)
        {
            return UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[group].Red, startBit, endBit);
        }
    }
}
