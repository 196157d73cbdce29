/*
 * Derives CFD8385_ND timing capabilities from a receiver card and a field frequency and stores
 * them in the card's CapabilityParam. UpdateCapability drives the computation. SetPreNumer first
 * caches card values in fields. Then shift units, total units per subfield, GCLK counts per scan,
 * refreshes per field, the GCLK units that fit per scan, brightness efficiency and gray depth are
 * computed in turn, each reading fields written by earlier steps. The minimum DCLK, OE delay and
 * T1 helpers also read those cached fields, so their results depend on the last SetPreNumer or
 * UpdateCapability call.
 */
using ChipCommon.Interfaces;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using System;

namespace Chip_CFD8385_ND_Pro.SupportFrequency2_1
{
    internal class Chip_CFD8385_ND_Caculator : IUpdateCapability, ICommonCaculator
    {
        //稀疏化芯片计算相关 start
        #region 字段
        private byte _dclkUnitCycle = 0;
        private int _scanCount = 0;
        private float _fieldPeriod = 0;
        /// <summary>
        /// Starts as the card's stored RefNumPerVs in SetPreNumer and is then replaced by
        /// GetRefNumPerVs. The GCLK total, brightness, gray depth and T1 calculations use whichever
        /// value is current.
        /// </summary>
        private int _refNumPerVs = 0;
        private int _shiftNumPerSubField = 0;
        protected int _gclkNumPerRef = 0;
        private ReceiverCard _receiverCard;
        private int _blackingTime = 0;
        protected float _blankOptPreSet = 0;
        /// <summary>
        /// Fixed at 0.1 by SetPreNumer and subtracted from the period in the subfield, refresh and
        /// T1 time budgets.
        /// </summary>
        private float _fieldWaitTime;

        /// <summary>
        /// 总的帧时间数 需要 * DclkUnitCycle
        /// </summary>
        protected int _totalUnitNumPerSubField = 0;

        /// <summary>
        /// 单次扫描 内容时间数 需要 * DclkUnitCycle
        /// </summary>
        protected int _gclkUnitNumPerScan = 0;
       
        /// <summary>
        /// 采图点数
        /// </summary>
        protected float _gclkNumPerScan = 0;
        //高度减法计算变量
        protected int _m = 0;
        //宽度减法计算变量
        protected int _n = 0;

        /// <summary>
        /// Set from GetMN40 in UpdateCapability before GetRefNumPerVs uses it. It stays 0 until the
        /// first UpdateCapability, and both refresh formulas multiply it by _dclkUnitCycle.
        /// </summary>
        private float middleValue;
        #endregion

        #region IChipCaculator相关的属性和方法

        protected int _maxUnitNumPerScan = 0;

        public void SetPreNumer(ReceiverCard scanBdProperty, float vsFreq)
        {
            // With no first module the method returns before assigning anything, so every cached
            // field keeps its previous value.
            if (scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0] == null)
            {
                return;
            }
            _receiverCard = scanBdProperty;

            _fieldWaitTime = 0.1f;
            //移位时钟字节数目
            _shiftNumPerSubField = (int)scanBdProperty.ConstData.CapabilityParam.ShiftUnitCount;//
            _fieldPeriod = 1000 / vsFreq;
            //扫描比例
            _scanCount = (int)scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            //dclk num
            _dclkUnitCycle = (byte)scanBdProperty.ConstData.CapabilityParam.DclkUnitCycle;

            _refNumPerVs = (int)scanBdProperty.ConstData.CapabilityParam.RefNumPerVs;

            // Rounded up: a BlankTime of 30 with a DclkUnitCycle of 4 gives 7.5, stored as 8.
            _blackingTime = (int)Math.Ceiling((scanBdProperty.ConstData.DecodeParamCBB.BlankTime / (double)_dclkUnitCycle));

            // Scaled down by 1000, so a stored 500 becomes 0.5 before it is subtracted from
            // _fieldPeriod.
            _blankOptPreSet = scanBdProperty.ConstData.CapabilityParam.BlankOptPreSet / 1000f;

            // The +1 maps a field value of 0 to 1, so _m is at least 1 where it divides in the
            // GCLK count formulas.
            _m = (int)UIntOperation.GetBitsValue(scanBdProperty.ConstData.ChipRegisterGroups[4].Red, 3, 0) + 1;
            _n = (int)UIntOperation.GetBitsValue(scanBdProperty.ConstData.ChipRegisterGroups[4].Red, 7, 6) + 1;

            // For DriverTypePro 1, m comes from the wider GetBitsValue(…, 5, 0) field instead.
            if (scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverTypePro == 1)
            {
                _m = (int)UIntOperation.GetBitsValue(scanBdProperty.ConstData.ChipRegisterGroups[4].Red, 5, 0) + 1;
            }
        }
        /// <summary>
        /// 获取移位单元数量
        /// </summary>
        /// <param name="scanBdProperty"></param>
        /// <returns></returns>
        public static int GetShiftUnitCount(ReceiverCard scanBdProperty)
        {
            //同一接收卡驱动IC的数量 
            if (scanBdProperty == null)
            {
                return 0;
            }
            // Rounds down to a multiple of 16: 40 scan points give 40 / 16 = 2, times 16 = 32. A
            // color driver with SerialColorNum 3 then yields 96. A null card returns 0.
            int driverCount = 16;
            //一个驱动IC的移位寄存器个数
            int shiftRegisterCount = 16;

            //模组扫描行数
            int scanPointInGroup = scanBdProperty.ConstData.CabinetConstructionInfo.GetMaxSumOfScanPointInGroup();

            //模组驱动IC数量
            scanPointInGroup = (scanPointInGroup / driverCount) * shiftRegisterCount;
            if (scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScreenDriverType == Nova.DMLayer.Common.ModuleScreenDriverType.Color)
            {
                //串行彩屏 是那个份数 rgb==1 rgbw==4
                int serialColorNum = scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0].SerialColorNum;
                scanPointInGroup = serialColorNum * scanPointInGroup;
            }
            return scanPointInGroup;
        }
        /// <summary>
        /// 获取亮度系数
        /// </summary>
        /// <returns></returns>
        public float GetBrightEfficiency()
        {
            // Example: 256 GCLK per scan, 32 scans, 16 refreshes, DclkUnitCycle 4 and a 16.667
            // period give 4,194,304 / 16,667,000 ≈ 0.25.
            return (float)((_gclkNumPerScan * _scanCount * _refNumPerVs * 8.0f * _dclkUnitCycle) / (_fieldPeriod * Math.Pow(10, 6)));
        }

        public bool GetGclkNumPerScanfloat(ReceiverCard receiverCard, out float gclkNumPerScan, out int gclkUnitNumPerScan)
        {
            // colType is 2^(field+1). Values 2, 4 and 8 have their own base counts; any other
            // value uses 64/72. _n and _m come from SetPreNumer's fields, not from receiverCard.
            // Example: colType 4, n 2, m 3 gives ceil(170.67) = 171 GCLK and ceil(176) = 176
            // units.
            var colType = Math.Pow(2, UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 13, 12) + 1);
            switch (colType)
            {
                case 2:
                    {
                        gclkNumPerScan = (float)Math.Ceiling(_n * 1f / _m * 512);
                        gclkUnitNumPerScan = (int)Math.Ceiling(_n * 1f / _m * 520);
                    }
                    break;
                case 4:
                    {
                        gclkNumPerScan = (float)Math.Ceiling(_n * 1f / _m * 256);
                        gclkUnitNumPerScan = (int)Math.Ceiling(_n * 1f / _m * 264);
                    }
                    break;
                case 8:
                    {
                        gclkNumPerScan = (float)Math.Ceiling(_n * 1f / _m * 128);
                        gclkUnitNumPerScan = (int)Math.Ceiling(_n * 1f / _m * 136);
                    }
                    break;
                default:
                    {
                        gclkNumPerScan = (float)Math.Ceiling(_n * 1f / _m * 64);
                        gclkUnitNumPerScan = (int)Math.Ceiling(_n * 1f / _m * 72);
                    }
                    break;
            }
            return true;
        }

        public byte GetGrayDepth(ReceiverCard receiverCard)
        {
            int grayCount;
            // The gray count per refresh is multiplied by _refNumPerVs. Example: colType 4 with 16
            // refreshes gives 4096, which becomes 8191 when the (2, 2) field of group 5 is set and
            // 4095 otherwise.
            var colType = Math.Pow(2, UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[0].Red, 13, 12) + 1);
            switch (colType)
            {
                case 2:
                    grayCount = 512;
                    break;
                case 4:
                    grayCount = 256;
                    break;
                case 8:
                    grayCount = 128;
                    break;
                case 16:
                    grayCount = 64;
                    break;
                default:
                    grayCount = 128;
                    break;
            }
            int grayScale = _refNumPerVs * grayCount;
            if (UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 2, 2) == 1)
            {
                grayScale = grayScale * 2 - 1;
            }
            else
            {
                grayScale = grayScale - 1;
            }
            int grayDepth;
            // Picks the smallest bit count from 11 to 16 that holds grayScale, so 8191 gives 13
            // and 4095 gives 12. Anything above 65535 is clamped to 16.
            if (grayScale <= 2047)
            {
                grayDepth = 11;
            }
            else if (grayScale <= 4095)
            {
                grayDepth = 12;
            }
            else if (grayScale <= 8191)
            {
                grayDepth = 13;
            }
            else if (grayScale <= 16383)
            {
                grayDepth = 14;
            }
            else if (grayScale <= 32767)
            {
                grayDepth = 15;
            }
            else if (grayScale <= 65535)
            {
                grayDepth = 16;
            }
            else
            {
                grayDepth = 16;
            }
            // Besides returning the depth, the method writes MaxGamma to the card: depth 12 stores
            // 4095.
            receiverCard.ConstData.CapabilityParam.MaxGamma = (uint)(Math.Pow(2, grayDepth) - 1);
            return (byte)grayDepth;
        }
        /// <summary>
        /// 获取GraPerVs
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            try
            {
                //场周期 - 固定前后消影时间
                float dividentValue = 125 * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000;

                //CHIP3.0.1-300H新增IC,公式优化
                float dividedValue1 = (16 * _dclkUnitCycle) + (middleValue * _dclkUnitCycle);
                float dividedValue2 = 2 * _dclkUnitCycle;

                // Each refresh costs (GCLK units + blanking) × scans × cycle plus 2 cycles. With
                // 264 units, blanking 8, 32 scans, cycle 4 and MN40 of 40, this gives (2,008,333 −
                // 224) / 34,824 ≈ 57.7, truncated to 57.
                _refNumPerVs = (int)((dividentValue - dividedValue1) / ((_gclkUnitNumPerScan + _blackingTime) * _scanCount * _dclkUnitCycle + dividedValue2));

                return _refNumPerVs;
            }
            catch (DivideByZeroException ex)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo
                {
                    Caption = "CFD8385_ND芯片计算参数错误",
                    Content = "Function = GetRefNumPerVs, Exception=" + ex.StackTrace,
                    ErrLevel = Common.Log.ErrLevel.Log_Info,
                });
                return 0;
            }
        }
        /// <summary>
        /// 获取GclkUnitNumPerScan
        /// </summary>
        /// <returns></returns>
        public int GetTotalGclkUnitNumPerScan()
        {
            try
            {
                //场周期 - 固定前后消影时间 
                float dividentValue = 125 * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000;
                //CFD8385_ND芯片计算
                //shiftNumPerSubField等于channelCount

                //CHIP3.0.1-300H新增IC,公式优化
                float dividedValue1 = (16 * _dclkUnitCycle) + (middleValue * _dclkUnitCycle);
                float dividedValue2 = 2 * _dclkUnitCycle;

                // Inverse of GetRefNumPerVs: with the refresh count fixed, the same budget is
                // spread back over the scans, so truncation frees time. In the example, 57
                // refreshes give ≈ 267 units, more than the 264 requested.
                int gclkUnitNumPerScan = (int)((((dividentValue - dividedValue1) / _refNumPerVs) - dividedValue2) / _scanCount / _dclkUnitCycle - _blackingTime);
                return gclkUnitNumPerScan;

            }
            catch (DivideByZeroException ex)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo
                {
                    Caption = "CFD8385_ND芯片计算参数错误",
                    Content = "Function = GetTotalGclkUnitNumPerScan, Exception=" + ex.StackTrace,
                    ErrLevel = Common.Log.ErrLevel.Log_Info,
                });
                return 0;
            }
        }

        /// <summary>
        /// 获取_totalUnitNumPerSubField
        /// </summary>
        /// <returns></returns>
        public int GetTotalUnitNumPerSubfield()
        {
            try
            {
                // Uses the period minus wait time, without preset blanking: 16.667 − 0.1 gives
                // about 2,070,833.
                float dividentValue = 125 * (_fieldPeriod - _fieldWaitTime) * 1000;
                //CFD8385_ND芯片计算
                //shiftNumPerSubField等于channelCount
                float dividedValue1 = (47 + _shiftNumPerSubField + 2) * _dclkUnitCycle;
                float dividedValue2 = 2 * _dclkUnitCycle;

                // With 64 shift units, 32 scans and cycle 4: (2,070,833 − 452) / 32 − 8 ≈
                // 64,691.4. Divided by 64 this gives 1010 after truncation, which is also kept in
                // _totalUnitNumPerSubField.
                _totalUnitNumPerSubField = (int)((((dividentValue - dividedValue1) / _scanCount) - dividedValue2) / (16 * _dclkUnitCycle));
                return _totalUnitNumPerSubField;
            }
            catch (DivideByZeroException ex)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo
                {
                    Caption = "CFD8385_ND芯片计算参数错误",
                    Content = "Function = GetTotalUnitNumPerSubField, Exception=" + ex.StackTrace,
                    ErrLevel = Common.Log.ErrLevel.Log_Info,
                });
                return 0;
            }
        }
        /// <summary>
        /// 获取MN*40
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public float GetMN40(ReceiverCard receiverCard)
        {
            // Reads m and n from the card rather than the cached fields, with the same
            // DriverTypePro rule as SetPreNumer.
            int m = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 3, 0) + 1;
            int n = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 7, 6) + 1;

            if (receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverTypePro == 1)
            {
                m = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 5, 0) + 1;
            }

            // Rounded up: n 2 and m 3 give 26.67, returned as 27.
            return (float)Math.Ceiling(n * 1f / m * 40f);
        }
        /// <summary>
        /// 获取GCLK频率
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <param name="dclkFreq"></param>
        /// <returns></returns>
        public string GetGclkFreq(ReceiverCard receiverCard, float dclkFreq)
        {
            if (receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0] == null)
            {
                return "0.00Hz";
            }
            int m = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 3, 0) + 1;
            int n = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 7, 6) + 1;
            if (receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].DriverTypePro == 1)
            {
                m = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 5, 0) + 1;
            }
            // Scales the DCLK frequency by m / n with two decimals: 20 with m 3 and n 2 gives
            // "30.00MHz".
            return (dclkFreq * m / n).ToString("f2") + "MHz";
        }

        /// <summary>
        /// 按照设置的场频和HT属性计算DCLK最小值。MHz；频率的显示精度为两位小数，也就是保留两位小数，DCLK最小频率适当放大
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <param name="filedRate">输入的场频Hz</param>
        /// <returns></returns>
        public double GetDclkFreMin(ReceiverCard receiverCard, float filedRate)
        {
            if (filedRate <= 0)
            {
                filedRate = 60;
            }

            uint preSetTime = receiverCard.ConstData.CapabilityParam.BlankOptPreSet * 1000;
            double dclkFreMin;

            // Uses the cached shift and scan counts. With 16 shift units and 32 scans the divisor
            // is 47 + 16 + 8192 + 64 + 2 = 8321. At 60 with preset 0 the quotient is ≈ 2003, and
            // the return is round(1000 / 2003, 2) = 0.50.
            dclkFreMin = (Math.Pow(10, 9) / filedRate - preSetTime) / (47 + _shiftNumPerSubField + 16 * _scanCount * _shiftNumPerSubField + _scanCount * 2 + 2);
            // When the (13, 13) field of group 5 is set, the 16 × scans × shift term is divided by
            // 16 with integer division and multiplied by the card's GrayDepth.
            if (UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 13, 13) == 1)
            {
                //宽波形
                dclkFreMin = (Math.Pow(10, 9) / filedRate - preSetTime) / (47 + _shiftNumPerSubField + 16 * _scanCount * _shiftNumPerSubField / 16L * receiverCard.ConstData.CapabilityParam.GrayDepth + _scanCount * 2L + 2);
            }

            return Math.Round(1 / dclkFreMin * 1000, 2);//输出结果放大1000倍，精确到两位小数
        }


        /// <summary>
        /// 根据程序算法计算扫描起始时间
        /// </summary>
        /// <param name="vsFreq"></param>
        /// <returns></returns>
        public ushort GetOeScanExternTime(float vsFreq)
        {
            float t1 = GetT1(vsFreq);
            int iIntPar = (int)Math.Floor(t1);
            return (ushort)(iIntPar * _dclkUnitCycle);
        }
        /// <summary>
        /// 刷帧时OE延时时间
        /// </summary>
        /// <param name="vsFreq"></param>
        /// <returns></returns>
        public ushort GetOeRefExternTime(float vsFreq)
        {
            float t1 = GetT1(vsFreq);
            int iIntPar = (int)Math.Floor(t1);
            float iFlotPar = t1 - iIntPar;
            // Only T1's fractional part is used, spread over the scans: 3.4 with 32 scans gives
            // 12.8, floored to 12, times cycle 4 = 48; the scan delay above would give 3 × 4 = 12.
            float iFlotMulti = iFlotPar * _scanCount;
            int iIntMulti = (int)Math.Floor(iFlotMulti);
            return (ushort)(iIntMulti * _dclkUnitCycle);
        }

        /// <summary>
        /// 扫数起始时间
        /// </summary>
        /// <param name="vsFreq"></param>
        /// <returns></returns>
        public float GetT1(float vsFreq)
        {
            // Subtracts 21 fixed cycles and every refresh's scans, blanking and 2 extra cycles
            // from the budget, then divides by scans × refreshes × cycle. It reads the card's
            // TotalGclkUintCountPerScan, written by UpdateCapability, and needs _receiverCard set.
            float firstItemInDivid = 125 * (vsFreq - _fieldWaitTime) * 1000;//先算分子
            float firstItemInSubtraction = 21 * _dclkUnitCycle;
            float brackets = (_blackingTime + _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan) * _dclkUnitCycle;
            float secondItemInSubtraction = 2 * _dclkUnitCycle;
            try
            {
                float t1 = (firstItemInDivid - firstItemInSubtraction - (brackets * _scanCount + secondItemInSubtraction) * _refNumPerVs) / (_scanCount * _refNumPerVs * _dclkUnitCycle);
                return t1;
            }
            catch (Exception ex)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo
                {
                    Caption = "CFD8385_ND 公式计算异常",
                    Content = "Function = GetT1, ex = $" + ex.StackTrace,
                    ErrLevel = Common.Log.ErrLevel.Log_Info,
                });
                return 0;
            }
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

        /// <summary>
        /// Truncates the rounded-up float count; relies on _n and _m cached by SetPreNumer.
        /// </summary>
        int ICommonCaculator.GetGclkNumPerScan(ReceiverCard receiverCard)
        {
            GetGclkNumPerScanfloat(receiverCard, out float gclkNumPerScan, out _);
            return (int)gclkNumPerScan;
        }

        int ICommonCaculator.GetGclkUnitNumPerScan(ReceiverCard receiverCard)
        {
            GetGclkNumPerScanfloat(receiverCard, out _, out int gclkUnitNumPerScan);
            return gclkUnitNumPerScan;
        }
        #endregion

        #region 实现IUpdateCapability接口

        public object UpdateCapability<T>(params object[] param)
        {
            // Expects param[0] to be the ReceiverCard and param[1] a boxed float. Fewer than two
            // entries are logged and answered with null.
            if (param == null || param.Length < 2)
            {
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo()
                {
                    Caption = "CFD8385_ND传参错误",
                    Content = "Function = UpdateCapability",
                    ErrLevel = Common.Log.ErrLevel.Log_Info,
                });
                return null;
            }
            _receiverCard = (ReceiverCard)param[0];
            // Unboxing needs an exact float; a boxed double or int throws InvalidCastException.
            float vsFreq = (float)param[1];
            SetPreNumer(_receiverCard, vsFreq);
            // Replaces the previous ShiftUnitCount cached by SetPreNumer and writes it back before
            // GetTotalUnitNumPerSubfield uses it.
            _shiftNumPerSubField = GetShiftUnitCount(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint)_shiftNumPerSubField;
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)GetTotalUnitNumPerSubfield();
            _maxUnitNumPerScan = _totalUnitNumPerSubField - 3;
            // Must come before GetRefNumPerVs, which multiplies it into its fixed overhead.
            middleValue = GetMN40(_receiverCard);
            if (!GetGclkNumPerScanfloat(_receiverCard, out _gclkNumPerScan, out _gclkUnitNumPerScan))
            {
                return false;
            }
            // The card's GclkCountPerScan receives the unit count (e.g. 264), not the GCLK count
            // (256).
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)_gclkUnitNumPerScan;
            // Order matters: the refresh count updates _refNumPerVs, which the GCLK total,
            // brightness and gray depth steps read next.
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)GetRefNumPerVs(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)GetTotalGclkUnitNumPerScan();
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = GetBrightEfficiency();
            _receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)GetGrayDepth(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GclkUnitCycle = _receiverCard.ConstData.CapabilityParam.DclkUnitCycle;

            return true;
        }
        #endregion
    }
}
