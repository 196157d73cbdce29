/*
 * Works out a receiver card's driver-chip timing limits from its settings and chip register
 * groups, and writes the results back into the card's capability parameters. UpdateCapability
 * drives the process. SetPreNumer first caches the field period, scan count, clock unit cycle and
 * blanking values in fields. Each Get method then derives one figure, and several of them leave
 * results in fields that later steps read. The order matters: _R must be set before the GCLK
 * counts, the per-scan GCLK unit count before the refresh count, and the refresh count before the
 * total GCLK units, brightness efficiency and gray depth.
 */
using System;
using System.Linq;
using Nova.DMLayer.Object.ScanBoard;
using Common.Log;
using Nova.PDLayer.Plugins.ChipCommon;
using ChipCommon.Interfaces;
using Common.Params;
using ChipCommon.Helper;

namespace Chip_FM6565E_ND_Pro.SupportFrequency2_1
{
    /// <summary>
    /// Fields carry results from one call to the next. What a Get method returns therefore depends
    /// on which methods already ran on the same instance.
    /// </summary>
    class Chip_FM6565E_ND_Caculator : IUpdateCapability, ICommonCaculator
    {
        #region IUpdateCapability 成员

        /// <summary>
        /// Set by SetPreNumer and UpdateCapability. GetT1 dereferences it to read
        /// TotalGclkUintCountPerScan, so one of those must run first.
        /// </summary>
        private ReceiverCard _receiverCard;

        private byte _dclkUnitCycle = 0;
        private int _scanCount = 0;
        private float _fieldPeriod = 0;
        private int _refNumPerVs = 0;
        private int _shiftNumPerSubField = 0;
        private int _blackingTime = 0;
        private int _lineOpUnitNumPerScan = 0;
        /// <summary>
        /// Fixed divisor used by GetTotalUnitNumPerSubfield.
        /// </summary>
        private int _channel = 16;// 通道数
        private float _fieldWaitTime;
        /// <summary>
        /// PMN ratio, assigned from GetPMN inside UpdateCapability. The ICN2053 branches divide by
        /// it, so it stays 0 until UpdateCapability reaches that step.
        /// </summary>
        private float _R;
        protected int _gclkNumPerRef = 0;//每400行显示周期内的GCLK个数 
        protected int _maxUnitNumPerScan; // 每行扫描周期内的最大计数单元个数
        protected int _totalUnitNumPerSubField = 0; // 每行消影周期内的计数单元个数
        protected int _gclkUnitNumPerScan = 0; // 每行扫描内的GCLK单元个数
        /// <summary>
        /// Always one less than _refNumPerVs when GetRefNumPerVs completes. GetGrayDepth adds the 1
        /// back.
        /// </summary>
        private int _littleRefNumPerVs;//5557提出需求来的 由原来8增加1变为 7.52σ调试时需要     
        public int LittleRefNumPerVs
        {
            get { return _littleRefNumPerVs; }
        }
        protected float _gclkNumPerScan = 0;  //每行扫描的GCLK个数
        protected float _blankOptPreSet = 0;
        public void SetPreNumer(Nova.DMLayer.Object.ScanBoard.ReceiverCard scanBdProperty, float vsFreq)
        {
            // On a missing card or an empty module list this returns without changes, so every
            // cached field keeps its previous value.
            if (scanBdProperty == null
                || scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos == null
                || scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos.Length == 0)
            {
                return;
            }
            _receiverCard = scanBdProperty;
            _fieldWaitTime = 0.1f;
            _shiftNumPerSubField = (int)scanBdProperty.ConstData.CapabilityParam.ShiftUnitCount;//156437 解决移位空行问题
            // The refresh rate becomes a period of 1000 / rate; for example, 60 gives 16.67.
            _fieldPeriod = 1000 / vsFreq;
            _scanCount = (int)scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            _dclkUnitCycle = (byte)scanBdProperty.ConstData.CapabilityParam.DclkUnitCycle;
            _refNumPerVs = (int)scanBdProperty.ConstData.CapabilityParam.RefNumPerVs;
            // Blank time is expressed in whole clock units, rounded up. For example, BlankTime 100
            // with cycle 8 gives ceil(12.5) = 13.
            _blackingTime = (int)Math.Ceiling((double)scanBdProperty.ConstData.DecodeParamCBB.BlankTime
                / (double)_dclkUnitCycle); //暗场周期包含的dclk个数,1911/2522可能导致非显示区域
            // Scaled by 1/1000 before GetRefNumPerVs and GetTotalGclkUnitNumPerScan subtract it
            // from _fieldPeriod.
            _blankOptPreSet = (float)scanBdProperty.ConstData.CapabilityParam.BlankOptPreSet / 1000;
            // This already calls GetPMN, which decodes the chip registers of the card.
            _lineOpUnitNumPerScan = GetLineOpUnitNumPerScan(_receiverCard);
        }

        /// <summary>
        /// 获取画面提升亮度
        /// </summary>
        /// <returns></returns>
        public float GetBrightEfficiency()
        {
            // Multiplies GCLKs per scan by scans, refreshes per field, 8 and the clock unit cycle,
            // then divides by the field period times 10^6. It reads _gclkNumPerScan and
            // _refNumPerVs, so it must run after both are computed.
            return (float)(_gclkNumPerScan * _scanCount * _refNumPerVs * 8 * _dclkUnitCycle / (_fieldPeriod * Math.Pow(10, 6)));
        }
        public float GetGclkNumPerScanfloat(ReceiverCard receiverCard)
        {
            float gclkNumPerScan = 0;
            // Driver types other than the three listed fall through and return 0.
            switch ((ModuleDriverType)receiverCard.ConstData.CabinetConstructionInfo.ModuleDriverTypePro)
            {
                case ModuleDriverType.ICN2053:
                    // Bits 7..0 of register group 5 (red) times 4, divided by _R. For example,
                    // register 100 with _R = 2 gives 200. _R must be set before this runs.
                    gclkNumPerScan = (float)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0) * 4) / _R;
                    break;
                case ModuleDriverType.ICND2055F23:
                case ModuleDriverType.ICND2055F5:
                    gclkNumPerScan = (float)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0) * 2);
                    break;
            }
            return gclkNumPerScan;
        }
        public int GetGclkUnitNumPerScan(ReceiverCard receiverCard)
        {
            int T2RisingRedEdge = 0;
            int rising2_hOpRisingRedEdge = 0;
            int DataEndToHRisingEdges_RisingRedEdge = 0;
            int T2FallingRedEdge = 0;
            int T2RisingGreenEdge = 0;
            int rising2_hOpRisingGreenEdge = 0;
            int DataEndToHRisingEdges_RisingGreenEdge = 0;
            int T2FallingGreenEdge = 0;
            int T2RisingBlueEdge = 0;
            int rising2_hOpRisingBlueEdge = 0;
            int DataEndToHRisingEdges_RisingBlueEdge = 0;
            int T2FallingBlueEdge = 0;
            int gclkNumPerScanRed = 0;
            int gclkNumPerScanGreen = 0;
            int gclkNumPerScanBlue = 0;
            // For any other driver type the field is left alone, and the value from an earlier
            // call is returned.
            switch ((ModuleDriverType)receiverCard.ConstData.CabinetConstructionInfo.ModuleDriverTypePro)
            {
                case ModuleDriverType.ICND2055F5:
                case ModuleDriverType.ICND2055F23:
                    T2RisingRedEdge = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[8].Red, 3, 0);
                    rising2_hOpRisingRedEdge = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0);
                    DataEndToHRisingEdges_RisingRedEdge = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[9].Red, 3, 0);
                    T2FallingRedEdge = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[7].Red, 3, 0);

                    T2RisingGreenEdge = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[8].Green, 3, 0);
                    rising2_hOpRisingGreenEdge = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Green, 7, 0);
                    DataEndToHRisingEdges_RisingGreenEdge = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[9].Green, 3, 0);
                    T2FallingGreenEdge = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[7].Green, 3, 0);

                    T2RisingBlueEdge = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[8].Blue, 3, 0);
                    rising2_hOpRisingBlueEdge = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Blue, 7, 0);
                    DataEndToHRisingEdges_RisingBlueEdge = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[9].Blue, 3, 0);
                    T2FallingBlueEdge = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[7].Blue, 3, 0);

                    // Each channel sums its four fields, with the middle field doubled, plus 5.
                    // For example, 2 + 10*2 + 3 + 1 + 5 = 31.
                    gclkNumPerScanRed = (int)Math.Ceiling((double)(T2RisingRedEdge + rising2_hOpRisingRedEdge * 2 + DataEndToHRisingEdges_RisingRedEdge + T2FallingRedEdge + 5f));
                    gclkNumPerScanGreen = (int)Math.Ceiling((double)(T2RisingGreenEdge + rising2_hOpRisingGreenEdge * 2 + DataEndToHRisingEdges_RisingGreenEdge + T2FallingGreenEdge + 5f));
                    gclkNumPerScanBlue = (int)Math.Ceiling((double)(T2RisingBlueEdge + rising2_hOpRisingBlueEdge * 2 + DataEndToHRisingEdges_RisingBlueEdge + T2FallingBlueEdge + 5f));
                    // The largest of the three colour channels is taken, so the count covers every
                    // channel.
                    _gclkUnitNumPerScan = Math.Max(Math.Max(gclkNumPerScanRed, gclkNumPerScanGreen), gclkNumPerScanBlue);
                    break;
                case ModuleDriverType.ICN2053:
                    // ICN2053 reads 5-bit fields (bits 4..0) for the rise and fall values, where
                    // the ICND2055 branch reads 4-bit fields.
                    int hOp_RisingRed = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[8].Red, 4, 0);
                    int rising2_hOpRisingRed = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0);
                    int DataEnd_HRisingRed = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[9].Red, 3, 0);
                    int falling2_hOpRisingRed = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[7].Red, 4, 0);

                    int hOp_RisingGreen = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[8].Green, 4, 0);
                    int rising2_hOpRisingGreen = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Green, 7, 0);
                    int DataEnd_HRisingGreen = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[9].Green, 3, 0);
                    int falling2_hOpRisingGreen = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[7].Green, 4, 0);

                    int hOp_RisingBlue = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[8].Blue, 4, 0);
                    int rising2_hOpRisingBlue = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Blue, 7, 0);
                    int DataEnd_HRisingBlue = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[9].Blue, 3, 0);
                    int falling2_hOpRisingBlue = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[7].Blue, 4, 0);
                    // For example, values 2, 10, 3, 1 give 4 + 4 + 40 + 6 + 2 = 56 GCLKs.
                    float gclkNumRed = 4 + hOp_RisingRed * 2 + rising2_hOpRisingRed * 4 + DataEnd_HRisingRed * 2 + falling2_hOpRisingRed * 2;
                    float gclkNumGreen = 4 + hOp_RisingGreen * 2 + rising2_hOpRisingGreen * 4 + DataEnd_HRisingGreen * 2 + falling2_hOpRisingGreen * 2;
                    float gclkNumBlue = 4 + hOp_RisingBlue * 2 + rising2_hOpRisingBlue * 4 + DataEnd_HRisingBlue * 2 + falling2_hOpRisingBlue * 2;
                    // The GCLK count is divided by _R and 4 units are added, rounded up. For
                    // example, 56 / 1 + 4 = 60, and 56 / 2 + 4 = 32.
                    int gclkUnitNumPerScanRed = (int)Math.Ceiling((double)(gclkNumRed / _R + 1 + 3));
                    int gclkUnitNumPerScanGreen = (int)Math.Ceiling((double)(gclkNumGreen / _R + 1 + 3));
                    int gclkUnitNumPerScanBlue = (int)Math.Ceiling((double)(gclkNumBlue / _R + 1 + 3));
                    _gclkUnitNumPerScan = Math.Max(Math.Max(gclkUnitNumPerScanRed, gclkUnitNumPerScanGreen), gclkUnitNumPerScanBlue);
                    break;
            }

            return _gclkUnitNumPerScan;
        }

        public byte GetGrayDepth(ReceiverCard receiverCard)
        {
            // (refresh count) × (register group 5 bits 7..0 × 4) − 1. For example,
            // _littleRefNumPerVs 7 and register 100 give 8 × 400 − 1 = 3199.
            int tempValue = (_littleRefNumPerVs + 1) * ((int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0) * 4) - 1; //给工具显示用，原为(1 << 14) - 1 


            // Capped at 65535, so the result always fits the 16-bit steps below.
            tempValue = tempValue > ushort.MaxValue ? ushort.MaxValue : tempValue;

            int depth;
            // Picks the smallest bit width from 11 to 16 that holds tempValue. For example, 3199
            // is above 2047 and at most 4095, so the depth is 12.
            if (tempValue <= ((1 << 11) - 1))
            {
                depth = 11;
            }
            else if (tempValue <= ((1 << 12) - 1))
            {
                depth = 12;
            }
            else if (tempValue <= ((1 << 13) - 1))
            {
                depth = 13;
            }
            else if (tempValue <= ((1 << 14) - 1))
            {
                depth = 14;
            }
            else if (tempValue <= ((1 << 15) - 1))
            {
                depth = 15;
            }
            else if (tempValue <= ((1 << 16) - 1))
            {
                depth = 16;
            }
            else
            {
                depth = 16;
            }



            // Side effect: the computed maximum, not the depth, is stored as MaxGamma on the card.
            receiverCard.ConstData.CapabilityParam.MaxGamma = (uint)tempValue;


            return (byte)depth;
        }

        public int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            try
            {
                // The usable field time is the period minus the preset blank and the 0.1 wait,
                // scaled by 125 × 1000 into clock terms.
                float _tempValue1 = 125 * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000;
                float _tempValue2 = ((19) * _dclkUnitCycle + 2 * _dclkUnitCycle);//25新增4个Reset高电平+1裕量 = 20
                float _tempValue3 = (_gclkUnitNumPerScan + _lineOpUnitNumPerScan) * _dclkUnitCycle;
                float _tempValue4 = 2 * _dclkUnitCycle;

                //    当前帧 = MIN((125*(刷新率-0.1)*1000*1000 - 21*手动配置的2-1-21 的功能码GCLK单元格资源数 - 2-1)/（扫描个数* （OP起始位置+功能码GCLK单元格资源数+2）+2-1），128）
                //125 * 1000 * 刷新频率  - 暗场时间 -  0.1 * 1000 * 1000 - 21 * 时钟单元周期数- 2
                int _tempValue = (int)((_tempValue1 - _tempValue2) / (_tempValue3 * _scanCount + _tempValue4));

                // Capped at 128 with no lower bound. A period too short for even one refresh
                // leaves zero or a negative count here.
                _refNumPerVs = _tempValue > 128 ? 128 : _tempValue;
                //add by 2021.5.8 FM1841 需求
                _littleRefNumPerVs = _refNumPerVs - 1;//默认为减一；特殊处理如 G1H1将此值附值为负数
                return _refNumPerVs;

            }
            catch (DivideByZeroException ex)
            {
                // On failure this logs and returns 0, and _refNumPerVs keeps its earlier value.
                LogHelper.WriteLog(new Common.Log.MsgInfo { Caption = "FM6565E_ND芯片计算参数错误", Content = "Function = GetRefNumPerVs, Exception=" + ex.StackTrace, ErrLevel = ErrLevel.Low });
                return 0;
            }
        }

        public int GetTotalGclkUnitNumPerScan()
        {
            try
            {
                float _tempValue1 = 125 * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000;
                float _tempValue2 = (21) * _dclkUnitCycle;
                float _tempValue3 = 2 * _dclkUnitCycle;

                // Divides the usable time by _refNumPerVs, then per scan and per clock unit, and
                // subtracts the per-line op units. It must follow GetRefNumPerVs.
                return (int)(((((_tempValue1 - _tempValue2) / _refNumPerVs) - _tempValue3) / _scanCount / _dclkUnitCycle) - _lineOpUnitNumPerScan);

            }
            catch (DivideByZeroException ex)
            {
                LogHelper.WriteLog(new Common.Log.MsgInfo { Caption = "FM6565E_ND芯片计算参数错误", Content = "Function = GetTotalGclkUnitNumPerScan, Exception=" + ex.StackTrace, ErrLevel = ErrLevel.Low });
                return 0;
            }
        }

        public int GetTotalUnitNumPerSubfield()
        {
            try
            {
                float _tempValue1 = 125 * (_fieldPeriod - _fieldWaitTime) * 1000;//暗场时间 体现计算不完全
                // Each shift unit adds 5 clock cycles to a fixed 51-cycle overhead.
                float _tempValue2 = (51 + _shiftNumPerSubField * 5) * _dclkUnitCycle; // 150601修改 移位单元格的数量改为3，消影从216改为191，且每次复位数据需要增加10倍dclk周期
                float _tempValue3 = 2 * _dclkUnitCycle;

                // Remaining time is split per scan, then divided across the 16 channels. The
                // result is also kept in _totalUnitNumPerSubField for UpdateCapability.
                _totalUnitNumPerSubField = (int)(((_tempValue1 - _tempValue2) / _scanCount - _tempValue3) / (_channel * _dclkUnitCycle));

                return _totalUnitNumPerSubField;

            }
            catch (DivideByZeroException ex)
            {
                LogHelper.WriteLog(new Common.Log.MsgInfo { Caption = "FM6565E_ND芯片计算参数错误", Content = "Function = GetTotalUnitNumPerSubField, Exception=" + ex.StackTrace, ErrLevel = ErrLevel.Low });
                return 0;
            }

        }

        public float GetPMN(ReceiverCard receiverCard)
        {
            //受到扫描点数，校正链扫描点数和扫描个数影响
            int ScanPoint = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[3].Red, 4, 0);
            int ChaincontainPoint = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 4, 0);
            // A 2-bit field, so values run 0 to 3. The code value 3 is mapped to 4.
            int ScanCount = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 1, 0);
            ScanCount = ScanCount == 3 ? 4 : ScanCount;

            //除数
            float denominator = 1;
            switch ((ModuleDriverType)receiverCard.ConstData.CabinetConstructionInfo.ModuleDriverTypePro)
            {
                case ModuleDriverType.ICN2053:
                    // For example, ScanPoint 16, ChaincontainPoint 8 and ScanCount 2 give 16 / 16
                    // = 1.
                    denominator = (float)ScanPoint / (float)(ChaincontainPoint * ScanCount);
                    break;
                case ModuleDriverType.ICND2055F23:
                case ModuleDriverType.ICND2055F5:
                    denominator = 2;
                    break;
            }
            // Driver types not listed keep the default ratio of 1.
            return denominator;
        }

        public string GetGclkFreq(ReceiverCard receiverCard, float dclkFreq)
        {
            // For example, 25 × 2 gives "50.00MHz". The decimal separator follows the current
            // culture.
            return (dclkFreq * this.GetPMN(receiverCard)).ToString("f2") + "MHz";//152261 显示保留两位小数
        }

        /// <summary>
        /// 取GCLK最大频率用于比较，与工具显示的分开
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <param name="dclkFreq"></param>
        /// <returns></returns>
        public float GetGclkFreqNum(ReceiverCard receiverCard, float dclkFreq)
        {
            //此处改为数字，因为字符没法当数字比较
            float gclkFre = dclkFreq * this.GetPMN(receiverCard);
            // Same value as GetGclkFreq, but as a number so callers can compare it.
            return gclkFre;
        }

        /// <summary>
        /// 获取点亮的帧频输出最小像素时钟频率
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <param name="filedRate"></param>
        /// <returns></returns>
        public double GetDclkFreMin(ReceiverCard receiverCard, float filedRate)
        {
            //151163qq 如果输入帧率为空或者0，默认最小频率的计算按60帧算
            if (filedRate <= 0)
            {
                // A missing or non-positive rate falls back to 60 for the minimum-frequency
                // calculation.
                filedRate = 60;
            }

            uint _blankTime = receiverCard.ConstData.CapabilityParam.BlankOptPreSet * 1000;
            int _clkPerYclk = 8; //8个时钟周期内采样数据
            double _result1 = ((Math.Pow(10, 9) / filedRate) - (_blankTime)) / ((49) + (5 * _shiftNumPerSubField)
                                                                                   + (16 * _scanCount * _shiftNumPerSubField) + (_scanCount * 2) + 2) / (_clkPerYclk);
            // Inverts the per-sample period and rounds to two decimals.
            return Math.Round(1 / (_result1 * 8) * 1000, 2);  /*(单位皆为MHz)*/
        }

        public ushort GetOeScanExternTime(float vsFreq)
        {
            float T1 = GetT1(vsFreq);
            int _integer = (int)Math.Floor(T1);
            // Whole part of T1 in clock units. For example, T1 3.6 with cycle 8 gives 24; the cast
            // to ushort truncates larger values.
            return (ushort)(_integer * _dclkUnitCycle);
        }

        public ushort GetOeRefExternTime(float vsFreq)
        {
            float T1 = GetT1(vsFreq);
            int _integer = (int)Math.Floor(T1);
            float _extern = T1 - _integer;
            float cov = _extern * _scanCount;
            // The fractional part of T1 is spread over the scans. For example, 0.6 × 16 = 9.6
            // floors to 9, and × 8 gives 72.
            int _integer2 = (int)Math.Floor(cov);
            return (ushort)(_integer2 * _dclkUnitCycle);
        }

        public float GetT1(float vsFreq)
        {
            // T1对于9线没有造成影响哦
            float _tempValue1 = 125 * (vsFreq - _fieldWaitTime) * 1000;
            float _tempValue2 = (21) * _dclkUnitCycle;
            // Reads the TotalGclkUintCountPerScan that UpdateCapability writes to the card just
            // before calling this.
            float _tempValue3 = ((long)_blackingTime + (long)_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan) * _dclkUnitCycle;
            float _tempValue4 = 2 * _dclkUnitCycle;

            try
            {
                // Time left after the overhead and all refresh cycles, divided per scan, per
                // refresh and per clock unit.
                float _result = ((_tempValue1 - _tempValue2 - (_tempValue3 * _scanCount + _tempValue4) * _refNumPerVs)
                   / (_scanCount * _refNumPerVs * _dclkUnitCycle));
                return _result;
            }
            catch (Exception ex)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo() { Caption = "FM6565E_ND 公式计算异常", Content = "Function = GetT1, ex = $" + ex.StackTrace, ErrLevel = ErrLevel.Low });
                return 0;
            }
        }

        public int GetLineOpUnitNumPerScan(ReceiverCard receiverCard)
        {
            try
            {
                int blankingTimeToDclkUnitCount = (int)Math.Ceiling((double)receiverCard.ConstData.DecodeParamCBB.BlankTime / receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
                // Blank time in clock units minus 3 and floor(4 / PMN). For example, 13 − (3 + 2)
                // = 8 when PMN is 2.
                int lineOpUnitNumPerScan = (int)(blankingTimeToDclkUnitCount - (3 + Math.Floor(4f / this.GetPMN(receiverCard))));
                // The result never drops below 2 units.
                lineOpUnitNumPerScan = lineOpUnitNumPerScan >= 2 ? lineOpUnitNumPerScan : 2;
                return lineOpUnitNumPerScan;
            }
            catch (Exception ex)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo() { Caption = "公式计算异常", Content = "Function = GetLineOpUnitNumPerScan, ex = $" + ex.StackTrace, ErrLevel = ErrLevel.Low });
                return 0;
            }
        }

        /// <summary>
        /// 计算参数
        /// </summary>
        /// <param name="param">参数所列表[参数1: ReceiverCard scanBdProperty,][参数2: vsFreq 刷新频率]</param>
        /// <returns>是否计算成功</returns>
        public object UpdateCapability<T>(params object[] param)
        {
            // Returns null on bad input and boxed true on success; it never returns false.
            if (param == null || param.Length < 2)
            {
                LogHelper.WriteLog(new Common.Log.MsgInfo { Caption = "FM6565E_ND传参错误", Content = "Function = UpdateCapability", ErrLevel = ErrLevel.Low });
                return null;
            }
            ReceiverCard card = (ReceiverCard)param[0];
            if (card == null
                || card.ConstData.CabinetConstructionInfo.ModuleInfos == null
                || card.ConstData.CabinetConstructionInfo.ModuleInfos.Length == 0)
            {
                LogHelper.WriteLog(new Common.Log.MsgInfo { Caption = "FM6565E_ND传参错误", Content = "Function = UpdateCapability", ErrLevel = ErrLevel.Low });
                return null;
            }
            _receiverCard = card;
            // param[1] must be a boxed float, because unboxing any other numeric type throws.
            float vsFreq = (float)param[1];
            this.SetPreNumer(_receiverCard, vsFreq);

            // Replaces the shift count SetPreNumer read, and writes it back so the card and
            // GetTotalUnitNumPerSubfield agree.
            _shiftNumPerSubField = ChipCaculatorHelper.GetShiftUnitCount(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint)_shiftNumPerSubField;
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)this.GetTotalUnitNumPerSubfield();                                //2012-09-20 每行消影周期内的计数单元个数数量偏少
            // Three units fewer than the per-subfield total.
            _maxUnitNumPerScan = _totalUnitNumPerSubField - 3;//根据v0.11.2570在这里要减3给功能码留的

            // Must come before the next two lines, since the ICN2053 branches divide by _R.
            _R = GetPMN(_receiverCard);//R为调整前所乘的倍数4倍基础上又有调整
            _gclkNumPerScan = this.GetGclkNumPerScanfloat(_receiverCard);
            // This also fills _gclkUnitNumPerScan, which GetRefNumPerVs needs on the next line.
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)GetGclkUnitNumPerScan(_receiverCard);
            // Sets _refNumPerVs and _littleRefNumPerVs, which the following three lines depend on.
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)GetRefNumPerVs(_receiverCard); // 60672 加亮模式可编辑行数丢失
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (UInt16)this.GetTotalGclkUnitNumPerScan(); //给功能码用
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = this.GetBrightEfficiency();
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)this.GetGrayDepth(_receiverCard);
            // The GCLK unit cycle is copied straight from the DCLK unit cycle.
            _receiverCard.ConstData.CapabilityParam.GclkUnitCycle = _receiverCard.ConstData.CapabilityParam.DclkUnitCycle;

            //以下参数限制刷新率有效
            if (ConstFunctionList.Instance.IsSupportScanP615)
            {
                // Only computed when P615 scanning is enabled, and both values go through GetT1.
                _receiverCard.ConstData.CapabilityParam.OeScanExternTime = this.GetOeScanExternTime(_fieldPeriod);
                _receiverCard.ConstData.CapabilityParam.OeRefExternTime = this.GetOeRefExternTime(_fieldPeriod);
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

        int ICommonCaculator.GetGclkNumPerScan(ReceiverCard receiverCard)
        {
            // The float count is truncated toward zero.
            return (int)GetGclkNumPerScanfloat(receiverCard);
        }

        #endregion
    }
}
