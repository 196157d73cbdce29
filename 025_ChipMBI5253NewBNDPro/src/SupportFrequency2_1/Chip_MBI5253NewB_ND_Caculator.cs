using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Common.Log;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using System;

namespace Chip_MBI5253NewB_ND_Pro.SupportFrequency2_1
{
    /// <summary>
    /// Works out the receiving card's timing and brightness figures for MBI5253NewB_ND from the
    /// register groups and the frame rate, as the other MBI525x calculators do. SetPreNumer,
    /// directly or through UpdateCapability, must run before the Get* methods that read the cached
    /// fields.
    /// </summary>
    class Chip_MBI5253NewB_ND_Caculator : IUpdateCapability, ICommonCaculator
    {
        #region 参数

        private ReceiverCard _receiverCard = null;
        private int _blackingTime = 0;
        private float _blankOptPreSet = 0;                      //预消隐时间
        private int _scanCount = 0;                             //扫描类型
        private byte _dclkUnitCycle = 0;                        //时钟单元周期
        private int _shiftNumPerSubField = 0;                   //Shift单元个数
        private float _fieldPeriod = 0;
        private int _refNumPerVs = 0;                           //刷新次数/场
        private int _gclkNumPerScan = 0;                        //每扫描一行Gclk个数
        private int _gclkUnitCycle = 0;                         //Gclk单元周期
        private float _fieldWaitTime = 0;                       //场等待时间 ms

        #endregion

        #region 计算方法

        public int GetTotalUnitNumPerSubfield()
        {
            // Field time without the wait time, in 8 ns ticks, less the subfield head, per scan
            // line, in units of 16 DCLKs.
            float temp1 = 125 * (_fieldPeriod - _fieldWaitTime) * 1000;
            float temp2 = (32 + _shiftNumPerSubField + 2) * _dclkUnitCycle;
            float temp3 = 2 * _dclkUnitCycle;
            return (int)(((temp1 - temp2) / _scanCount - temp3) / (16 * _dclkUnitCycle));
        }

        public float GetBrightEfficiency()
        {
            // Share of the field spent on GCLK output.
            return (float)(_gclkNumPerScan * _scanCount * _refNumPerVs * 8 * _gclkUnitCycle / (_fieldPeriod * Math.Pow(10, 6)));
        }

        public int GetTotalGclkUnitNumPerScan()
        {
            // The field less the pre-blanking and wait times, per refresh and scan line, in GCLK
            // units, less the blanking.
            float temp1 = 125 * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000;
            float temp2 = 16 * _dclkUnitCycle + 250;
            float temp3 = 2 * _gclkUnitCycle;
            return (int)(((temp1 - temp2) / _refNumPerVs - temp3) / _scanCount / _gclkUnitCycle - _blackingTime);
        }

        /// <summary>
        /// Refreshes per field: 32 at 14 bits (register 0 bit 7 clear), 16 at 13 bits, doubled by
        /// the refresh multiplier (register 1 bit 10) while the GCLK multiplier (register 0 bit 6)
        /// is off.
        /// </summary>
        public int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            if (null == receiverCard)
            {
                return 0;
            }
            ModeBits(receiverCard, out bool is13Bit, out bool refreshDouble, out bool gclkMultiplier);
            _refNumPerVs = (is13Bit ? 16 : 32) * (refreshDouble && !gclkMultiplier ? 2 : 1);
            return _refNumPerVs;
        }

        /// <summary>
        /// GCLKs per scan line: 512, halved by the refresh multiplier and halved by the GCLK
        /// multiplier.
        /// </summary>
        public int GetGclkNumPerScan(ReceiverCard receiverCard)
        {
            if (null == receiverCard)
            {
                return 0;
            }
            ModeBits(receiverCard, out _, out bool refreshDouble, out bool gclkMultiplier);
            _gclkNumPerScan = 512 / (refreshDouble ? 2 : 1) / (gclkMultiplier ? 2 : 1);
            return _gclkNumPerScan;
        }

        private static void ModeBits(ReceiverCard receiverCard, out bool is13Bit, out bool refreshDouble, out bool gclkMultiplier)
        {
            uint register0 = receiverCard.ConstData.ChipRegisterGroups[0].Red;
            is13Bit = register0.GetBitsValue(7, 7) == 1;
            gclkMultiplier = register0.GetBitsValue(6, 6) == 1;
            refreshDouble = receiverCard.ConstData.ChipRegisterGroups[1].Red.GetBitsValue(10, 10) == 1;
        }

        /// <summary>
        /// The GCLKs of a scan line, the added GCLKs of the high-gray coupling level (register 4
        /// bits 11..9, 4 a level) and the extensions (clocks in registers 2..4 V), rounded up to
        /// whole GCLK units. GetGclkNumPerScan must have run first.
        /// </summary>
        public int GetGclkUnitNumPerScan(ReceiverCard receiverCard)
        {
            RegValueGroup[] groups = receiverCard.ConstData.ChipRegisterGroups;
            return _gclkNumPerScan
                + (int)groups[4].Red.GetBitsValue(11, 9) * 4
                + (int)Math.Ceiling((groups[2].VRed.GetBitsValue(7, 0) + groups[3].VRed.GetBitsValue(7, 0)) * 1.0f / _gclkUnitCycle)
                + (int)Math.Ceiling(groups[4].VRed.GetBitsValue(7, 0) * 1.0f / _gclkUnitCycle);
        }

        public void SetPreNumer(ReceiverCard scanBdProperty, float vsFreq)
        {
            _receiverCard = scanBdProperty;
            _fieldWaitTime = 0.1f;
            _shiftNumPerSubField = (int)scanBdProperty.ConstData.CapabilityParam.ShiftUnitCount;
            _fieldPeriod = 1000.0f / vsFreq;
            _scanCount = (int)scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;//采用行扫描类型为基数
            _dclkUnitCycle = (byte)scanBdProperty.ConstData.CapabilityParam.DclkUnitCycle;
            _refNumPerVs = (int)scanBdProperty.ConstData.CapabilityParam.RefNumPerVs;
            _gclkUnitCycle = (byte)scanBdProperty.ConstData.CapabilityParam.GclkUnitCycle;
            // Blank time rounded up to whole GCLK units; the pre-blanking time in ms.
            _blackingTime = (int)Math.Ceiling(scanBdProperty.ConstData.DecodeParamCBB.BlankTime / (double)_gclkUnitCycle);
            _blankOptPreSet = scanBdProperty.ConstData.CapabilityParam.BlankOptPreSet / 1000.0f;
        }

        /// <summary>
        /// Lowest DCLK frequency, in MHz, that fits the shift data of one field (60 Hz when no rate
        /// is given). It relies on _shiftNumPerSubField and _scanCount already being set.
        /// </summary>
        public double GetDclkFreMin(ReceiverCard receiverCard, float filedRate)
        {
            if (filedRate <= 0)
            {
                filedRate = 60;
            }
            uint tblankOptpresSet = receiverCard.ConstData.CapabilityParam.BlankOptPreSet * 1000; //预消隐要转换成ns
            int unitCyle = 8;
            double div = (Math.Pow(10f, 9f) / filedRate - tblankOptpresSet) / (32 + _shiftNumPerSubField + 16 * _scanCount * _shiftNumPerSubField + _scanCount * 2 + 2) / unitCyle;
            return Math.Round(1 / (div * unitCyle) * 1000.0, 2);
        }

        #endregion

        #region IUpdateCapability

        /// <summary>
        /// param[0] is the ReceiverCard, param[1] the frame rate (float).
        /// </summary>
        public object UpdateCapability<T>(params object[] param)
        {
            if (param == null || param.Length < 2)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "MBI5253NewB_ND传参错误",
                    Content = "Function = UpdateCapability",
                    ErrLevel = ErrLevel.Error
                });
                return null;
            }
            _receiverCard = (ReceiverCard)param[0];
            SetPreNumer(_receiverCard, (float)param[1]);
            _shiftNumPerSubField = ChipCaculatorHelper.GetShiftUnitCount(_receiverCard);
            CapabilityParamInfo capability = _receiverCard.ConstData.CapabilityParam;
            capability.ShiftUnitCount = (uint)_shiftNumPerSubField;
            capability.TotalUnitCount = (uint)GetTotalUnitNumPerSubfield();
            _gclkNumPerScan = GetGclkNumPerScan(_receiverCard);
            capability.GclkCountPerScan = (uint)GetGclkUnitNumPerScan(_receiverCard);
            capability.RefNumPerVs = (uint)GetRefNumPerVs(_receiverCard);
            capability.TotalGclkUintCountPerScan = (ushort)GetTotalGclkUnitNumPerScan();
            capability.BrightEfficiency = GetBrightEfficiency();
            return true;
        }

        #endregion

        #region ICommonCaculator

        int ICommonCaculator.GetM1TranCntNum()
        {
            return 0;
        }

        int ICommonCaculator.GetM2TranCntNum()
        {
            return 0;
        }

        byte ICommonCaculator.GetGrayDepth(ReceiverCard receiverCard)
        {
            return 0;
        }

        #endregion
    }
}
