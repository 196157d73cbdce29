/*
 * Computes the capability parameters of an SM16380SH_ND driver chip and writes them back into the
 * receiver card's CapabilityParam. It works from the card's chip register groups, its cabinet
 * module info and the image field rate. UpdateCapability drives the flow: SetPreNumer caches the
 * field period, scan count, DCLK cycle and blank time in fields, and each getter then reads
 * registers plus those fields. Later steps depend on fields set by earlier ones: GCLK units per
 * scan feed the refresh count, which feeds the total GCLK budget per scan. Several getters catch
 * DivideByZeroException, log a warning and return 0.
 */
using ChipCommon;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Common.Log;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using System;

namespace Chip_SM16380SH_ND_Pro.SupportFrequency2_1
{
    ///<summary>
    /// SM16380SH_ND 公式计算
    ///</summary>
    class Chip_SM16380SH_ND_Caculator : IUpdateCapability, ICommonCaculator
    {
        //接收卡属性
        private ReceiverCard _receiverCard;
        ///<summary>
        /// 每个SCAN时间(单位:GCLK内部时钟)
        ///</summary>
        protected int _gclkNumPerScan;

        //场消隐时间(单元T)
        private const byte FieldBlankingCycle = 40;
        //DCLK单元周期
        private byte _dclkUnitCycle = 0;
        //屏的扫描数
        private int _scanCount = 0;
        //场周期
        private float _fieldPeriod = 0f;
        //每场数据周期数
        private int _refNumPerVs = 0;
        //每个SCAN数据解码时间
        private int _shiftNumPerSubField = 0;
        //消隐时间
        private int _blackingTime = 0;
        //单场数据刷新的内部周期数
        private int _gclkUnitNumPerScan = 0;
        //场等待时间
        private float _fieldWaitTime;

        /// <summary>
        ///设置并获取前次数计算所需要的参数
        /// </summary>
        /// <param name="scanBdProperty">接收卡属性</param>
        /// <param name="vsFreq">图像场频</param>
        public void SetPreNumer(ReceiverCard scanBdProperty, float vsFreq)
        {
            _receiverCard = scanBdProperty;
            _fieldWaitTime = 0.1f;
            // This is the count already stored on the card; UpdateCapability overwrites this field
            // right after with a recomputed value.
            _shiftNumPerSubField = (int)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            // The field period is in milliseconds, so 60 Hz gives 1000 / 60 ≈ 16.667.
            _fieldPeriod = 1000f / vsFreq;
            // The scan count is taken from the first module only, so every module is treated as
            // having the same scan type.
            _scanCount = (int)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            _dclkUnitCycle = (byte)_receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            _refNumPerVs = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            // Converts the blank time into DCLK units, rounding up; for example, BlankTime 38 with
            // a DCLK cycle of 4 gives ceil(9.5) = 10.
            _blackingTime = (int)Math.Ceiling((double)_receiverCard.ConstData.DecodeParamCBB.BlankTime / _dclkUnitCycle);
        }

        /// <summary>
        /// 获取芯片亮度效率
        /// </summary>
        public float GetBrightEfficiency() 
        {
            float bright;

            try
            {
                // Bits 7..5 of register group 5 plus one give a data group line of at least 1, so
                // the integer division below never divides by zero.
                int data_group_line = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 5) + 1;

                int fclk_per_scan = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[28].Red, 7, 0) * 4;

                //单场数据刷新次数
                int refnum_per_field = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;

                //带宽 = Fclk_per_scan / Data_group_line * scancount * refnum_per_field * 8 * DCLK_dly_cycle

                bright = (float)((fclk_per_scan / data_group_line * _scanCount * refnum_per_field * 8 * _dclkUnitCycle) / (_fieldPeriod * Math.Pow(10, 6)));
            }
            catch (DivideByZeroException me)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "SM16380SH_ND除零异常", Content = string.Format("Function = GetBrightEfficiency，Exception = {0}", me), ErrLevel = ErrLevel.Warning });
                return 0;
            }

            return bright;
        }

        /// <summary>
        /// 每个SCAN时间(单位:GCLK内部时钟)
        /// </summary>
        public int GetGclkNumPerScan(ReceiverCard receiverCard)
        {
            //GCLK_NUM_PER_SCAN=FCLK_NUM_PER_SCAN*4
            int gclk_per_scan = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[28].Red, 7, 0) * 4;

            // Reads the card cached by SetPreNumer rather than the argument, so SetPreNumer or
            // UpdateCapability must run first.
            _gclkNumPerScan = gclk_per_scan;

            return _gclkNumPerScan;
        }

        /// <summary>
        /// 获取每次刷新(包括每个SCAN的数据刷新和解码时间及SCAN刷新之间消隐时间)的时钟周期数
        /// </summary>
        public int GetGclkUnitNumPerScan(ReceiverCard receiverCard)
        {
            float temp;
            float temp2;

            try
            {
                float data_group_line = (int)(UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 5) + 1);

                temp = (int)(Math.Ceiling((23f * data_group_line / (2 - UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].Red, 2, 2)) + 6 + UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[5].Red, 1, 0)) / data_group_line) - UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[27].Red, 3, 0));//消隐时间(单位:GCLK内部时钟)

                // With a low byte of 100 in group 28, 400 / 4 = 100, so the per-scan sum becomes
                // 12 + 100 = 112.
                temp2 = (float)(UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[28].Red, 7, 0) * 4) / data_group_line;//数据发送时间(单位:GCLK内部时钟)
                // The field and the return value both get the sum of both parts rounded up
                // separately.
                _gclkUnitNumPerScan = (int)Math.Ceiling(temp) + (int)Math.Ceiling(temp2);
            }
            catch (DivideByZeroException me)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "SM16380SH_ND除零异常", Content = string.Format("Function = GetGclkUnitNumPerScan，Exception = {0}", me), ErrLevel = ErrLevel.Warning });
                return 0;
            }

            return _gclkUnitNumPerScan;
        }

        /// <summary>
        /// 获取灰度级数
        /// </summary>
        public byte GetGrayDepth(ReceiverCard receiverCard)
        {
            uint maxSpeed = receiverCard.ConstData.CapabilityParam.MaxGamma;

            byte grayDepth = 15;

            // Maps MaxGamma to a bit depth, e.g. 10000 falls in 8192..16383 and yields 14; values
            // outside every range keep the default 15.
            if (maxSpeed <= 4095)
            {
                grayDepth = 12;
            }
            else if (maxSpeed >= 4096 && maxSpeed <= 8191)
            {
                grayDepth = 13;
            }
            else if (maxSpeed >= 8192 && maxSpeed <= 16383)
            {
                grayDepth = 14;
            }
            else if (maxSpeed >= 16384 && maxSpeed <= 32767)
            {
                grayDepth = 15;
            }
            else if (maxSpeed >= 32768 && maxSpeed <= 65536)
            {
                grayDepth = 16;
            }

            return grayDepth;
        }

        /// <summary>
        /// 消隐后前沿
        /// </summary>
        public int GetM1TranCntNum()
        {
            // Fixed transition count; GetM2TranCntNum returns the same value.
            return 3;
        }

        /// <summary>
        /// 消隐前沿
        /// </summary>
        public int GetM2TranCntNum()
        {
            return 3;
        }

        /// <summary>
        /// 获取每页数据的刷新次数
        /// </summary>
        public int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            // When bit 4 of register group 17 is 0, the refresh count comes from a fixed table
            // instead of being derived from timing.
            bool IsDouDifLen = UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[17].Red, 4, 4) == 0;

            if (IsDouDifLen)
            {
                // com_mode is bits 7..6 of group 30: 0 gives 64, 2 gives 32, and 1 or 3 gives 128.
                int reg;
                //com_mode
                switch (UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[30].Red, 7, 6))
                {
                    case 0:
                        reg = 64;
                        break;
                    case 2:
                        reg = 32;
                        break;
                    default:
                        reg = 128;
                        break;
                }
                // Also stored in the field because GetTotalGclkUnitNumPerScan divides by it.
                _refNumPerVs = reg;
                return reg;
            }
            else
            {
                try
                {
                    // Usable field time in the same units as the DCLK products: 125 * (16.667 - 0
                    // - 0.1) * 1000 = 2,070,833 at 60 Hz. Subtracting the 40-cycle field blanking
                    // at DCLK 4 leaves 2,070,673.
                    float temp1 = 125 * (_fieldPeriod - _receiverCard.ConstData.CapabilityParam.BlankOptPreSet * 0.001f - _fieldWaitTime) * 1000 - FieldBlankingCycle * _dclkUnitCycle;

                    float temp2 = (_gclkUnitNumPerScan + _blackingTime) * _scanCount * _dclkUnitCycle;
                    float temp3 = 2 * _dclkUnitCycle;

                    // Each refresh costs (GCLK units + blank) * scans * DCLK plus a two-DCLK gap;
                    // (112 + 10) * 32 * 4 + 8 = 15,624, and 2,070,673 / 15,624 truncates to 132.
                    _refNumPerVs = (int)(temp1 / (temp2 + temp3));//刷新总次数n


                    return (int)(temp1 / (temp2 + temp3));//刷新总次数n
                }
                catch (DivideByZeroException me)
                {
                    LogHelper.WriteLog(new MsgInfo { Caption = "SM16380SH_ND除零异常", Content = string.Format("Function = GetRefNumPerVs，Exception = {0}", me), ErrLevel = ErrLevel.Warning });
                    return 0;
                }
            }
        }

        /// <summary>
        /// 获取Scan周期的内部单位数
        /// </summary>
        public int GetTotalGclkUnitNumPerScan()
        {
            try
            {
                // Inverts GetRefNumPerVs: it spreads the same usable field time over the stored
                // refresh count to get the GCLK budget of one scan, so _refNumPerVs must already
                // be set.
                float temp1 = 125 * (_fieldPeriod - _receiverCard.ConstData.CapabilityParam.BlankOptPreSet * 0.001f - _fieldWaitTime) * 1000;

                float temp3 = FieldBlankingCycle * _dclkUnitCycle;//场消隐时间
                float temp4 = 2 * _dclkUnitCycle;//数据包间隔两个DCLK时间


                // Continuing the example: 2,070,673 / 132 = 15,686.9, minus 8, / 32 scans, / 4,
                // minus blank 10 gives 112.49 and truncates to 112.
                return (int)((((temp1 - temp3) / _refNumPerVs - temp4) / _scanCount / _dclkUnitCycle) - _blackingTime);//每个SCAN总的刷新次数
            }
            catch (DivideByZeroException me)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "SM16380SH_ND除零异常", Content = string.Format("Function = GetTotalGclkUnitNumPerScan，Exception = {0}", me), ErrLevel = ErrLevel.Warning });
                return 0;
            }
        }

        /// <summary>
        /// 获取每场子场的总解码数据时间
        /// </summary>
        public int GetTotalUnitNumPerSubfield()
        {
            try
            {
                // Unlike the other timing methods, this one does not subtract BlankOptPreSet.
                float temp1 = 125 * (_fieldPeriod - _fieldWaitTime) * 1000; //整周期(单位:1/4PIXLCK)
                const int temp2 = 22; //场头(单位:DCLK/PCLK)
                float temp3 = (temp2 + _shiftNumPerSubField * 6) * _dclkUnitCycle; //场头(单位:1/4PIXLCK)
                float temp4 = 2 * _dclkUnitCycle; //两个周期间隔(单位:1/4PIXLCK)

                // Example at 60 Hz with 10 shift units and DCLK 4: (2,070,833 - 328) / 32 - 8 =
                // 64,695.3, and / 64 that truncates to 1010.
                return (int)(((temp1 - temp3) / _scanCount - temp4) / (16 * _dclkUnitCycle));//计算的结果单位是16个DCLK周期
            }
            catch (DivideByZeroException me)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "SM16380SH_ND除零异常", Content = string.Format("Function = GetTotalUnitNumPerSubfield，Exception = {0}", me), ErrLevel = ErrLevel.Warning });
                return 0;
            }
        }

        /// <summary>
        /// 获取灰度级数
        /// </summary>
        /// <returns>灰度级数</returns>
        private static uint GetMaxGamma(ReceiverCard scanBdProperty)
        {
            int maxGamma;

            try
            {
                int dataGroupLine;
                // Uses the same com_mode table as GetRefNumPerVs, here as the data group line for
                // the gamma range.
                switch (UIntOperation.GetBitsValue(scanBdProperty.ConstData.ChipRegisterGroups[30].Red, 7, 6))
                {
                    case 0:
                        dataGroupLine = 64;
                        break;
                    case 2:
                        dataGroupLine = 32;
                        break;
                    default:
                        dataGroupLine = 128;
                        break;
                }

                int fclkNumPerScan = (int)UIntOperation.GetBitsValue(scanBdProperty.ConstData.ChipRegisterGroups[28].Red, 7, 0) * 4;
                int cfgram_dw = (int)UIntOperation.GetBitsValue(scanBdProperty.ConstData.ChipRegisterGroups[31].Red, 2, 0);

                // Example: 64 * 400 / 5 - 1 = 5119. A cfgram_dw of 0 makes this integer division
                // throw, which returns 0 through the catch below.
                maxGamma = dataGroupLine * fclkNumPerScan / cfgram_dw - 1;
            }
            catch (DivideByZeroException me)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "SM16380SH_ND除零异常", Content = string.Format("Function = GetMaxGamma，Exception = {0}", me), ErrLevel = ErrLevel.Warning });
                return 0;
            }
            // Clamped so the result fits in 16 bits.
            return (maxGamma > 0xffff) ? 0xffff : (uint)maxGamma;
        }

        #region IUpdateCapability member

        public object UpdateCapability<T>(params object[] param)
        {
            // Expects the receiver card at index 0 and the field rate as a boxed float at index 1;
            // other types fail the casts.
            _receiverCard = (ReceiverCard)param[0];

            float vsFreq = (float)param[1];

            SetPreNumer(_receiverCard, vsFreq);
            // The shift count is recomputed after SetPreNumer and written to the card, so
            // GetTotalUnitNumPerSubfield uses the new value.
            _shiftNumPerSubField = ChipCaculatorHelper.GetShiftUnitCount(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint)_shiftNumPerSubField;
            _gclkNumPerScan = GetGclkNumPerScan(_receiverCard);
            // Must run before GetRefNumPerVs, whose timed branch reads _gclkUnitNumPerScan.
            _gclkUnitNumPerScan = GetGclkUnitNumPerScan(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)_gclkUnitNumPerScan;
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)GetRefNumPerVs(_receiverCard);
            // MaxGamma is written to the card before GetGrayDepth, which reads it back from
            // CapabilityParam.
            _receiverCard.ConstData.CapabilityParam.MaxGamma = GetMaxGamma(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)GetGrayDepth(_receiverCard);
            // Depends on the _refNumPerVs just set by GetRefNumPerVs; the result is narrowed to
            // ushort.
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)GetTotalGclkUnitNumPerScan();
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)GetTotalUnitNumPerSubfield();
            // Reads RefNumPerVs from the card, so it runs after the refresh count is stored.
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = GetBrightEfficiency();
            return true;
        }

        #endregion
    }
}
