/*
 * Derives a receiver card's chip capability values from its constant data and a field frequency,
 * and writes them back into the card's CapabilityParam. UpdateCapability drives everything. It
 * first calls SetPreNumer to cache timing inputs in fields, then fills the capability values one
 * after another. The order matters: GetMaxGamma uses _gclkNumPerScan set just before it,
 * GetGrayDepth reads the MaxGamma just written, and GetTotalUnitNumPerSubfield uses the recomputed
 * shift count rather than the cached one.
 */
using System;
using ChipCommon.Interfaces;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;

namespace Chip_ICND3150S_Pro.SupportFrequency2_1 {
    class Chip_ICND3150S_Caculator : IUpdateCapability, ICommonCaculator {
        private ReceiverCard _receiverCard;
        protected int _gclkNumPerScan;
        private float _fieldWaitTime;
        private int _gclkUnitCycle;
        /// <summary>
        /// Field period is in milliseconds, e.g. 60 Hz gives about 16.67. Blank time is turned into
        /// dclk units rounded up, e.g. BlankTime 100 with DclkUnitCycle 8 gives 13.
        /// </summary>
        public void SetPreNumer(ReceiverCard scanBdProperty, float vsFreq) {
            _receiverCard = scanBdProperty;
            _fieldWaitTime = 0.1f;
            _shiftNumPerSubField = (int) _receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            _fieldPeriod = 1000 / vsFreq;
            _scanCount = (int) _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            _dclkUnitCycle = (byte) _receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            _refNumPerVs = (int) _receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            _blackingTime = (int) Math.Ceiling((double) _receiverCard.ConstData.DecodeParamCBB.BlankTime/_dclkUnitCycle);
            _gclkUnitCycle = (int) _receiverCard.ConstData.CapabilityParam.GclkUnitCycle;
        }

        public float GetBrightEfficiency() {
            // Multiplies gclks per scan, scan count, refreshes per field, 8 and the gclk unit
            // cycle, then divides by the field period times one million.
            return (float) (_gclkNumPerScan*_scanCount*_refNumPerVs*8*_gclkUnitCycle/(_fieldPeriod*Math.Pow(10, 6)));
        }

        public int GetGclkNumPerScan(ReceiverCard receiverCard) {
            // 1024 split across the subfields and truncated, e.g. 4 subfields give 256 gclks per
            // scan.
            return (int) (1024/receiverCard.ConstData.CapabilityParam.SubFields);
        }

        public int GetGclkUnitNumPerScan(ReceiverCard receiverCard) {
            // Same split as GetGclkNumPerScan plus 6, e.g. 4 subfields give 262.
            return 6 + (int) (1024/receiverCard.ConstData.CapabilityParam.SubFields);
        }

        public byte GetGrayDepth(ReceiverCard receiverCard) {
            uint maxGamma = receiverCard.ConstData.CapabilityParam.MaxGamma;
            // The cast floors log2, so 65535 yields 15 and needs the explicit override to 16
            // below.
            uint grayDepth = (uint) Math.Log(maxGamma, 2);
            if (maxGamma == 65535)
                grayDepth = 16;
            // When this register bit reads 1, one more bit of depth is added, capped at 16, e.g.
            // MaxGamma 4096 gives 12, then 13.
            if (UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Red, 3, 3) == 1 && grayDepth != 16) {
                grayDepth++;
            }
            return (byte) grayDepth;
        }

        public int GetM1TranCntNum() {
            return 3;
        }

        public int GetM2TranCntNum() {
            return 3;
        }

        public int GetRefNumPerVs(ReceiverCard receiverCard) {
            return (int) receiverCard.ConstData.CapabilityParam.RefNumPerVs;
        }

        public int GetTotalGclkUnitNumPerScan() {
            // Usable field time is the period minus the preset blank option and the 0.1 wait,
            // scaled by 125000. Then 66 dclk cycles are removed, the rest is split per refresh
            // less 16 and per scan in gclk units, and the blanking converted by integer division
            // is subtracted.
            float fieldTime = 125*(_fieldPeriod - _receiverCard.ConstData.CapabilityParam.BlankOptPreSet*0.001f - _fieldWaitTime)*1000;
            float fieldF = 66*_dclkUnitCycle;
            float fieldEnd = 16;
            return
                (int)
                    (((fieldTime - fieldF)/_refNumPerVs - fieldEnd)/_scanCount/_gclkUnitCycle -
                     _blackingTime*_dclkUnitCycle/_gclkUnitCycle);
        }

        public int GetTotalUnitNumPerSubfield() {
            // Fixed overhead is 82 plus 4 dclk cycles per shift unit. The remainder per scan, less
            // 2 dclk cycles, is counted in 16-dclk units.
            float fieldTime = 125*(_fieldPeriod - _fieldWaitTime)*1000;
            float fieldF = (82 + _shiftNumPerSubField*4)*_dclkUnitCycle;
            float fieldEnd = 2*_dclkUnitCycle;
            return (int) (((fieldTime - fieldF)/_scanCount - fieldEnd)/(16*_dclkUnitCycle));
        }

        /// <summary>
        /// HUB modules use the first module's TotalPointInTable; other types use the largest
        /// per-group scan point sum.
        /// </summary>
        public static int GetShiftUnitCount(ReceiverCard scanBdProperty) {
            int sum = scanBdProperty.ConstData.CabinetConstructionInfo.GetMaxSumOfScanPointInGroup();
            if (scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType ==
                ModuleScreenDriverType.HUB) {
                return scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0].TotalPointInTable;
            }
            return sum;
        }

        private uint GetMaxGamma(ReceiverCard scanBdProperty) {
            // Clamped to 65535, e.g. 256 gclks times 300 refreshes gives 76800, which becomes
            // 65535.
            long maxGamma = _gclkNumPerScan*scanBdProperty.ConstData.CapabilityParam.RefNumPerVs;
            return (uint) (maxGamma > 65535 ? 65535 : maxGamma);
        }
        private byte _dclkUnitCycle = 0;
        private int _scanCount = 0;
        private float _fieldPeriod = 0.0f;
        private int _refNumPerVs = 0;
        private int _shiftNumPerSubField = 0;
        private int _blackingTime = 0; 
        public object UpdateCapability<T>(params object[] param) {
            // param[0] must be a ReceiverCard and param[1] a boxed float, since unboxing any other
            // numeric type throws.
            _receiverCard = (ReceiverCard)param[0];
            var receiverCard = (ReceiverCard) param[0];
            var fieldFreq = (float) param[1];
            SetPreNumer(_receiverCard, fieldFreq);
            ReceiverCard scanBdProperty = receiverCard;
            // Replaces the ShiftUnitCount cached by SetPreNumer, and the new value is stored back
            // on the card.
            _shiftNumPerSubField = GetShiftUnitCount(scanBdProperty);
            scanBdProperty.ConstData.CapabilityParam.ShiftUnitCount = (uint) _shiftNumPerSubField;
            ReceiverCard receiverCard2 = receiverCard;
            int gclkNumPerScan = GetGclkNumPerScan(receiverCard2);
            _gclkNumPerScan = gclkNumPerScan;
            receiverCard2.ConstData.CapabilityParam.RefNumPerVs = (uint) GetRefNumPerVs(receiverCard);
            receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint) GetGclkUnitNumPerScan(receiverCard);
            receiverCard.ConstData.CapabilityParam.MaxGamma = GetMaxGamma(receiverCard);
            receiverCard.ConstData.CapabilityParam.GrayDepth = GetGrayDepth(receiverCard);
            receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan =
                (ushort) GetTotalGclkUnitNumPerScan();
            receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint) GetTotalUnitNumPerSubfield();
            receiverCard.ConstData.CapabilityParam.BrightEfficiency = GetBrightEfficiency();
            // Returns true once all values are written; exceptions from the casts or calculations
            // propagate.
            return true;
        }
    }
}
