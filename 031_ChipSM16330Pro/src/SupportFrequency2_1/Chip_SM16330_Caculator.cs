/*
 * Derives timing and brightness capabilities for an SM16330 chip on a receiver card from the
 * card's chip register bytes and a field frequency, and writes them back into the card's
 * CapabilityParam. UpdateCapability drives everything. SetPreNumer first caches card constants and
 * the field period in instance fields. Each Get method then combines register bit fields with
 * those cached values. The call order is fixed because later results read fields set by earlier
 * ones: GCLK units per scan feeds the reference count per field, which feeds the total GCLK units
 * per scan. The arithmetic methods log a DivideByZeroException as serious and return 0.
 */
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using System;
using Common.Log;

namespace Chip_SM16330_Pro.SupportFrequency2_1
{
    class Chip_SM16330_Caculator : IUpdateCapability, ICommonCaculator
    {
        /// <summary>
        /// 每行刷新时钟单位数
        /// </summary>
        private byte _dclkUnitCycle = 0;

        /// <summary>
        /// 扫描数/场
        /// </summary>
        private int _scanCount = 0;

        /// <summary>
        /// 场周期，根据收发卡控制的场频计算得到
        /// </summary>
        private float _fieldPeriod = 0f;

        /// <summary>
        /// 场周期，GCLK个数
        /// </summary>
        private int _refNumPerVs = 0;

        /// <summary>
        /// 移位时钟个数/扫描
        /// </summary>
        private int _shiftNumPerSubField = 0;

        /// <summary>
        /// 消隐时间。
        /// </summary>
        private int _blackingTime = 0;

        /// <summary>
        /// 每场的扫描行数
        /// </summary>
        private int _gclkUnitNumPerScan = 0;

        /// <summary>
        /// 接收卡对象
        /// </summary>
        private ReceiverCard _receiverCard;

        /// <summary>
        /// 行数
        /// </summary>
        protected int _gclkNumPerScan;

        /// <summary>
        /// 场前等待，会有些写寄存器操作导致延时，暂时按照经验，每场设100us延时
        /// </summary>
        private float _fieldWaitTime;

        /// <summary>
        /// 更新卡属性
        /// </summary>
        /// <param name="scanBdProperty">接收卡对象</param>
        /// <param name="vsFreq">控制的场频，根据算算法计算</param>
        public void SetPreNumer(ReceiverCard scanBdProperty, float vsFreq)
        {
            // Every later calculation reads _receiverCard and the fields set here, so this must
            // run before any Get method; UpdateCapability calls it first.
            _receiverCard = scanBdProperty;
            // Kept in milliseconds like _fieldPeriod, so the two can be subtracted directly in the
            // period formulas.
            _fieldWaitTime = 0.1f;
            _shiftNumPerSubField = (int)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            // Milliseconds per field: at 60 Hz this is 1000 / 60 ≈ 16.667. Because this is float
            // division, a vsFreq of 0 yields infinity rather than an exception.
            _fieldPeriod = 1000f / vsFreq;
            // Only the first module's scan type is read, so ModuleInfos needs at least one entry;
            // its numeric value is used as the scan count.
            _scanCount = (int) _receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            _dclkUnitCycle = (byte)_receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            // Seeds _refNumPerVs with the value already on the card; GetRefNumPerVs later
            // overwrites it with a recomputed count.
            _refNumPerVs = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            // Blanking time converted to DCLK units and rounded up: a BlankTime of 10 with a unit
            // cycle of 4 gives ceil(2.5) = 3.
            _blackingTime = (int)Math.Ceiling((double)_receiverCard.ConstData.DecodeParamCBB.BlankTime / _dclkUnitCycle);
        }

        /// <summary>
        /// 计算亮度效率
        /// 经算法讨论，有变化的为：礼让比(GclkCpsPulse)和亮度补偿(GclkCpsPeriod)
        /// </summary>
        /// <returns>亮度效率</returns>
        public float GetBrightEfficiency()
        {
            float brightEfficiency;
            try
            {   
                // iGclkCpsPeriod + 1;
                var gclkCpsPeriodVal =
                    (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[7].Red, 7, 5) + 1;
                // The pulse is the whole byte of register group 9 times four, so 10 gives 40. The
                // period above is bits 7..5 of group 7 plus one, so it lies in 1..8.
                int gclkCpsPulseVal =
                    (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[9].Red, 7, 0) * 4;
                // Reads RefNumPerVs from the card, not the _refNumPerVs field. UpdateCapability
                // stores the recomputed count there before calling this, so in that path the two
                // match.
                int gclkNumPerVs = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;

                // gclkCpsPulseVal / gclkCpsPeriodVal keeps the fractional part,
                // for example 40 / 3 = 13.33. The time terms over _fieldPeriod * 10^6 then scale the
                // result down.
                brightEfficiency = (float)((double)gclkCpsPulseVal / gclkCpsPeriodVal * _scanCount * gclkNumPerVs * 8 * _dclkUnitCycle / (_fieldPeriod * Math.Pow(10, 6)));
            }
            catch (DivideByZeroException divArgExc)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "SM16330除零异常",
                    Content = string.Format("Function = {0}，Exception = {1}", "GetBrightEfficiency", divArgExc),
                    ErrLevel = ErrLevel.Serious
                });
                return 0;
            }

            return brightEfficiency;
        }

        /// <summary>
        /// 获取（重新计算）扫描行数
        /// </summary>
        /// <param name="receiverCard">接收卡对象</param>
        /// <returns>行数</returns>
        public int GetGclkNumPerScan(ReceiverCard receiverCard)
        {
            // Ignores its receiverCard argument and reads the card stored by SetPreNumer. The
            // pulse byte times four is also what GetMaxGamma uses as its pulse term.
            int gclkCpsPulseVal = (int) UIntOperation.GetBitsValue(
                                    _receiverCard.ConstData.ChipRegisterGroups[9].Red, 7, 0)*4;
            _gclkNumPerScan = gclkCpsPulseVal;

            return _gclkNumPerScan;
        }

        /// <summary>
        /// 获取（重新计算）每场扫描行数
        /// </summary>
        /// <param name="receiverCard">接收卡对象</param>
        /// <returns>行数</returns>
        public int GetGclkUnitNumPerScan(ReceiverCard receiverCard)
        {
            float t1H1LVal;
            float gclkCpsPulseVal;
            try
            {
                //  iGclkCpsPeriod + 1
                float gclkCpsPeriodVal = UIntOperation.GetBitsValue(
                                    _receiverCard.ConstData.ChipRegisterGroups[7].Red, 7, 5) + 1U;
                //  ((GCLK_DUR<<1) + GCLK_WID) * 2
                t1H1LVal =
                    ((UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[8].Red, 7,
                                                 4) + 1U)*2U +
                     (UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[8].Red, 3,
                                                 0) + 1U)*2U) / gclkCpsPeriodVal;
                //  iGclkCpsPulse * 4
                gclkCpsPulseVal = UIntOperation.GetBitsValue(
                                    _receiverCard.ConstData.ChipRegisterGroups[9].Red, 7, 0)*4U / gclkCpsPeriodVal;

                // Each part is rounded up separately before adding. Example: bits 7..4 of group 8
                // = 1, bits 3..0 = 2, period 2 gives t1H1L = (2*2 + 3*2) / 2 = 5. A pulse byte of
                // 10 gives 40 / 2 = 20, so the total is 25. The sums are built in uint before the
                // float division.
                _gclkUnitNumPerScan = (int)Math.Ceiling(t1H1LVal) + (int)Math.Ceiling(gclkCpsPulseVal);
            }
            catch (DivideByZeroException divArgExc)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "SM16330除零异常",
                    Content = string.Format("Function = {0}，Exception = {1}", "GetGclkUnitNumPerScan", divArgExc),
                    ErrLevel = ErrLevel.Serious
                });
                return 0;
            }

            // The returned value is the same as the field set above. With t1H1L 2.5 and pulse
            // 3.5, the field becomes 3 + 4 = 7, and this returns 7.
            return _gclkUnitNumPerScan;
        }

        /// <summary>
        /// 根据芯片规格表（Grayscale 15bit/16bit）， 获取对应的HT_DECODE中的灰度深度参数值
        /// </summary>
        /// <param name="receiverCard">接收卡对象</param>
        /// <returns>灰度值</returns>
        public byte GetGrayDepth(ReceiverCard receiverCard)
        {
            //  根据芯片规格表确定的默认值
            byte ret = 15;
            // Reads MaxGamma from the passed card, so GetMaxGamma's result must be stored there
            // first, as UpdateCapability does.
            uint gammaValue = receiverCard.ConstData.CapabilityParam.MaxGamma;
            // Picks the band holding the gamma, so 1279 gives 12 and 5000 gives 13; a value above
            // 65536 matches no band and keeps the default 15.
            if (gammaValue <= (Math.Pow(2, 12) - 1))
            {
                // gamma <= 2^12 - 1
                ret = 12;
            }
            else if ((gammaValue >= Math.Pow(2, 12)) && (gammaValue <= (Math.Pow(2, 13) - 1)))
            {
                // 2^12 <= gamma <= 2^13 - 1
                ret = 13;
            }
            else if ((gammaValue >= (Math.Pow(2, 13))) && (gammaValue <= (Math.Pow(2, 14) - 1)))
            {
                // 2^13 <= gamma <= 2^14 - 1
                ret = 14;
            }
            else if ((gammaValue >= Math.Pow(2, 14)) && (gammaValue <= (Math.Pow(2, 15) - 1)))
            {
                // 2^14 <= gamma <= 2^15 - 1
                ret = 15;
            }
            else if ((gammaValue >= Math.Pow(2, 15)) && (gammaValue <= (Math.Pow(2, 16))))
            {
                // 2^15 <= gamma <= 2^16
                ret = 16;
            }
            return ret;
        }


        /// <summary>
        /// 获取M2.1参数mTranCntNum
        /// </summary>
        /// <returns></returns>
        public int GetM1TranCntNum()
        {
            // Constant; no card or register state is read.
            return 3;
        }

        /// <summary>
        /// 获取M3参数mTranCntNum
        /// </summary>
        /// <returns></returns>
        public int GetM2TranCntNum()
        {
           return 3;
        }

        /// <summary>
        /// 获取每个场周期参考时钟数（Gclk个数）
        /// 经算法讨论，每次设置GclkCpsDiv，相应地修改REF_NUM_PER_VS的值
        /// </summary>
        /// <param name="receiverCard">接收卡对象</param>
        /// <returns>GCLK个数</returns>
        public int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            // If bit 5 of register group 19 is 0, the count is taken directly from bits 7..6 of
            // group 32. Otherwise it is derived from the field time left after the blanking preset
            // and the field wait.
            try
            {
                //  判断是否有超频引起的消隐加长,iClkRefInternal == 0说明没有超频
                if (UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[19].Red, 5, 5) == 0)
                {
                    int retVal;
                    switch (UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[32].Red, 7, 6))
                    {
                        // Mapping is 0 to 64, 2 to 32, and both 1 and 3 to 128; GetMaxGamma uses
                        // the same mapping for its gamma size.
                        case 0:
                            retVal = 64;
                            break;
                        case 2:
                            retVal = 32;
                            break;
                        default:
                            retVal = 128;
                            break;
                    }
                    // Stored as well as returned because GetTotalGclkUnitNumPerScan divides by
                    // _refNumPerVs.
                    _refNumPerVs = retVal;
                    return retVal;
                }

                //  125 * (1000/fieldFreq - blankingTime-fieldWaitTime)*1000
                float fieldPeriodVal = 125 * (_fieldPeriod - _receiverCard.ConstData.CapabilityParam.BlankOptPreSet*0.001f - _fieldWaitTime) * 1000f;
                //  40 * uiDclkUnitCycle;
                float dclkTime1 = 40 * _dclkUnitCycle;
                // （(GCLK_NUM+N) * Scanning +2） * uiDclkUnitCycle，N为消隐加长的行数
                float dclkTime2 = ((_gclkUnitNumPerScan + _blackingTime) * _scanCount * _dclkUnitCycle + 2 * _dclkUnitCycle);

                // Needs _gclkUnitNumPerScan and _blackingTime already set. Example: 60 Hz,
                // BlankOptPreSet 0, DCLK unit 4, 25 GCLK units, blanking 2, 16 scans gives
                // (2,070,833 - 160) / (27 * 16 * 4 + 8) = 2,070,673 / 1,736 ≈ 1192.8, truncated to
                // 1192.
                _refNumPerVs = (int)((fieldPeriodVal - dclkTime1) / dclkTime2);

                return _refNumPerVs;
            }
            catch (DivideByZeroException divArgExc)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "SM16330除零异常",
                    Content = string.Format("Function = {0}，Exception = {1}", "GetRefNumPerVs", divArgExc),
                    ErrLevel = ErrLevel.Serious
                });
                return 0;
            }
        }

        /// <summary>
        /// 每场扫描数内gclk单位场的实际个数，即：TotalGclkUintCountPerScan
        /// </summary>
        /// <returns>gclk单位场的实际个数</returns>
        public int GetTotalGclkUnitNumPerScan()
        {
            // Runs the GetRefNumPerVs formula backwards, so it must be called after that method.
            // With the same numbers and _refNumPerVs 1192: (2,070,673 / 1192 - 8) / 16 / 4 - 2 ≈
            // 25.02, which truncates to 25 and recovers the GCLK units per scan.
            try
            {
                //  125 * (1000/fieldFreq - blankingTime-fieldWaitTime)*1000
                float fieldPeriodVal = 125 * (_fieldPeriod - _receiverCard.ConstData.CapabilityParam.BlankOptPreSet * 0.001f - _fieldWaitTime) * 1000f;
                //  40 * uiDclkUnitCycle;
                float rcLkUnitPerScan = 40 * _dclkUnitCycle;
                //  2 * uiDclkUnitCycle
                float dclkTime = 2 * _dclkUnitCycle;
                // gclk个数 = ((fieldPeriodVal - rcLkUnitPerScan) / _refNumPerVs - dclkTime) / 扫描数 / DCLK - 消隐数
                return (int)(((fieldPeriodVal - rcLkUnitPerScan) / _refNumPerVs - dclkTime) / _scanCount / _dclkUnitCycle - _blackingTime);
            }
            catch (DivideByZeroException divArgExc)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "SM16330除零异常",
                    Content = string.Format("Function = {0}，Exception = {1}", "GetTotalGclkUnitNumPerScan", divArgExc),
                    ErrLevel = ErrLevel.Serious
                });
                return 0;
            }
        }

        /// <summary>
        /// 每场刷新期间，C3P2内部UNIT个数，TotalUnitCount
        /// 计算公式：((125 * (1000/fieldFreq - fieldWaitTime) * 1000 - (24 + ShiftUnitNum*6)*uiDclkUnitCycle)/扫描数 - 2*uiDclkUnitCycle)/(16*uiDclkUnitCycle)
        /// </summary>
        /// <returns>UNIT个数</returns>
        public int GetTotalUnitNumPerSubfield()
        {
            // Unlike the two methods above, no blanking preset is subtracted. A tail of 24 plus 6
            // per shift unit, in DCLK units, is taken once per field. Example: 60 Hz, 10 shift
            // units, DCLK 4 gives (2,070,833 - 336) / 16 - 8 ≈ 129,398.06, then / 64 ≈ 2021.8,
            // truncated to 2021.
            try
            {
                //  125 * (1000/fieldFreq - fieldWaitTime)*1000
                float fieldPeriod = 125 * (_fieldPeriod - _fieldWaitTime)*1000f;
                // _shiftNumPerSubField here is the count UpdateCapability got from
                // ChipCaculatorHelper, which replaces the one SetPreNumer read.
                float lastSubFieldPeroid = (24 + _shiftNumPerSubField*6)* _dclkUnitCycle;
                float dclkTime = 2 * _dclkUnitCycle;

                return (int)(((fieldPeriod - lastSubFieldPeroid) / _scanCount - dclkTime) / (16 * _dclkUnitCycle));
            }
            catch (DivideByZeroException divArgExc)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "SM16330除零异常",
                    Content = string.Format("Function = {0}，Exception = {1}", "GetTotalUnitNumPerSubfield", divArgExc),
                    ErrLevel = ErrLevel.Serious
                });
                return 0;
            }
        }

        /// <summary>
        /// 最大灰度级
        /// 最大灰度级Gamma = GammaSizeSel * (iGclkCpsPulse * 4) / iDecSyncDelay - 1，上限65535
        /// </summary>
        /// <param name="scanBdProperty">接收卡对象</param>
        /// <returns>返回灰度级度</returns>
        private static uint GetMaxGamma(ReceiverCard scanBdProperty)
        {
            try
            {
                int gammaSizeSel;
                switch (UIntOperation.GetBitsValue(scanBdProperty.ConstData.ChipRegisterGroups[32].Red, 7, 6))
                {
                    case 0:
                        gammaSizeSel = 64;
                        break;
                    case 2:
                        gammaSizeSel = 32;
                        break;
                    default:
                        gammaSizeSel = 128;
                        break;
                }
                //  iGclkCpsPulse * 4
                int iGclkCpsPeriod = (int)UIntOperation.GetBitsValue(scanBdProperty.ConstData.ChipRegisterGroups[9].Red, 7, 0) * 4;
                int iDecSyncDelay = (int)UIntOperation.GetBitsValue(scanBdProperty.ConstData.ChipRegisterGroups[34].Red, 2, 0);
                // Integer arithmetic, so a zero delay field (bits 2..0 of group 34) does throw
                // DivideByZeroException, and the catch returns 0. Example: size 64, pulse byte 10
                // (40), delay 2 gives 64 * 40 / 2 - 1 = 1279; the division truncates.
                int converterdGamma = gammaSizeSel * iGclkCpsPeriod / iDecSyncDelay - 1;
                // Capped at 65535, the top of the range GetGrayDepth maps to 16 bits.
                return (uint)(converterdGamma > 65535 ? 65535 : converterdGamma);
            }
            catch (DivideByZeroException divArgExc)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "SM16330除零异常",
                    Content = string.Format("Function = {0}，Exception = {1}", "GetMaxGamma", divArgExc),
                    ErrLevel = ErrLevel.Serious
                });
                return 0;
            }
        }

        /// <summary>
        /// 更新参数到芯片对应模块
        /// </summary>
        /// <typeparam name="T">更新类型</typeparam>
        /// <param name="param">参数</param>
        /// <returns>更新成功返回True，否则返回False。</returns>
        public object UpdateCapability<T>(params object[] param)
        {
            float iVsFreq;

            // param[0] must be the ReceiverCard and param[1] a boxed float; unboxing a boxed
            // double or int here throws InvalidCastException.
            _receiverCard = (ReceiverCard) param[0];
            iVsFreq = (float) param[1];

            SetPreNumer(_receiverCard, iVsFreq);

            // Overrides the shift count SetPreNumer read and writes it back, so the card and
            // GetTotalUnitNumPerSubfield use the same value.
            _shiftNumPerSubField = ChipCaculatorHelper.GetShiftUnitCount(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint) _shiftNumPerSubField;

            _gclkNumPerScan = GetGclkNumPerScan(_receiverCard);
            // The steps from here must stay in this order. The units per scan feed GetRefNumPerVs,
            // whose stored _refNumPerVs feeds GetTotalGclkUnitNumPerScan, and MaxGamma must be on
            // the card before GetGrayDepth reads it.
            _gclkUnitNumPerScan = GetGclkUnitNumPerScan(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)_gclkUnitNumPerScan;
            // Written to the card before GetBrightEfficiency, which reads RefNumPerVs from there.
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)GetRefNumPerVs(_receiverCard); 

            _receiverCard.ConstData.CapabilityParam.MaxGamma = GetMaxGamma(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint) GetGrayDepth(_receiverCard);

            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort) GetTotalGclkUnitNumPerScan();
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint) GetTotalUnitNumPerSubfield();
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = GetBrightEfficiency();
            // Returns true whatever the calculations produced, including the 0 a method returns
            // after logging a division error.
            return true;
        }
    }
}
