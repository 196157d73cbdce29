/*
 * Computes ICND2055_ND timing capabilities for a receiver card at a given field frequency and
 * writes them back into the card's CapabilityParam. UpdateCapability drives the work: SetPreNumer
 * loads base values from the card constants, then the shift count, total units, the cached ratio
 * _R, GCLK counts, refresh count, total GCLK units, bright efficiency and gray depth are set in
 * that order. Each later step reads fields filled by an earlier one. The fields are shared state
 * across calls, so the public methods only give meaningful results after UpdateCapability, or at
 * least SetPreNumer, has run.
 */
using System;
using System.Linq;

using ChipCommon.Interfaces;
using Common.Log;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.DMLayer.Common.Params;
using Common.Params;

namespace Chip_ICND2055_ND_Pro.SupportFrequency2_1
{
	class Chip_ICND2055_ND_Caculator : IUpdateCapability, ICommonCaculator
	{
		
		#region 任务3:计算属性
		private byte _dclkUnitCycle = 0;
		private int _scanCount = 0;
		private float _fieldPeriod = 0;
		private int _refNumPerVs = 0;
		private int _shiftNumPerSubField = 0;
		
		protected int _gclkNumPerRef = 0;
        
		private int _blackingTime = 0;
		private int _lineOpUnitNumPerScan = 0;
		protected float _blankOptPreSet = 0;
		protected int _totalUnitNumPerSubField = 0;
		protected int _gclkUnitNumPerScan = 0;
		#endregion

		#region 任务3:基础属性
		private ReceiverCard _receiverCard;
		protected float _gclkNumPerScan = 0;
		private float _fieldWaitTime = 0f;
		private float _R;
		protected int _maxUnitNumPerScan;
        /// <summary>
        /// Set by GetRefNumPerVs to one less than the capped refresh count. GetGrayDepth reads it,
        /// so the refresh count must be computed first.
        /// </summary>
        private int _littleRefNumPerVs;

        public int LittleRefNumPerVs => _littleRefNumPerVs;
        #endregion
        #region 计算方法

        /// <summary>
        /// 计算需要预先估算的因素
        /// </summary>
        public void SetPreNumer(ReceiverCard scanBdProperty, float vsFreq)
		{
			// A missing card or an empty module list returns without touching any field, which
			// leaves earlier values in place.
			if (scanBdProperty == null || scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos == null
				 || scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos.Length == 0)
			{
				return;
			}
			_receiverCard = scanBdProperty;
			_fieldWaitTime = 0.1f;
			_shiftNumPerSubField = (int)scanBdProperty.ConstData.CapabilityParam.ShiftUnitCount;
			// Field period in milliseconds; 60 Hz gives about 16.667.
			_fieldPeriod = (1000 / vsFreq);
			_scanCount = (int)scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
			_dclkUnitCycle = (byte)scanBdProperty.ConstData.CapabilityParam.DclkUnitCycle;

			_refNumPerVs = (int)scanBdProperty.ConstData.CapabilityParam.RefNumPerVs;
			// Blank time converted to DCLK unit cycles and rounded up; a blank time of 100 with a
			// unit cycle of 8 gives 13.
			_blackingTime = (int)Math.Ceiling((double)scanBdProperty.ConstData.DecodeParamCBB.BlankTime / (double)_dclkUnitCycle);
			_blankOptPreSet = scanBdProperty.ConstData.CapabilityParam.BlankOptPreSet / 1000f;
            _lineOpUnitNumPerScan = GetLineOpUnitNumPerScan(_receiverCard);
        }

        /// <summary>
        /// 亮效系数	
        /// </summary>
        public float GetBrightEfficiency()
		{
			// Ratio of GCLK time per field to the field period. Multiplying by 8 and dividing by
			// period × 10^6 puts both sides on the same time scale. It reads _gclkNumPerScan and
			// _refNumPerVs, so it must run after both are set.
			return (float)(_gclkNumPerScan * _scanCount * _refNumPerVs * 8 * _dclkUnitCycle / (_fieldPeriod * Math.Pow(10.0, 6.0)));
		}

        /// <summary>
        /// Gclk 个数 /扫描
        /// </summary>
        public float GetGclkNumPerScanfloat(ReceiverCard receiverCard)
        {
            // Low 8 bits of register group 5 (red), multiplied by 4 and divided by the cached _R;
            // bits of 16 with _R 0.5 give 128.
            return (float)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0)*4/_R;
        }

		/// <summary>
		/// Gclk Clock的个数
		/// </summary>
		public int GetGclkUnitNumPerScan(ReceiverCard receiverCard)
		{
            // For each colour, the same bit ranges of groups 12, 5, 13 and 11 are read.
            int PWM_R_Num = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[12].Red, 4, 0);
            int SP_R_Num = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0);
            int SDO_R_Num = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[13].Red, 3, 0);
        
            int SDO_R_opeat_Num = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[11].Red, 4, 0);

            int PWM_G_Num = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[12].Green, 4, 0);
            int SP_G_Num = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Green, 7, 0);
            int SDO_G_Num = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[13].Green, 3, 0);
            int SDO_G_opeat_Num = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[11].Green, 4, 0);

            int PWM_B_Num = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[12].Blue, 4, 0);
            int SP_B_Num = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Blue, 7, 0);
            int SDO_B_Num = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[13].Blue, 3, 0);
            int SDO_B_opeat_Num = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[11].Blue, 4, 0);

            // Integer sum divided by float _R, plus 1, rounded up, plus 3. For example, PWM 2, SP
            // 16, SDO 1, repeat 1 with _R 0.75 gives 76 / 0.75 + 1 = 102.33, which rounds up to
            // 103, plus 3 = 106.
            int gclkNum_R = (int)Math.Ceiling((double)((4 + PWM_R_Num * 2 + SP_R_Num * 4 + SDO_R_Num * 2+ SDO_R_opeat_Num * 2)/_R+1))+3;
            int gclkNum_G = (int)Math.Ceiling((double)((4 + PWM_G_Num * 2 + SP_G_Num * 4 + SDO_G_Num * 2 + SDO_G_opeat_Num * 2) / _R + 1)) + 3;
            int gclkNum_B = (int)Math.Ceiling((double)((4 + PWM_B_Num * 2 + SP_B_Num * 4 + SDO_B_Num * 2 + SDO_B_opeat_Num * 2) / _R + 1)) + 3;

            // The largest colour channel sets the per-scan count. It is stored for GetRefNumPerVs.
            _gclkUnitNumPerScan=Math.Max(Math.Max(gclkNum_R, gclkNum_G), gclkNum_B);
            return _gclkUnitNumPerScan;
		}


		public byte GetGrayDepth(ReceiverCard receiverCard)
		{
			// Refresh count × SP bits × 4 − 1; 8 refreshes with bits of 64 give 8 × 256 − 1 =
			// 2047.
			int maxGrayValue = ((_littleRefNumPerVs + 1) * (int)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0) * 4)) - 1;
			maxGrayValue = maxGrayValue > 65535 ? 65535 : maxGrayValue;

			int theGrayLevel = 16;
			// Picks the smallest depth from 11 to 16 that holds the value: 2047 gives 11, 2048
			// gives 12, and anything smaller than 2048 still reports 11.
			if (maxGrayValue <= (Math.Pow(2, 11) - 1))
			{
				theGrayLevel = 11;
			}
			else if (maxGrayValue <= (Math.Pow(2, 12) - 1))
			{
				theGrayLevel = 12;
			}
			else if (maxGrayValue <= (Math.Pow(2, 13) - 1))
			{
				theGrayLevel = 13;
			}
			else if (maxGrayValue <= (Math.Pow(2, 14) - 1))
			{
				theGrayLevel = 14;
			}
			else if (maxGrayValue <= (Math.Pow(2, 15) - 1))
			{
				theGrayLevel = 15;
			}
			else if (maxGrayValue <= (Math.Pow(2, 16) - 1))
			{
				theGrayLevel = 16;
			}
			else
			{
				theGrayLevel = 16;
			}
			// Side effect: the clamped maximum is also written to MaxGamma on the card.
			receiverCard.ConstData.CapabilityParam.MaxGamma = (uint)maxGrayValue;


			return (byte)theGrayLevel;
		}

		public int GetRefNumPerVs(ReceiverCard receiverCard)
		{
			try
			{
				// Usable field time (period minus blank preset and the 0.1 wait), scaled by 125
				// 000 per millisecond.
				float element1 = 125f * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000;
				float element2 = 19 * _dclkUnitCycle + 2 * _dclkUnitCycle;
				float element3 = (_gclkUnitNumPerScan + _lineOpUnitNumPerScan) * _dclkUnitCycle;
				float element4 = 2 * _dclkUnitCycle;

				// Each refresh costs (GCLK + line-op units) × unit cycle per scan, plus 2 cycles.
				// With period 16.667, preset 0, cycle 8, GCLK 106, line op 2 and 32 scans: (2 070
				// 875 − 168) / (864 × 32 + 16) ≈ 74.85, so 74.
				float refNum = (element1 - element2) / (element3 * _scanCount + element4);
				// NaN, infinite or below-one results are turned into a DivideByZeroException so
				// the catch logs the error and returns 0.
				if (float.IsNaN(refNum) || float.IsInfinity(refNum) || refNum < 1)
				{
					throw new DivideByZeroException();
				}
				// Truncated and capped at 128 refreshes.
				_refNumPerVs = (int)Math.Min(refNum, 128f);

                _refNumPerVs = _refNumPerVs > 128 ? 128 : _refNumPerVs;
                _littleRefNumPerVs = _refNumPerVs - 1;

                return _refNumPerVs;

            }
			catch (DivideByZeroException ex)
			{
				LogHelper.WriteLog(new MsgInfo { Caption = "ICND2055_ND芯片计算参数错误", Content = "Function = GetRefNumPerVs, Exception=" + ex.StackTrace });
				return 0;
			}
		}

		public int GetTotalGclkUnitNumPerScan()
		{
			try
			{
				float element1 = 125f * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000;
				float element2 = 21 * _dclkUnitCycle;
				float element3 = 2 * _dclkUnitCycle;
				// Solves the GetRefNumPerVs relation the other way for units per scan. With the
				// same example and 74 refreshes: (2 070 707 / 74 − 16) / 32 / 8 − 2 ≈ 107.
				return (int)(((element1 - element2) / _refNumPerVs - element3) / _scanCount / _dclkUnitCycle - _lineOpUnitNumPerScan);

			}
			catch (DivideByZeroException ex)
			{
				LogHelper.WriteLog(new MsgInfo { Caption = "ICND2055_ND芯片计算参数错误", Content = "Function = GetTotalGclkUnitNumPerScan, Exception=" + ex.StackTrace });
				return 0;
			}
		}

		public int GetTotalUnitNumPerSubfield()
		{
			try
			{
				float element1 = 125f * (_fieldPeriod - _fieldWaitTime) * 1000;
				float element2 = (51 + _shiftNumPerSubField * 5) * _dclkUnitCycle;
				float element3 = 2 * _dclkUnitCycle;

				// Removes 51 cycles plus 5 per shift unit, spreads the rest over scans, and
				// divides by 16 cycles per unit.
				_totalUnitNumPerSubField = (int)(((element1 - element2) / _scanCount - element3) / (16 * _dclkUnitCycle));
				return _totalUnitNumPerSubField;
			}
			catch (DivideByZeroException ex)
			{
				LogHelper.WriteLog(new MsgInfo { Caption = "ICND2055_ND芯片计算参数错误", Content = "Function = GetTotalUnitNumPerSubField, Exception=" + ex.StackTrace });
				return 0;
			}
		}

		/// <summary>
		/// 行间隙
		/// </summary>
		public static float GetPMN(ReceiverCard receiverCard)
		{
			int m = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[3].Red, 4, 0);
			int n = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 4, 0);
			int effectiveBitNum = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[4].Red, 1, 0);
			effectiveBitNum = effectiveBitNum == 3 ? 4 : effectiveBitNum;
			// m / (n × effective bits), where a field value of 3 counts as 4 bits; m 8, n 4, field
			// 3 gives 8 / 16 = 0.5.
			return (float)m / (n * effectiveBitNum);
		}

		/// <summary>
		/// Formats dclkFreq × GetPMN with two decimals and a MHz suffix. GetGclkFreqNum returns the
		/// same product unformatted.
		/// </summary>
		public string GetGclkFreq(ReceiverCard receiverCard, float dclkFreq)
		{
			//获取理论值
			float element1 = dclkFreq*GetPMN(receiverCard);
			//返回字符串
			return element1.ToString("f2") + "MHz";
		}

		public float GetGclkFreqNum(ReceiverCard receiverCard, float dclkFreq)
		{
			float element1 = dclkFreq * GetPMN(receiverCard);
			return element1;
		}

		public double GetDclkFreMin(ReceiverCard receiverCard, float filedRate)
		{
			// Non-positive field rates fall back to 60.
			if (filedRate <= 0f)
			{
				filedRate = 60f;
			}
			//计算用到的基础参数

			//单位时间空点时间
			uint blankOptPreSet = receiverCard.ConstData.CapabilityParam.BlankOptPreSet * 1000;

			//DCLK等效时钟单位周期 0.125ns/2 * unit 周期
			int timeUnit = 8;

			// Field time in ns, minus the preset scaled by 1000, is divided by the per-field cycle
			// count and then by 8. The return turns that period back into a frequency rounded to
			// two decimals. It reads _shiftNumPerSubField and _scanCount, so SetPreNumer must have
			// run.
			double DCLK = (Math.Pow(10.0, 9.0) / filedRate - blankOptPreSet) / (49 + 5 * _shiftNumPerSubField + 16 * _scanCount * _shiftNumPerSubField + _scanCount * 2 + 2) / timeUnit;

			return Math.Round(1 / (DCLK * 8) * 1000, 2);
		}

		public ushort GetOeScanExternTime(float vsFreq)
		{
			float element10 = GetT1(vsFreq);

			// Integer part of T1 times the unit cycle; T1 of 3.4 with cycle 8 gives 24.
			int element11 = (int)Math.Floor(element10);

			return (ushort)(element11 * _dclkUnitCycle);
		}

		public ushort GetOeRefExternTime(float vsFreq)
		{
			float element10 = GetT1(vsFreq);

			int element11 = (int)Math.Floor(element10);

			// Fractional part of T1 spread over the scans: 0.4 × 32 scans floors to 12, times
			// cycle 8 gives 96.
			float element12 = element10 - element11;
			float element13 = element12 * _scanCount;
			int element14 = (int)Math.Floor(element13);
			return (ushort)(element14 * _dclkUnitCycle);
		}

		public float GetT1(float vsFreq)
		{
			//亮灯大类需要计算一个OE位置(OeRefExternTime和OeScanExternTime ;  然后设置registerIndex105和106	
			float element1 = 125f * (vsFreq- _fieldWaitTime) * 1000;

			float element2 = 21 * _dclkUnitCycle;

			float element3 = (_blackingTime + (long)_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan) * _dclkUnitCycle;

			float element4 = 2 * _dclkUnitCycle;

			try
			{
				// Field time left after the 21-cycle overhead and every refresh's scans (blank
				// plus total GCLK units, plus 2 cycles), divided per scan, per refresh and per
				// unit cycle. It reads TotalGclkUintCountPerScan from the card.
				float T1 = (element1 - element2 - (element3 * _scanCount + element4) * _refNumPerVs) / (_scanCount * _refNumPerVs * _dclkUnitCycle);
				return T1;
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(new MsgInfo { Caption = "ICND2055_ND 公式计算异常", Content = "Function = GetT1, ex = $" + ex.StackTrace });
				return 0;
			}
		}

		public int GetLineOpUnitNumPerScan(ReceiverCard receiverCard)
        {
            try
            {
                int BlankTime_cycle = (int)Math.Ceiling((double)(receiverCard.ConstData.DecodeParamCBB.BlankTime) / receiverCard.ConstData.CapabilityParam.DclkUnitCycle);        //空点时间
                // Blank time in unit cycles minus (3 + floor(4 / PMN)), with a floor of 2; 13 − (3
                // + 8) gives 2 when PMN is 0.5.
                int opeat =(int)( BlankTime_cycle -( 3+Math.Floor( 4/GetPMN(receiverCard))));      //opeat clk个数
                opeat = opeat >= 2 ? opeat : 2;
                return opeat;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo { Caption = "公式计算异常", Content = "Function = GetLineOpUnitNumPerScan, ex = $" + ex.StackTrace });
                return 0;
            }

        }

		#endregion

		#region interface 实现
		public object UpdateCapability<T>(params object[] param)
		{

			// The caller must pass the card and the frequency; fewer than two arguments logs the
			// error and returns null.
			if (param == null || param.Length < 2)
			{
				LogHelper.WriteLog(new MsgInfo { Caption = "ICND2055_ND传参错误", Content = "Function = UpdateCapability" });
				return null;
			}

			_receiverCard = (ReceiverCard)param[0];

			// Unboxing with (float) requires param[1] to be a boxed float; a boxed double or int
			// throws InvalidCastException.
			float vsFreq = (float)param[1];
			SetPreNumer(_receiverCard, vsFreq);


			// The helper's shift count replaces the value from SetPreNumer. It is written back
			// before total units are computed, because that calculation uses it.
			_shiftNumPerSubField = ChipCommon.Helper.ChipCaculatorHelper.GetShiftUnitCount(_receiverCard);
			_receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint)_shiftNumPerSubField;
			_receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)GetTotalUnitNumPerSubfield();
			_maxUnitNumPerScan = _totalUnitNumPerSubField - 3;

			// _R must be cached before the two GCLK methods that divide by it.
			_R = GetPMN(_receiverCard);
			_gclkNumPerScan = GetGclkNumPerScanfloat(_receiverCard);
			_receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)GetGclkUnitNumPerScan(_receiverCard);
			// Uses _gclkUnitNumPerScan from the previous line. It sets _refNumPerVs, which the
			// total-GCLK, efficiency and gray-depth steps then read.
			_receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)GetRefNumPerVs(_receiverCard);

			
			_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)GetTotalGclkUnitNumPerScan();
			_receiverCard.ConstData.CapabilityParam.BrightEfficiency = GetBrightEfficiency();
			_receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)GetGrayDepth(_receiverCard);

			_receiverCard.ConstData.CapabilityParam.GclkUnitCycle = _receiverCard.ConstData.CapabilityParam.DclkUnitCycle;

			// The OE times come from T1, which reads the TotalGclkUintCountPerScan written above,
			// and the field period is passed in as the frequency argument.
			if (ConstFunctionList.Instance.IsSupportScanP615)
			{
				_receiverCard.ConstData.CapabilityParam.OeScanExternTime = GetOeScanExternTime(_fieldPeriod);
				_receiverCard.ConstData.CapabilityParam.OeRefExternTime = GetOeRefExternTime(_fieldPeriod);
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

		/// <summary>
		/// Truncates the float per-scan count, so this also depends on _R being cached.
		/// </summary>
		int ICommonCaculator.GetGclkNumPerScan(ReceiverCard receiverCard)
		{
			return (int)GetGclkNumPerScanfloat(receiverCard);
		}
		#endregion
	}
}
