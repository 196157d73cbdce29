using ChipCommon.Interfaces;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ArrayOfDPChipsSetting;
using Nova.DMLayer.Object.ScanBoard;
using System;

namespace Nova.PDLayer.Plugins.ChipCommon.Abstracts
{
    /// <summary>
    /// The timing of the DP driver chips (S-PWM: each scan line is lit RefNumPerVs times a frame).
    /// From the card: the scan count, the DCLK cycle (DclkUnitCycle, in 8 ns steps of the 125 MHz
    /// clock), the PLL that makes the GCLK from it (GCLK = DCLK * GclkFreqM / GclkFreqN), the
    /// line blanking (BlankTime, 8 ns steps) and the GCLKs a line is lit per refresh, the chip's
    /// max gray level: register 2 bits 6..0, register 18 bit 3 (128) and register 22 bits 7..5
    /// (256 each). A refresh of all lines takes scan * (lit GCLKs + blanking); as many refreshes
    /// as fit in the frame give RefNumPerVs, and the results go to the card's CapabilityParam.
    /// </summary>
    public abstract class Chip_DP_CaculatorBase : IUpdateCapability, ICommonCaculator
    {
        private const int MaxRefNumPerVs = 256;

        protected ReceiverCard _receiverCard;

        protected DPChipsSetting _chipSetting;

        protected int _scanCount;

        /// <summary>The frame period (ns).</summary>
        protected float _fieldPeriod;

        /// <summary>The DCLK and GCLK periods (ns).</summary>
        protected float _dclkPeriod;

        protected float _gclkPeriod;

        protected int _lineOpUnitNumPerScan;

        protected int _gclkNumPerScan;

        protected int _refNumPerVs;

        /// <summary>
        /// Computes the card's timing: param is the ReceiverCard, the frame rate (Hz), whether it
        /// runs in smart setting, and the DP chip settings (the shared ones when not given). False
        /// when the card has no modules or no DCLK cycle yet; the card is then left as it was.
        /// </summary>
        public virtual object UpdateCapability<T>(params object[] param)
        {
            var setting = param.Length > 3 ? param[3] as DPChipsSetting : null;
            return UpdateCapability((ReceiverCard)param[0], Convert.ToSingle(param[1]), param.Length > 2 && param[2] is true, setting);
        }

        public bool UpdateCapability(ReceiverCard receiverCard, float vsFreq, bool isSmartMode, DPChipsSetting chipSetting)
        {
            var capability = receiverCard.ConstData.CapabilityParam;
            if (receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos.Length == 0 || capability.DclkUnitCycle == 0 || vsFreq <= 0)
            {
                return false;
            }
            _receiverCard = receiverCard;
            _chipSetting = chipSetting ?? CommonConstValue.Instance.DPChipsSetting;
            _scanCount = Math.Max(1, (int)receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType);
            _fieldPeriod = 1e9f / vsFreq;
            UpdatePLL(receiverCard);
            _lineOpUnitNumPerScan = GetLineOpUnitNumPerScan(receiverCard);
            _gclkNumPerScan = GetGclkNumPerScan(receiverCard);
            capability.RefNumPerVs = (uint)GetRefNumPerVs(receiverCard);
            capability.TotalGclkUintCountPerScan = (ushort)GetTotalGclkUnitNumPerScan();
            capability.BrightEfficiency = GetBrightEfficiency();
            capability.MaxGamma = GetMaxGamma();
            capability.GrayDepth = GetGrayDepth(receiverCard);
            return true;
        }

        /// <summary>
        /// Puts the PLL's result on the card: the GCLK cycle (8 ns steps) that the DCLK cycle and
        /// the PLL ratio GclkFreqM / GclkFreqN (1 / 1 when not set) give.
        /// </summary>
        public void UpdatePLL(ReceiverCard receiverCard)
        {
            var capability = receiverCard.ConstData.CapabilityParam;
            int m = capability.GclkFreqM == 0 ? 1 : capability.GclkFreqM;
            int n = capability.GclkFreqN == 0 ? 1 : capability.GclkFreqN;
            _dclkPeriod = 8f * capability.DclkUnitCycle;
            _gclkPeriod = _dclkPeriod * n / m;
            capability.GclkUnitCycle = (uint)Math.Round(capability.DclkUnitCycle * (double)n / m);
        }

        /// <summary>
        /// The blanking between two lit lines, in whole DCLK cycles.
        /// </summary>
        public int GetLineOpUnitNumPerScan(ReceiverCard receiverCard)
        {
            return (int)(receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
        }

        /// <summary>
        /// The GCLKs a line is lit per refresh: the chip's max gray level.
        /// </summary>
        public virtual int GetGclkNumPerScan(ReceiverCard receiverCard)
        {
            var groups = receiverCard.ConstData.ChipRegisterGroups;
            if (groups.Length <= 22)
            {
                return 0;
            }
            return (int)(UIntOperation.GetBitsValue(groups[2].Red, 6, 0)
                + UIntOperation.GetBitsValue(groups[18].Red, 3, 3) * 128
                + UIntOperation.GetBitsValue(groups[22].Red, 7, 5) * 256);
        }

        public int GetGclkUnitNumPerScan(ReceiverCard receiverCard)
        {
            return GetGclkNumPerScan(receiverCard);
        }

        /// <summary>
        /// How many refreshes of all lines fit in the frame: 1 to 256, the most the chip's
        /// registers hold (the count less one in register 13 bit 7 and register 1 bits 6..0).
        /// </summary>
        public int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            float refresh = _scanCount * (_gclkNumPerScan * _gclkPeriod + _lineOpUnitNumPerScan * _dclkPeriod);
            _refNumPerVs = refresh <= 0 ? MaxRefNumPerVs : (int)Math.Max(1, Math.Min(MaxRefNumPerVs, _fieldPeriod / refresh));
            return _refNumPerVs;
        }

        /// <summary>
        /// The GCLKs a line's slot holds at the refresh count found (its share of the frame less
        /// the blanking): the most GCLKs a line can be lit.
        /// </summary>
        public int GetTotalGclkUnitNumPerScan()
        {
            float slot = _fieldPeriod / (_refNumPerVs * _scanCount) - _lineOpUnitNumPerScan * _dclkPeriod;
            return Math.Max(0, (int)(slot / _gclkPeriod));
        }

        /// <summary>
        /// The share of the frame in which lines are lit (0 to 1).
        /// </summary>
        public float GetBrightEfficiency()
        {
            return _refNumPerVs * _scanCount * _gclkNumPerScan * _gclkPeriod / _fieldPeriod;
        }

        /// <summary>
        /// The gray steps of a frame (lit GCLKs of all refreshes), at most 65535.
        /// </summary>
        public virtual uint GetMaxGamma()
        {
            return (uint)Math.Min(65535, _gclkNumPerScan * _refNumPerVs);
        }

        /// <summary>
        /// The bits the frame's gray steps need, at most 16.
        /// </summary>
        public byte GetGrayDepth(ReceiverCard receiverCard)
        {
            uint steps = GetMaxGamma();
            byte depth = 0;
            while (depth < 16 && (1u << depth) <= steps)
            {
                depth++;
            }
            return depth;
        }

        int ICommonCaculator.GetTotalUnitNumPerSubfield()
        {
            throw new NotSupportedException();
        }

        int ICommonCaculator.GetM1TranCntNum()
        {
            throw new NotSupportedException();
        }

        int ICommonCaculator.GetM2TranCntNum()
        {
            throw new NotSupportedException();
        }
    }
}
