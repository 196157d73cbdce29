/*
 * Derives scan-timing capability values for a receiver card driving C8485 chips and writes them
 * back into the card's CapabilityParam. UpdateCapability is the entry point: it caches the card
 * and field frequency through SetPreNumer, reads the K ratio from register group 4, then computes
 * GCLK per scan, refreshes per field, max gamma, gray depth, GCLK units per scan, units per
 * subfield and brightness efficiency. The methods share the private fields as state, so the call
 * order matters: K comes before any GCLK count, _gclkNumPerScan before GetRefNumPerVs, and the new
 * _refNumPerVs before the GCLK-unit and efficiency figures.
 */
using System;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.DMLayer.Object.ScanBoard;
using ChipCommon.Interfaces;
using Common.Log;
using ChipCommon.Helper;
using Nova.DMLayer.Common;
using System.Windows;


// 计算接收卡的某些参数
namespace Chip_C8485_Pro.SupportFrequency2_1
{
    class Chip_C8485_Caculator : IUpdateCapability,ICommonCaculator
    {
        ReceiverCard _receiverCard;

        byte _dclkUnitCycle = 0;  // 数据时钟单位周期 CLOCK_PERIOD

        int _scanCount = 0;  // 扫描

        /// <summary>
        /// Field period in milliseconds, 1000 / field frequency; at 60 Hz it is about 16.667.
        /// </summary>
        float _fieldPeriod = 0;  // 接收卡周期FieldPeriod

        /// <summary>
        /// Seeded from the card in SetPreNumer, then replaced by GetRefNumPerVs during
        /// UpdateCapability.
        /// </summary>
        int _refNumPerVs = 0;  // VS计数

        // 每扫描场的GCLK的数目
        protected int _gclkNumPerScan;

        // 每个子场移位单元的数目
        int _shiftNumPerSubField = 0;

        /// <summary>
        /// Blank time expressed in whole DCLK unit cycles, rounded up.
        /// </summary>
        int _blackingTime = 0;

        /// <summary>
        /// Fixed at 0.1 by SetPreNumer and used only by GetTotalUnitNumPerSubfield.
        /// </summary>
        float _fieldWaitTime;

        /// <summary>
        /// Ratio set by GetK; it is zero until GetK runs, so the GCLK and pulse-width formulas need
        /// GetK first.
        /// </summary>
        float K = 0;
        /// <summary>
        /// 设置预处理的数值
        /// </summary>
        public void SetPreNumer(ReceiverCard scanBdProperty,float vsFreq)
        {
            _receiverCard = scanBdProperty;

            _fieldWaitTime = 0.1f;

            // 每个子场移位单元数目
            _shiftNumPerSubField = 
                ChipCaculatorHelper.GetShiftUnitCount(_receiverCard);

            // 扫描场周期 = 1000 / 场频
            _fieldPeriod = 1000.0f / vsFreq;

            // 点数与扫描的关系需要真实来决定
            _scanCount = (int)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType; ;

            // 数据时钟单位周期 CLOCK_PERIOD
            _dclkUnitCycle = (byte)_receiverCard.ConstData.CapabilityParam.DclkUnitCycle;

            _refNumPerVs =(int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;

            // 消隐时间包含打拍需要的时间
            _blackingTime = (int)Math.Ceiling((double)_receiverCard.ConstData.DecodeParamCBB.BlankTime / _dclkUnitCycle);
        }
        public float GetBrightEfficiency()
        {
            return 0;
        }
        public float GetBrightEfficiencys(ReceiverCard receiverCard)
        {
            // Gray depth comes from bits 5..0 of the first register group's red channel, not from
            // CapabilityParam.GrayDepth.
            uint grayDepth = receiverCard.ConstData.ChipRegisterGroups[0].Red.GetBitsValue(5, 0);
            int singlePulseWidth;
            if (grayDepth > 3)
                singlePulseWidth = (int)Math.Ceiling((float)((grayDepth + 1) * 8) / K);
            else
                singlePulseWidth = (int)Math.Ceiling(40f / K);
            // Example with depth 7, K 1, scan 16, 769 refreshes, unit cycle 2 at 60 Hz:
            // 64*16*769*8*2 = 12,599,296 over 16,666,667 gives about 0.756.
            float tmp = (float)(singlePulseWidth * _scanCount*_refNumPerVs * 8 * _dclkUnitCycle / (_fieldPeriod * Math.Pow(10, 6)));//计算亮度效率
            return tmp;
        }

        public int GetGclkNumPerScan(ReceiverCard receiverCard)
        {
            uint grayDepth = receiverCard.ConstData.ChipRegisterGroups[0].Red.GetBitsValue(5, 0);
            if (grayDepth > 3)
                _gclkNumPerScan = (int)Math.Ceiling((float)((grayDepth + 1) * 8 + 10) / K);
            else
                _gclkNumPerScan = (int)Math.Ceiling(50f / K);
            return _gclkNumPerScan;
        }

        /// <summary>
        /// 获取GCLK的数目
        /// </summary>
        public int GetGclkUnitNumPerScan(ReceiverCard receiverCard)
        {
            return 0;
        }

        // 计算灰度
        public byte GetGrayDepth(ReceiverCard receiverCard)
        {
            byte grayDepth = 15;

            // 获取最大灰度
            uint mg = receiverCard.ConstData.CapabilityParam.MaxGamma;

            // Bands are checked from high to low; a MaxGamma above 16384 keeps the default of 15
            // bits.
            if (mg <= 16384 && mg > 8192)
            {
                grayDepth = 14;
            }
            else if (mg <= 8192 && mg > 4096)
            {
                grayDepth = 13;
            }
            else if (mg <= 4096 && mg > 2048)
            {
                grayDepth = 12;
            }
            else if (mg <= 2048)
            {
                grayDepth = 11;
            }

            // Overwrites MaxGamma with the full range of the chosen depth, e.g. 14 bits gives
            // 16383, replacing the value GetMaxGamma stored just before.
            receiverCard.ConstData.CapabilityParam.MaxGamma = (uint)(Math.Pow(2, grayDepth) - 1 > UInt16.MaxValue ? UInt16.MaxValue : Math.Pow(2, grayDepth) - 1);

            return grayDepth;
        }
        public int GetM1TranCntNum()
        {
            return 3;
        }
        public int GetM2TranCntNum()
        {
            return 3;
        }
        // 获取每个场的点数
        public int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            try
            {
                // 写定制计数时的有效总行期数
                float countBufferValidCount1 = 125 * (_fieldPeriod - _receiverCard.ConstData.CapabilityParam.BlankOptPreSet * 0.001f - 0.1f) * 1000;
                // Fixed overhead of 6 + ceil(44/K) + 2 unit cycles; with K 1 and unit cycle 2 this
                // is 104.
                float countBufferValidCount2 = (float)(6 * _dclkUnitCycle + (Math.Ceiling(44d / K) + 2) * _dclkUnitCycle);
                float countBufferValidCount3 = (_gclkNumPerScan + _blackingTime) * _dclkUnitCycle;
                float countBufferValidCount4 = 2 * _dclkUnitCycle;
                // Stored so later calls use the new value. Example: GCLK 74, blank 10, unit cycle
                // 2, scan 16 gives (2,070,833 - 104) / (168*16 + 4) = 769.
                _refNumPerVs = (int)((countBufferValidCount1 - countBufferValidCount2) / (countBufferValidCount3 * _scanCount + countBufferValidCount4));

                return (int)((countBufferValidCount1 - countBufferValidCount2) /
                    (countBufferValidCount3 * _scanCount + countBufferValidCount4));
            }
            catch (DivideByZeroException ex)
            {
                // On failure the logged result is 0, which UpdateCapability then writes into
                // RefNumPerVs.
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "C8485除零异常",
                    Content = string.Format("Function = GetRefNumPerVs，Exception = {0}", ex),
                    ErrLevel = ErrLevel.Normal
                });
                return 0;
            }
        }

        public int GetTotalGclkUnitNumPerScan()
        {
            try
            {
                float time1 = 125 * (_fieldPeriod - _receiverCard.ConstData.CapabilityParam.BlankOptPreSet * 0.001f - 0.1f) * 1000;
                float time2tmp = (float)(6 + Math.Ceiling(44d / K) + 2);
                float time2 = time2tmp * _dclkUnitCycle;
                float time3 = 2 * _dclkUnitCycle;

                // Inverse of GetRefNumPerVs: with 769 refreshes, ((2,070,729 / 769) - 4) / 16 / 2
                // - 10 is about 74.02, giving 74 GCLK units.
                return (int)(((time1 - time2) / _refNumPerVs - time3) / _scanCount / _dclkUnitCycle - _blackingTime);
            }
            catch (DivideByZeroException ex)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "C8485除零异常",
                    Content = string.Format("Function = GetTotalGclkUnitNumPerScan，Exception = {0}", ex),
                    ErrLevel = ErrLevel.Normal
                });
                return 0;
            }
        }

        // 计算子场单元的个数
        public int GetTotalUnitNumPerSubfield()
        {
            try
            {
                // 双级2
                int Driver_Sequential_Level = (_receiverCard.Scanboard02Info.DriverDclkMode == 3) ? 2 : 1; ;

                // 移位时间
                float shiftTime = (6 + 14 * Driver_Sequential_Level + 2 + _shiftNumPerSubField * 4) * _dclkUnitCycle;

                // Uses the fixed 0.1 wait instead of BlankOptPreSet, unlike the two timing methods
                // above.
                float time0 = 125 * (_fieldPeriod - _fieldWaitTime) * 1000;
                float time1 = 2 * _dclkUnitCycle;

                // Time left per scan is split into slots of 16 unit cycles each.
                return (int)(((time0 - shiftTime) / _scanCount - time1) / (16 * _dclkUnitCycle));
            }
            catch (DivideByZeroException ex)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "C8485除零异常",
                    Content = string.Format("Function = GetTotalUnitNumPerSubfield，Exception = {0}", ex),
                    ErrLevel = ErrLevel.Normal
                });
                return 0;
            }
        }

        /// <summary>
        /// 获取每个子场数据移位单元的数目
        /// </summary>
        /// <param name="scanBdProperty"></param>
        /// <returns></returns>
        public static int GetShiftUnitCount(ReceiverCard scanBdProperty)
        {
            // 获得逻辑驱动的最大个数
            int maxPoints = scanBdProperty.ConstData.CabinetConstructionInfo.GetMaxSumOfScanPointInGroup();

            // 普通, 每个子场的数据传输单元数必定是 MaxInLogicalGroup（网格定义表中最大）
            if (scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType == ModuleScreenDriverType.Common)
            {
                // 扫描点数个数不变，驱动芯片的个数发生变化
                return scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0].TotalPointInTable;
            }
            else
            {
                // 逻辑驱动的最大个数
                return maxPoints;
            }
        }

        #region 计算相关
        private static uint GetMaxGamma(ReceiverCard scanBdProperty)
        {
            uint grayDepth = scanBdProperty.ConstData.ChipRegisterGroups[0].Red.GetBitsValue(5, 0);

            int oneGclkNum;
            if (grayDepth > 3)
                oneGclkNum = (int)((grayDepth + 1) * 8);
            else
                oneGclkNum = 40;
            // An int times the uint RefNumPerVs is computed as long; e.g. depth 7 with 769
            // refreshes gives 64*769 - 1 = 49215.
            long temp = oneGclkNum * scanBdProperty.ConstData.CapabilityParam.RefNumPerVs - 1;

            // Clamped to 65535 so it fits the 16-bit range.
            return (uint)(temp > UInt16.MaxValue ? UInt16.MaxValue : temp);
        }
        //计算亮度效率系数的K值
        public void GetK(ReceiverCard scanBdProperty)
        {
            // Numerator is bits 3..0 of register group 4 plus one (1 to 16) and the denominator
            // bits 7..6 plus one (1 to 4); e.g. 3 and 1 give K = 4/2 = 2.
            uint num = scanBdProperty.ConstData.ChipRegisterGroups[4].Red.GetBitsValue(3, 0) + 1;
            uint den = scanBdProperty.ConstData.ChipRegisterGroups[4].Red.GetBitsValue(7, 6) + 1;
            K = (float)num * 1/(float)den;
        }
        #endregion

        public object UpdateCapability<T>(params object[] param)
        {
            _receiverCard = (ReceiverCard)param[0];
            // The second argument must be a boxed float; a boxed double would make this unboxing
            // throw InvalidCastException.
            float vsFreq = (float)param[1];

            SetPreNumer(_receiverCard, vsFreq);

            GetK(_receiverCard);
            // 常用计算
            _shiftNumPerSubField = ChipCaculatorHelper.GetShiftUnitCount(_receiverCard);
            // Shift unit count is stored before any timing figure that depends on it.
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint)_shiftNumPerSubField;

            //GCLK数目
            _gclkNumPerScan = GetGclkNumPerScan(_receiverCard);
            // Calls the method again; it recomputes the same value from the same register and K.
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan =(uint)GetGclkNumPerScan(_receiverCard);
            //RefNumPerVS
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs =(uint)GetRefNumPerVs(_receiverCard);
            //最大灰度
            _receiverCard.ConstData.CapabilityParam.MaxGamma = GetMaxGamma(_receiverCard);
            //灰度位数
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)GetGrayDepth(_receiverCard);
            //每扫场的GCLK单元数
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)GetTotalGclkUnitNumPerScan();
            // Uses the shift unit count and field wait time set earlier in this method.
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)GetTotalUnitNumPerSubfield();
            // Must run after GetRefNumPerVs, since it reads the updated _refNumPerVs.
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency =GetBrightEfficiencys(_receiverCard);
            return true;
        }
    }
}
