/*
 * Computes the chip's capability figures for a receiver card and writes them into its
 * `CapabilityParam`. `UpdateCapability` is the entry point. It unboxes the card and field rate and
 * loads timing inputs into private fields through `SetPreNumer`. It then calls the per-figure
 * methods in a fixed order, because later ones read fields set by earlier ones
 * (`_totalUnitNumPerSubField`, `_gclkNumPerScan`, `_gclkUnitNumPerScan`, `_refNumPerVs`). Most
 * inputs are bit fields of `ChipRegisterGroups`, and `GetP` supplies a divisor shared by several
 * formulas. Calls made outside `UpdateCapability` use whatever state the last run left behind.
 */
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Common.Log;
using Common.Params;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using System;
using System.Linq;

namespace Chip_SM16519S_Pro.SupportFrequency2_1
{
    internal class Chip_SM16519S_Caculator:IUpdateCapability, ICommonCaculator
    {
        /// <summary>
        /// 接收卡变量
        /// </summary>
        private ReceiverCard _receiverCard;
        /// <summary>
        /// 统一参数属性-接收卡属性
        /// </summary>
        private byte _dclkUnitCycle = 0;
        /// <summary>
        /// 统一参数属性-扫描数
        /// </summary>
        private int _scanCount = 0;
        /// <summary>
        /// 统一参数属性-每帧间隔
        /// </summary>
        private float _fieldPeriod = 0;
        /// <summary>
        /// 统一参数属性-统一的刷新次数
        /// </summary>
        private int _refNumPerVs = 0;

        /// <summary>
        /// The raw GCLK count from register group 6 Red multiplied by 4; it is set in
        /// `UpdateCapability` and read by the brightness and gray-depth methods.
        /// </summary>
        protected int _gclkNumPerScan = 0;
        /// <summary>
        /// Fixed at 0.1 by `SetPreNumer` and subtracted from the period, in ms, in every timing
        /// formula.
        /// </summary>
        private float _fieldWaitTime = 0;
        /// <summary>
        /// 统一参数属性-移位数
        /// </summary>
        private int _shiftNumPerSubField = 0;
        /// <summary>
        /// 统一参数属性-每扫描行最大时钟数
        /// </summary>
        protected int _maxUnitNumPerScan;
        protected int _gclkNumPerRef = 0;

        /// <summary>
        /// Blank time in DCLK units, rounded up: a `BlankTime` of 20 with a unit cycle of 8 gives
        /// 3.
        /// </summary>
        private int _blackingTime = 0;

        /// <summary>
        /// `BlankOptPreSet` divided by 1000 so that it can be subtracted from the millisecond field
        /// period.
        /// </summary>
        protected float _blankOptPreSet = 0;

        protected int _totalUnitNumPerSubField = 0;

        protected int _gclkUnitNumPerScan = 0;
        /// <summary>
        /// 统一参数属性-小周期计数
        /// </summary>
        private int _littlePeriodCount;
        /// <summary>
        /// 统一参数属性-小刷新次数
        /// </summary>
        private int _littleRefNumPerVs;
        public int LittlePeriodCount => _littlePeriodCount;
        public int LittleRefNumPerVs => _littleRefNumPerVs;

        /// <summary>
        /// 设置所有预设值
        /// </summary>
        /// <param name="scanBdProperty"></param>
        /// <param name="vsFreq"></param>
        public void SetPreNumer(ReceiverCard scanBdProperty, float vsFreq)
        {
            // Later calculation methods read these fields, so this must run before any of them;
            // `UpdateCapability` does that first.
            _receiverCard = scanBdProperty;
            _fieldWaitTime = 0.1f;
            _shiftNumPerSubField = (int)_receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            // Field period in ms: 60 gives about 16.667.
            _fieldPeriod = 1000f / vsFreq;
            _scanCount = (int)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            _dclkUnitCycle = (byte)_receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            // Seeded from the card's previous capability; `GetRefNumPerVs` overwrites it during
            // `UpdateCapability`.
            _refNumPerVs = (int)_receiverCard.ConstData.CapabilityParam.RefNumPerVs;
            _blackingTime = (int)Math.Ceiling((double)_receiverCard.ConstData.DecodeParamCBB.BlankTime / _dclkUnitCycle);
            _blankOptPreSet = _receiverCard.ConstData.CapabilityParam.BlankOptPreSet / 1000.0f;
        }

        public ushort GetOeScanExternTime(float vsFreq)
        {
            // Only the whole part of `t1` counts: a `t1` of 3.4 with a unit cycle of 8 returns 24.
            float t1 = GetT1(vsFreq);
            int temp = (int)Math.Floor(t1);
            return (ushort)(temp * _dclkUnitCycle);
        }
        /// <summary>
        /// 计算包含NBik= 38时，t1字段。       
        /// </summary>
        /// <returns></returns>
        public float GetT1(float vsFreq)
        {
            // 125 × ms × 1000 expresses the period as a count of time units that the other terms
            // subtract from; `UpdateCapability` passes `_fieldPeriod` here.
            float a = 125 * (vsFreq - _fieldWaitTime) * 1000;
            float b = 38 * _dclkUnitCycle;
            // Uses the `TotalGclkUintCountPerScan` already stored on the card, so it must be
            // written before the OE methods run.
            float c = (_blackingTime + _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan) * _dclkUnitCycle;
            float d = 2 * _dclkUnitCycle;
            try
            {
                // The time left after the fixed overhead and every scan row of every refresh is
                // shared out per row, per refresh and per DCLK unit.
                float t1 = (a - b - (((c * _scanCount) + d)) * _refNumPerVs) / (_scanCount * _refNumPerVs * _dclkUnitCycle);
                return t1;
            }
            catch (Exception ex)
            {
                // Errors are logged and 0 is returned instead of being thrown.
                LogHelper.WriteLog(new Common.Log.MsgInfo()
                {
                    Caption = "ICND2055_ND 公式计算异常",
                    Content = $"Function = GetT1, ex = ${ex.StackTrace}",
                    ErrLevel = Common.Log.ErrLevel.Error
                });
                return 0;
            }
        }

        public ushort GetOeRefExternTime(float vsFreq)
        {
            float t1 = GetT1(vsFreq);
            int t1H = (int)Math.Floor(t1); //整数部分
            float t1L = t1 - t1H;//小数部分

            // The fractional part of `t1` is spread over the scan rows: `t1` 3.4 with 32 scans
            // gives floor(12.8) = 12, times the unit cycle.
            float temp = t1L * _scanCount;
            int temp1 = (int)Math.Floor(temp);
            return (ushort)(temp1 * _dclkUnitCycle);
        }
        /// <summary>
        /// 得到P值，场频2.0和2.1的计算方法不一样
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public static float GetP(ReceiverCard receiverCard)
        {
            // 芯片规格书 A1-寄存器-VsFreqParamModel 参考场频2.1 3.4.3 P值的定义
            // x = r / (p* 2 ^ (x -1)) ("Red2Ch=y00xxx") 
            // x = 1                           ("Red2Ch=y11xxx")
            // x = 2                           ("Red2Ch=y01xxx")
            float p = (int)Math.Max(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 4, 0), 1);
            // Five-bit fields of groups 2 and 3, with 0 raised to 1 so the divisor is never 0.
            float r = (int)Math.Max(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[3].Red, 4, 0), 1);// P值公式前面部份
            // A two-bit field of group 4 becomes the exponent minus one. Field values 0 and 1 both
            // give x = 1, 2 gives 2 and 3 gives 4.
            float x = (int)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 1, 0) - 1);
            x = (int)Math.Pow(2, Math.Max(x, 0));
            float result; // 芯片规格书 A1-寄存器-VsFreqParamModel 参考场频2.1 3.4.3 P值的定义
            // Bits 3 and 2 of group 16 select the result: 00 and 11 use r / (p × x), 10 gives 1
            // and 01 gives 2. For example, r = 8, p = 2 and field 3 give 8 / (2 × 4) = 1.
            if (UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[16].Red, 3, 3) == 0
                && UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[16].Red, 2, 2) == 0) //r = 0  X15[3:2] = 2'b00
            {
                result = r / (p * x);
            }
            else if (UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[16].Red, 3, 3) == 1
                && UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[16].Red, 2, 2) == 0) //r = 1  X15[3:2] = 2'b10
            {
                result = 1;
            }
            else if (UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[16].Red, 3, 3) == 0
               && UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[16].Red, 2, 2) == 1) //r = 2 X15[3:2] = 2'b01
            {
                result = 2;
            }
            else
            {
                result = r / (p * x);
            }
            return result;
        }

        /// <summary>
        /// 亮效
        ///        亮效 = G x P / M x 刷新频率 x 扫描数 x 每帧刷新次数 x 8 x DCLK单元次数/周期(s)                         
        /// </summary>
        /// <returns></returns>
        public float GetBrightEfficiency()
        {
            // Multiplier from bits 3..2 of group 4, plus one, giving 1–4.
            int m2 = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[4].Red, 3, 2) + 1;
            // `_gclkNumPerScan * m2` is integer math and dividing by the float `P` turns the rest
            // into float math; the product is divided by the field period × 10^6.
            float brightEfficiency = (float)(_gclkNumPerScan * m2 / GetP(_receiverCard) * _scanCount * _refNumPerVs * 8 * _dclkUnitCycle / (_fieldPeriod * Math.Pow(10, 6)));
            // Bit 2 of group 6 VRed doubles the efficiency, matching the doubling in
            // `GetGclkUnitNumPerScan`.
            if (UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[6].VRed, 2, 2) == 1)
            {
                brightEfficiency *= 2;
            }
            return brightEfficiency;
        }

        public int GetGclkNumPerScan(ReceiverCard receiverCard)
        {
            // Reads `_receiverCard`, not the argument, so `SetPreNumer` must have set the card
            // first.
            return (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[6].Red, 7, 0) * 4;//Gclk数量
        }

        // 呼出时钟数（4）
        public int GetGclkUnitNumPerScan(ReceiverCard receiverCard)
        {
            int wrRow1 = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[15].Red, 7, 4);
            int wrRow2 = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[15].Red, 3, 0);
            int gclkNumPerScan = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[6].Red, 7, 0);
            int doNumPerScanExtend = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[7].Red, 1, 0);
            int m2 = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[4].Red, 3, 2) + 1;
            // Two row fields, the GCLK count × 4, an extension field and constants are added, then
            // scaled by m2 / P. For example, rows 2 + 2 give (4+2)×2 = 12, GCLK 16 gives 64,
            // extension 1 and +3 give 80; with m2 = 1 and P = 1 the result is 80.
            _gclkUnitNumPerScan = (int)(((wrRow1 + wrRow2 + 2) * 2 + 
                gclkNumPerScan * 4 + doNumPerScanExtend + 3) * m2 / GetP(receiverCard));
            if (UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[6].VRed, 2, 2) == 1)
            {
                _gclkUnitNumPerScan *= 2;
            }
            // The result is also kept in `_gclkUnitNumPerScan`, which `GetRefNumPerVs` divides by,
            // so this method must run first.
            return _gclkUnitNumPerScan;
        }

        /// <summary>
        /// gamma设置的级数(VS MAX)
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public byte GetGrayDepth(ReceiverCard receiverCard)
        {
            // This multiplier uses bit 4 of group 4, unlike the bits 3..2 used by the brightness
            // and GCLK-frequency methods.
            int m2 = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[4].Red, 4, 4) + 1;
            int maxGamma = 
                _gclkNumPerScan * ((int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[1].Red, 7, 0) + 1) * m2;
            //不会超过最大级数 
            maxGamma = (maxGamma > 65535 ? 65535 : maxGamma);
            _receiverCard.ConstData.CapabilityParam.MaxGamma = (uint)maxGamma;
            // Maps the level count to a bit depth: under 4096 gives 12, then 13, 14 and 15, and
            // 32768 or more gives 16. For example, 64 GCLK × 128 × 1 = 8192 gives 14.
            return (byte)(maxGamma < 32768 ? (maxGamma < 16384 ? (maxGamma < 8192 ? (maxGamma < 4096 ? 12 : 13) : 14) : 15) : 16);

        }
        /// <summary>
        /// 除返校外的统一刷新次数
        /// </summary>
        /// <param name="receiverCard"></param>
        /// <returns></returns>
        public int GetRefNumPerVs(ReceiverCard receiverCard)
        {
            try
            {
                float a = 125 * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000;
                float b = 16 * 3 * _dclkUnitCycle;
                float c = 2 * _dclkUnitCycle;
                // Usable period divided by the duration of one refresh (every scan row plus the
                // blank). At 60 Hz with no preset, unit cycle 8, GCLK units 80, blank 10 and 32
                // scans: (2,070,833 − 384) / (90×32×8 + 16) = 2,070,449 / 23,056 ≈ 89.8, which
                // gives 89.
                _refNumPerVs =
                    (int)((a - b) / ((_gclkUnitNumPerScan + _blackingTime) * _scanCount * _dclkUnitCycle + c));
                // Any result above 255 is set to 256.
                _refNumPerVs = _refNumPerVs > 255 ? 256 : _refNumPerVs;
                _littlePeriodCount = _refNumPerVs - 1;
                // When bit 4 of group 17 is set, the small refresh count comes from group 2 VRed
                // minus one; otherwise it is the refresh count divided by a group 31 field, with 0
                // read as 1, minus one.
                if (UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[17].Red, 4, 4) == 1)
                {
                    _littleRefNumPerVs = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[2].VRed, 7, 0) - 1;
                }
                else
                {
                    _littleRefNumPerVs = (_refNumPerVs / Math.Max((int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[31].Red, 2, 0), 1)) - 1;
                }
                return _refNumPerVs;
            }
            catch (DivideByZeroException ex)
            {
                LogHelper.WriteLog(new Common.Log.MsgInfo()
                {
                    Caption = "SM16519S芯片计算参数错误",
                    Content = "Function = GetRefNumPerVs, Exception=" + ex.StackTrace,
                    ErrLevel = Common.Log.ErrLevel.Error
                });
                return 0;
            }
        }

        /// <summary>
        /// 统一的GclkTotal
        /// </summary>
        /// <returns></returns>
        public int GetTotalGclkUnitNumPerScan()
        {
            try
            {
                float a = 125 * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000;
                float b = 16 * 3 * _dclkUnitCycle;
                float c = 2 * _dclkUnitCycle;
                // The inverse of `GetRefNumPerVs`: how many units per scan row fit once the
                // refresh count is fixed. With the same example, ((2,070,449 / 89) − 16) / 32 / 8
                // − 10 ≈ 80.8, which gives 80. It reads `_refNumPerVs`, so it must run after
                // `GetRefNumPerVs`.
                int totalGclkUnitNumPerScan =
                    (int)((((a - b) / _refNumPerVs) - c) / _scanCount / _dclkUnitCycle - _blackingTime);
                return totalGclkUnitNumPerScan;
            }
            catch (DivideByZeroException ex)
            {
                LogHelper.WriteLog(new Common.Log.MsgInfo()
                {
                    Caption = "SM16519S芯片计算参数错误",
                    Content = "Function = GetTotalGclkUnitNumPerScan, Exception=" + ex.StackTrace,
                    ErrLevel = Common.Log.ErrLevel.Error
                });
                return 0;
            }
        }

        /// <summary>
        /// 单位
        /// </summary>
        /// <returns></returns>
        public int GetTotalUnitNumPerSubfield()
        {
            try
            {
                float a = 125 * (_fieldPeriod - _fieldWaitTime) * 1000;
                // The fixed 48 units plus 7 per shift unit are subtracted before the per-scan
                // division.
                float b = (46 + _shiftNumPerSubField * 7 + 2) * _dclkUnitCycle;
                float c = 2 * _dclkUnitCycle;
                // Units are counted in blocks of 16 DCLK cycles; `UpdateCapability` subtracts 3
                // from this result to get `_maxUnitNumPerScan`.
                _totalUnitNumPerSubField = (int)(((a - b) / _scanCount - c) / (16 * _dclkUnitCycle));
                return _totalUnitNumPerSubField;
            }
            catch (DivideByZeroException ex)
            {
                LogHelper.WriteLog(new Common.Log.MsgInfo()
                {
                    Caption = "SM16519S芯片计算参数错误",
                    Content = "Function = GetTotalUnitNumPerSubField, Exception=" + ex.StackTrace,
                    ErrLevel = Common.Log.ErrLevel.Error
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
        /// G时钟频率 [20190220]
        /// </summary>
        /// <param name="dclkFreq"></param>
        /// <returns></returns>
        public string GetGclkFreq(float dclkFreq)
        {
            int m2 = (int)UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[4].Red, 3, 2) + 1;
            // GCLK frequency = DCLK × P / m2, formatted to two decimals: 25 with P = 1 and m2 = 2
            // gives "12.50MHz".
            return ((dclkFreq * GetP(_receiverCard) / m2).ToString("f2") + "MHz");
        }

        public float GetGclkFreqNum(ReceiverCard receiverCard, float dclkFreq)
        {
            int m2 = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 3, 2) + 1;
            float dof = dclkFreq * GetP(receiverCard) / m2;
            return dof;
        }
        /// <summary>
        /// 全屏亮灭屏时间
        /// </summary>
        /// <param name="vsField"></param>
        /// <param name="LowGrayHighRef"></param>
        /// <param name="LowGrayInsertFrame"></param>
        /// <returns></returns>
        public int GetStartRefresh(float vsField, int LowGrayHighRef, int LowGrayInsertFrame)
        {
            // Truncated product: 60 × 2 × (1 + 1) = 240.
            return (int)(vsField * LowGrayHighRef * (1 + LowGrayInsertFrame));
        }

        public double GetDclkFreMin(ReceiverCard receiverCard, float filedRate)
        {
            // A non-positive rate falls back to 60.
            if (filedRate <= 0)
            {
                filedRate = 60.0f;
            }
            uint blankingOptPreset = receiverCard.ConstData.CapabilityParam.BlankOptPreSet * 1000;
            //		扫描行>=46 + Nbik*（V1~V7）*7 + 用0扩展 + V8~V23 * 16 *Nbik  (V1~V7)*7 + 用0扩展16 + v8~v23*16   
            int multiScan = 30 + 16 + 7 * _shiftNumPerSubField + 16 * _scanCount * _shiftNumPerSubField;

            int smallChange = 2 * _scanCount; // 扫描行下降沿=8 + 2 * Nbik
            int bigNoChange = 2; //行消隐
            int blank = 8;
            // With 60 Hz, no preset and the example above, the divisor is 1084 + 64 + 2 = 1150, so
            // 16,666,667 / 1150 / 8 ≈ 1811.6, and the next line returns 1 / (1811.6 × 8) × 1000 ≈
            // 0.07.
            double dclkFrePreRef = (Math.Pow(10, 9) / filedRate - blankingOptPreset) / (multiScan + smallChange + bigNoChange) / blank;
            return Math.Round(1.0 / (dclkFrePreRef * 8) * 1000, 2); // DCLK最小時鍾頻率 
        }

        public object UpdateCapability<T>(params object[] param)
        {

            // `param[0]` must be a `ReceiverCard` and `param[1]` a boxed float, since unboxing any
            // other numeric type throws.
            _receiverCard = (ReceiverCard)param[0];
            float vs = (float)param[1];
            SetPreNumer(_receiverCard, vs);
            // The helper's shift count replaces the one `SetPreNumer` read, before
            // `GetTotalUnitNumPerSubfield` uses it.
            _shiftNumPerSubField = ChipCommon.Helper.ChipCaculatorHelper.GetShiftUnitCount(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint)_shiftNumPerSubField;
            _receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)GetTotalUnitNumPerSubfield();
            _maxUnitNumPerScan = _totalUnitNumPerSubField - 3;
            // The GCLK count must be set before `GetBrightEfficiency` and `GetGrayDepth`, which
            // read the field rather than calling this method.
            _gclkNumPerScan = GetGclkNumPerScan(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)GetGclkUnitNumPerScan(_receiverCard);
            // The refresh count depends on `_gclkUnitNumPerScan` from the previous line and is
            // needed by the total-GCLK line that follows.
            _receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)GetRefNumPerVs(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)GetTotalGclkUnitNumPerScan();
            // 场频2.1.5情况下 ，需要处理OE外延和柔性外延特别处理
            if (ConstFunctionList.Instance.IsSupportScanP615)
            {
                // The OE values are computed only when the P615 scan feature is enabled; they read
                // `TotalGclkUintCountPerScan`, which was written just above.
                _receiverCard.ConstData.CapabilityParam.OeScanExternTime = GetOeScanExternTime(_fieldPeriod);
                _receiverCard.ConstData.CapabilityParam.OeRefExternTime = GetOeRefExternTime(_fieldPeriod);
            }
            _receiverCard.ConstData.CapabilityParam.BrightEfficiency = GetBrightEfficiency();
            _receiverCard.ConstData.CapabilityParam.GrayDepth = GetGrayDepth(_receiverCard);
            _receiverCard.ConstData.CapabilityParam.GclkUnitCycle = _receiverCard.ConstData.CapabilityParam.DclkUnitCycle;
            return true;
        }
    }

}
