/*
 * Estimates ICND3069_ND display timing for a given field frequency and writes the results into the
 * receiver card's CapabilityParam. UpdateCapability is the entry point. SetPreNumer first caches
 * card values such as scan count, DCLK unit cycle and blank time in fields. Each Get method then
 * reads those fields and the results left by earlier steps, so the call order inside
 * UpdateCapability is required. Most counts come from bit fields of ChipRegisterGroups, using the
 * red, green and blue values separately or the red value alone.
 */
using System;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Common.Log;
using Common.Params;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;

namespace Chip_ICND3069_ND_Pro.SupportFrequency2_1
{
	/// <summary>
	/// Chip_ICND3069_ND计算器
	/// </summary>
	class Chip_ICND3069_ND_Caculator : IUpdateCapability, ICommonCaculator
	{
		#region 成员

		/// <summary>
		/// 接受卡
		/// </summary>
		private ReceiverCard _receiverCard;

		/// <summary>
		/// DclkUnitCycle
		/// </summary>
		private byte _dclkUnitCycle = 0;

		/// <summary>
		/// 扫描数
		/// </summary>
		private int _scanCount = 0;

		/// <summary>
		/// 场频周期
		/// </summary>
		private float _fieldPeriod = 0;

		/// <summary>
		/// 场等待时间
		/// </summary>
		private float _fieldWaitTime;

		/// <summary>
		/// 分频比
		/// </summary>
		private float _R;

		/// <summary>
		/// REF次数
		/// </summary>
		private int _refNumPerVs = 0;

		/// <summary>
		/// 移位周期
		/// </summary>
		private int _shiftNumPerSubField = 0;

		/// <summary>
		/// GCLK次数
		/// 每次REF的时间 = gclkNumPerRef * gclk period
		/// 计算公式的时间 = gclkNumPerRef/dclk period
		/// 存在误差
		/// </summary>
		protected float _gclkNumPerScan = 0;

		/// <summary>
		/// 每帧降低的GCLK数量
		/// </summary>
		protected int _gclkNumPerRef = 0;

		/// <summary>
		/// GCLK个数和2，21Multiple计算用
		/// 以最小单位GCLK个数
		/// </summary>
		private int _blackingTime = 0;

		/// <summary>
		/// BlankOptPreSet
		/// </summary>
		protected float _blankOptPreSet = 0;

		/// <summary>
		/// 消隐操作所占用GCLK个数
		/// </summary>
		private int _lineOpUnitNumPerScan = 0;

		/// <summary>
		/// 小REF次数
		/// </summary>
		public int LittleRefNumPerVs => _littleRefNumPerVs;

		/// <summary>
		/// 总子场GCLK数
		/// </summary>
		protected int _totalUnitNumPerSubField = 0;

		/// <summary>
		/// 每扫GCLK个数
		/// </summary>
		protected int _gclkUnitNumPerScan = 0;

		/// <summary>
		/// 每扫能显示最大单位个数
		/// </summary>
		protected int _maxUnitNumPerScan = 0;

		#endregion

		/// <summary>
		/// 小REF次数
		/// </summary>
		private int _littleRefNumPerVs = 0;

		/// <summary>
		/// 计算前置条件
		/// </summary>
		/// <param name="scanBdProperty"></param>
		/// <param name="vsFreq"></param>
		public void SetPreNumer(ReceiverCard scanBdProperty, float vsFreq)
		{
			// With no card or no module info, the cached fields keep their previous values.
			if (scanBdProperty == null || scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos == null || scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos.Length == 0)
			{
				return;
			}

			this._receiverCard = scanBdProperty;

			// The field wait time is fixed at 0.1 and is subtracted from the field period in the
			// frame-time formulas.
			this._fieldWaitTime = 0.1f;
				
			this._shiftNumPerSubField = (int)scanBdProperty.ConstData.CapabilityParam.ShiftUnitCount;

			// 60 gives 1000 / 60 ≈ 16.667.
			this._fieldPeriod = 1000f / vsFreq;

			this._scanCount = (int)scanBdProperty.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;//N扫个数

			this._dclkUnitCycle = (byte)scanBdProperty.ConstData.CapabilityParam.DclkUnitCycle;//DCLK个数

			this._refNumPerVs = (int)scanBdProperty.ConstData.CapabilityParam.RefNumPerVs;//Ref个数

			// Rounded up: a blank time of 100 with a cycle of 8 gives 13. GetT1 adds this to the
			// per-scan GCLK total.
			_blackingTime = (int)Math.Ceiling(scanBdProperty.ConstData.DecodeParamCBB.BlankTime / (double)_dclkUnitCycle);////消隐时间

			// Scaled down by 1000 here so it can be subtracted from _fieldPeriod. GetDclkFreMin
			// instead multiplies the raw card value by 1000.
			this._blankOptPreSet = scanBdProperty.ConstData.CapabilityParam.BlankOptPreSet/1000f;

			//2020.11.30 更新公式计算GCLK最小单位个数
			_lineOpUnitNumPerScan = GetLineOpUnitNumPerScan(_receiverCard);
		}

		/// <summary>
		/// 亮度效率
		/// </summary>
		/// <returns></returns>
		public float GetBrightEfficiency()
		{
			// Uses _gclkNumPerScan and _refNumPerVs, so UpdateCapability must already have
			// computed both.
			return (float)((_gclkNumPerScan * _scanCount * _refNumPerVs * 8 * _dclkUnitCycle) / (_fieldPeriod * Math.Pow(10, 6)));
		}

		public float GetGclkNumPerScanfloat(ReceiverCard receiverCard)
		{
			// A 10-bit count: bits 7..6 of group 12 red are the high two bits above the byte from
			// group 5 red, so 1 and 0x20 give 256 + 32 = 288. The count is divided by _R, which
			// UpdateCapability sets first.
			return (((int)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[12].Red, 7, 6) << 8) + (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0))/ _R);
		}

		public int GetGclkUnitNumPerScan(ReceiverCard receiverCard)
		{
			// 获取个数
			int tRR_flat = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[12].Red, 5, 0);
			int gclkR = (int)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[12].Red, 7, 6) << 8) + (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0);
			int offA1R = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[6].Red, 5, 0);
			int gclkA1R = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[13].Red, 5, 0);
			int gclkA2R = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[11].Red, 5, 0);

			int tGG_flat = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[12].Green, 5, 0);
			int gclkG = (int)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[12].Green, 7, 6) << 8) + (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Green, 7, 0);
			int offA1G = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[6].Green, 5, 0);
			int gclkA1G = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[13].Green, 5, 0);
			int gclkA2G = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[11].Green, 5, 0);

			int tBB_flat = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[12].Blue, 5, 0);
			int gclkB = (int)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[12].Blue, 7, 6) << 8) + (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Blue, 7, 0);
			int offA1B = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[6].Blue, 5, 0);
			int gclkA1B = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[13].Blue, 5, 0);
			int gclkA2B = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[11].Blue, 5, 0);

			// Each channel adds the fixed 4 and 2 to its five fields, divides by the ratio, adds
			// 1, rounds up and adds 3. A sum of 296 with _R = 2 gives ceil(149) + 3 = 152, and the
			// largest of the three channels wins.
			int iR = (int)Math.Ceiling((4 + tRR_flat + gclkR + offA1R + gclkA1R + gclkA2R + 2) / _R + 1) + 3;
			int iG = (int)Math.Ceiling((4 + tGG_flat + gclkG + offA1G + gclkA1G + gclkA2G + 2) / _R + 1) + 3;
			int iB = (int)Math.Ceiling((4 + tBB_flat + gclkB + offA1B + gclkA1B + gclkA2B + 2) / _R + 1) + 3;

			_gclkUnitNumPerScan = Math.Max(Math.Max(iR, iG), iB);

			return _gclkUnitNumPerScan;
		}

		/// <summary>
		/// 灰度等级
		/// </summary>
		/// <param name="receiverCard"></param>
		/// <returns></returns>
		public byte GetGrayDepth(ReceiverCard receiverCard)
		{
			// (little REF count + 1) × the 10-bit red GCLK count × 2 to the power of bits 7..6 of
			// group 11 red, minus 1. For example, 64 × 128 × 1 − 1 = 8191. GetRefNumPerVs sets
			// _littleRefNumPerVs, so it must run first.
			var iTemp = (_littleRefNumPerVs + 1) * ((int)(UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[12].Red, 7, 6) << 8) + (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[5].Red, 7, 0)) * (int)Math.Pow(2, (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[11].Red, 7, 6)) - 1;
			// Capped before both the depth lookup and the MaxGamma write.
			iTemp = iTemp > 65535 ? 65535 : iTemp;

			int iGray;
			// Depth is the smallest n with iTemp ≤ 2^n − 1, with a floor of 11: 8191 gives 13 and
			// 8192 gives 14.
			if (iTemp <= 2047)
			{
				iGray = 11;
			}
			else if (iTemp <= 4095)
			{
				iGray = 12;
			}
			else if (iTemp <= 8191)
			{
				iGray = 13;
			}
			else if (iTemp <= 16383)
			{
				iGray = 14;
			}
			else if (iTemp <= 32767)
			{
				iGray = 15;
			}
			else if (iTemp <= 65535)
			{
				iGray = 16;
			}
			else
			{
				iGray = 16;
			}

			receiverCard.ConstData.CapabilityParam.MaxGamma = (uint)iTemp;

			return (byte)iGray;
		}

		/// <summary>
		/// 计算ref个数
		/// </summary>
		/// <param name="receiverCard"></param>
		/// <returns></returns>
		public int GetRefNumPerVs(ReceiverCard receiverCard)
		{
			try
			{
				// At 60 Hz with no preset: (16.667 − 0.1) × 125 × 1000 ≈ 2,070,833.
				var formula_T = 125 * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000;//场频周期 = 125*(1/场频-BlankOpt高低-field等待)*1000

				var formula_t1Reset = (19 * _dclkUnitCycle) + (2 * _dclkUnitCycle);//列复位 = 19*DCLK个数+2个最小复位周期

				var formula_t1Line = (_gclkUnitNumPerScan + _lineOpUnitNumPerScan) * _dclkUnitCycle;//lineGClk个数 = GclkCountPerScan + _lineOpUnitNumPerScan
				var formula_t1 = 2 * _dclkUnitCycle;

				// Truncated: with a DCLK cycle of 8, 152 GCLK units, 6 line-op units and 32 scans,
				// (2,070,833 − 168) / (158 × 8 × 32 + 16) ≈ 51.17, which gives 51.
				_refNumPerVs = (int)((formula_T - formula_t1Reset) / (formula_t1Line * _scanCount + formula_t1));//REF次数 = (场频周期-列复位)/(Line周期*扫描数+t1)

				// The two flags test the same pair of bits with opposite values, so at most one of
				// them is true.
				var IsSupport512 = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[38].Red, 0, 0) == 1 && UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[18].Red, 7, 7) == 0;//是否特殊项目

				var Is14s1024 = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[38].Red, 0, 0) == 0 && UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[18].Red, 7, 7) == 1;//是否14s1024项目

				if (IsSupport512)
				{
					_refNumPerVs = _refNumPerVs > 512 ? 512 : _refNumPerVs;

					// 512 mode keeps the REF count even: 301 becomes 300, and both 300 and 301
					// give a little REF count of 149.
					if (_refNumPerVs % 2 == 0)
					{
						_littleRefNumPerVs = _refNumPerVs / 2 - 1;
					}
					else
					{
						_littleRefNumPerVs = (_refNumPerVs - 1) / 2 - 1;
						_refNumPerVs--;
					}
				}
				else
				{
					//I版本14s1024例外
					_refNumPerVs = _refNumPerVs > 256 ? 256 : _refNumPerVs;
					// Outside 512 mode the count is capped at 256. The little count is one less,
					// or two less when the 14s1024 flag is set, so 51 gives 50 or 49.
					if (Is14s1024)
					{
						_littleRefNumPerVs = _refNumPerVs - 2;
					}
					else
					{
						_littleRefNumPerVs = _refNumPerVs - 1;
					}
				}

				// The value also stays in _refNumPerVs, which GetTotalGclkUnitNumPerScan and GetT1
				// divide by.
				return _refNumPerVs;
			}
			catch (DivideByZeroException ex)
			{
				LogHelper.WriteLog(new MsgInfo { Caption = "ICND3069_ND芯片计算参数错误", Content = "Function = GetRefNumPerVs, Exception=" + ex.StackTrace });
				return 0;
			}
		}

		/// <summary>
		/// 总GCLK个数(整屏)
		/// </summary>
		/// <returns></returns>
		public int GetTotalGclkUnitNumPerScan()
		{
			try
			{
				var formula_T = 125 * (_fieldPeriod - _blankOptPreSet - _fieldWaitTime) * 1000;//场频周期 = 125*(1/场频-BlankOpt高低-field等待)*1000

				var formula_t1Reset = 21 * _dclkUnitCycle;//列复位 = 19*DCLK个数+2个最小复位周期

				// Continuing the 51-REF example: ((2,070,665 / 51 − 16) / 32 / 8) − 6 ≈ 152.5,
				// truncated to 152. The result depends on _refNumPerVs, so GetRefNumPerVs must run
				// first.
				var formula_t1Scan = 2 * _dclkUnitCycle;

				//子场时间除扫描次数
				return (int)((((formula_T - formula_t1Reset) / _refNumPerVs - formula_t1Scan) / _scanCount / _dclkUnitCycle) - _lineOpUnitNumPerScan);
			}
			catch (DivideByZeroException ex)
			{
				LogHelper.WriteLog(new MsgInfo { Caption = "ICND3069_ND芯片计算参数错误", Content = "Function = GetTotalGclkUnitNumPerScan, Exception=" + ex.StackTrace });
				return 0;
			}
		}

		/// <summary>
		/// 计算子场数据个数
		/// </summary>
		/// <returns></returns>
		public int GetTotalUnitNumPerSubfield()
		{
			try
			{
				//201Frame时间 = 125*(1/VS Freq – field等待时间 201状态 )*1000

				var formula_T = 125 * (_fieldPeriod - _fieldWaitTime) * 1000;//场频周期 = 125*(1/场间隔-场等待)*1000

				var formula_t1Reset = (51 + (_shiftNumPerSubField * 5)) * _dclkUnitCycle;//列复位

				var twoOp = _dclkUnitCycle * 2;

				// At 60 Hz with one shift unit, a cycle of 8 and 32 scans: ((2,070,833 − 448) / 32
				// − 16) / 128 ≈ 505.3, which gives 505.
				_totalUnitNumPerSubField = (int)((((formula_T - formula_t1Reset) / _scanCount - (twoOp)) / (16 * _dclkUnitCycle)));

				return _totalUnitNumPerSubField;
			}
			catch (DivideByZeroException ex)
			{
				LogHelper.WriteLog(new MsgInfo { Caption = "ICND3069_ND芯片计算参数错误", Content = "Function = GetTotalUnitNumPerSubField, Exception=" + ex.StackTrace });
				return 0;
			}
		}

		/// <summary>
		/// 红绿蓝分频比(物理参数N/M)
		/// </summary>
		/// <param name="receiverCard"></param>
		/// <returns></returns>
		public static float GetPMN(ReceiverCard receiverCard)
		{
			//红色
			var R2Nr = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[3].Red, 4, 0);
			// Only the red channel's 5-bit N (group 3) and M (group 2) are read, so N = 8 and M =
			// 4 give 2.
			var R1Mr = (int)UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[2].Red, 4, 0);
			var redRatio = R2Nr / (float)R1Mr;

			return redRatio;
		}

		/// <summary>
		/// 红绿蓝分频比(物理参数N/M)
		/// </summary>
		/// <param name="receiverCard"></param>
		/// <param name="dclkFreq"></param>
		/// <returns></returns>
		public string GetGclkFreq(ReceiverCard receiverCard, float dclkFreq)
		{
			// A DCLK frequency of 25 with a ratio of 2 gives "50.00MHz".
			return (dclkFreq * GetPMN(receiverCard)).ToString("f2") + "MHz";
		}

		/// <summary>
		/// 红绿蓝分频比(物理参数N/M)
		/// </summary>
		/// <param name="receiverCard"></param>
		/// <param name="dclkFreq"></param>
		/// <returns></returns>
		public float GetGclkFreqNum(ReceiverCard receiverCard, float dclkFreq)
		{
			var value = dclkFreq * GetPMN(receiverCard);
			return value;
		}

		/// <summary>
		/// 获取Dclk频率最小值
		/// </summary>
		/// <param name="receiverCard"></param>
		/// <param name="filedRate"></param>
		/// <returns></returns>
		public double GetDclkFreMin(ReceiverCard receiverCard, float filedRate)
		{
			if (filedRate <= 0)
			{
				// A zero or negative rate falls back to 60.
				filedRate = 60.0f;
			}

			var preSetTime = receiverCard.ConstData.CapabilityParam.BlankOptPreSet*1000;
			var field = Math.Pow(10, 9) / filedRate;
			var time = 8;

			// Frame time minus the preset is divided by a cycle count built from the cached shift
			// and scan counts, then by 8. Those counts must already be set; with 1 shift unit and
			// 32 scans the count is 49 + 5 + 512 + 64 + 2 = 632.
			var dclkF = (field - preSetTime) / ((49 + (5 * _shiftNumPerSubField)) + (16 * _scanCount * _shiftNumPerSubField) + (_scanCount * 2) + 2) / time;

			return Math.Round((1 / (dclkF * 8)) * 1000, 2);
		}

		/// <summary>
		/// T1-lc,设置OE的时间
		/// 
		/// 公式OE-Scan Extern Time=(t1) ，OE-Ref Extern Time=((t1−⌊t1⌋)∗ScanCount) ，符号⌊x⌋表示小于或等于 x的最大整数 ，单位是GclkUnitCycle
		/// </summary>
		public ushort GetOeScanExternTime(float vsFreq)
		{
			//定义了扫描时间的t1
			var t1 = GetT1(vsFreq);

			// Whole part of t1 in DCLK cycles: t1 = 3.4 with a cycle of 8 gives 24.
			var a1 = (int)Math.Floor(t1);

			return (ushort)(a1 * _dclkUnitCycle);
		}

		public ushort GetOeRefExternTime(float vsFreq)
		{
			//定义了扫描时间的t1
			var t1 = GetT1(vsFreq);

			var a1 = (int)Math.Floor(t1);

			// The fractional part of t1 is multiplied by the scan count, floored, then scaled by
			// the cycle: 0.4 × 32 = 12.8, and 12 × 8 gives 96.
			var a2 = (t1 - a1) * _scanCount;

			var a3 = (int)Math.Floor(a2);

			return (ushort)(a3 * _dclkUnitCycle);
		}

		/// <summary>
		/// The argument is used as a period; UpdateCapability passes _fieldPeriod, which gives the
		/// same frame time as the other formulas. It reads TotalGclkUintCountPerScan from the card,
		/// which UpdateCapability writes before calling the OE methods.
		/// </summary>
		public float GetT1(float vsFreq)
		{
			////场频周期 = 125*(1/场频-field等待)*1000
			float formula_T = 125 * (vsFreq - _fieldWaitTime) * 1000;

			var formula_t1Reset = 21 * _dclkUnitCycle;//21次dclk

			float formula_t1Line = (_blackingTime + _receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan) * _dclkUnitCycle;////eoff 到 eon 的时间 = 消隐时间+总GCLK数， getStDataGetRefNumberPerV
			var formula_t1 = 2 * _dclkUnitCycle;// t1

			// t1 is the frame time left after the reset and all REF line periods, divided per
			// scan, per REF and per DCLK cycle. A negative leftover gives a negative t1.
			try
			{
				////OE-Ref Extern Time = (Field Period-t1reset-(t1line *scancount+ t1)*refnumpervs)/(scancount*refnumpervs*GClk) ，设置Shift 后，场频时间 × 降低 的比 例 ；实际应用上升，但如果其上升唯一存储在 11'b000_0000_0000，其将变成 11'b111_1111_1111，所以后续工作应限制此 值的上限。
				float ud_T1Time = (formula_T - formula_t1Reset - ((formula_t1Line * _scanCount + formula_t1) * _refNumPerVs)) / (_scanCount * _refNumPerVs * _dclkUnitCycle);

				return ud_T1Time;
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(new MsgInfo { Caption = "ICND3069_ND 公式计算异常", Content = "Function = GetT1, ex = $" + ex.StackTrace });
				return 0;
			}
		}

		/// <summary>
		/// 刷新一扫占用总GCLK数
		/// </summary>
		/// <param name="receiverCard"></param>
		/// <returns></returns>
		public int GetLineOpUnitNumPerScan(ReceiverCard receiverCard)
		{
			try
			{
				// The same rounded-up blank time as in SetPreNumer, read from the card again.
				int blankTime = (int)Math.Ceiling(receiverCard.ConstData.DecodeParamCBB.BlankTime / (double)(receiverCard.ConstData.CapabilityParam.DclkUnitCycle));
				//消隐时间减去行切换占用的GCLK数，最少2个
				var LineOpUnitNumPerScan = (int)(blankTime - (3 + Math.Floor(4 / GetPMN(receiverCard))));
				// Blank units minus 3 and floor(4 / ratio), never below 2. With 13 units, a ratio
				// of 1 gives 6 and a ratio of 2 gives 8; 5 units with a ratio of 1 gives 2.
				LineOpUnitNumPerScan = LineOpUnitNumPerScan >= 2 ? LineOpUnitNumPerScan : 2;
				return LineOpUnitNumPerScan;
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(new MsgInfo { Caption = "公式计算异常", Content = "Function = GetLineOpUnitNumPerScan, ex = $" + ex.StackTrace });
				return 0;
			}

		}

		/// <summary>
		/// 根据场频预估参数
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public object UpdateCapability<T>(params object[] param)
		{
			// Expects a ReceiverCard followed by a boxed float. Fewer than two arguments logs and
			// returns null; an argument of another type throws InvalidCastException.
			if (param == null || param.Length < 2)
			{
				LogHelper.WriteLog(new MsgInfo { Caption = "ICND3069_ND传参错误", Content = "Function = UpdateCapability" });
				return null;
			}

			_receiverCard = (ReceiverCard)param[0];
			var vsFreq = (float)param[1];

			//1, 设置计算所需的前置条件
			SetPreNumer(_receiverCard, vsFreq);

			//2，移位次数
			_shiftNumPerSubField = ChipCommon.Helper.ChipCaculatorHelper.GetShiftUnitCount(_receiverCard);
			// The helper's shift count replaces the value SetPreNumer read and is written back
			// before the sub-field total, which uses it.
			_receiverCard.ConstData.CapabilityParam.ShiftUnitCount = (uint)_shiftNumPerSubField;

			_receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)GetTotalUnitNumPerSubfield();

			// Must be set before GetGclkNumPerScanfloat and GetGclkUnitNumPerScan, which divide by
			// it.
			_R = GetPMN(_receiverCard);

			_gclkNumPerScan = GetGclkNumPerScanfloat(_receiverCard);

			// Needs the sub-field total computed two steps earlier: 505 gives 502.
			_maxUnitNumPerScan = _totalUnitNumPerSubField - 3;

			//3, 计算每扫GCLK个数
			_receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)GetGclkUnitNumPerScan(_receiverCard);

			//Lr,1帧能补的GCLK数
			_receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)GetRefNumPerVs(_receiverCard);
			//一个帧的gclk数量=原始的gclk数量－Ref的个数*n/扫描行数
			_receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)GetTotalGclkUnitNumPerScan();

			//4, 计算亮度效率
			_receiverCard.ConstData.CapabilityParam.BrightEfficiency = GetBrightEfficiency();
			//5, 计算格雷等级
			_receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)GetGrayDepth(_receiverCard);
			_receiverCard.ConstData.CapabilityParam.GclkUnitCycle = _receiverCard.ConstData.CapabilityParam.DclkUnitCycle;

			// The OE times need TotalGclkUintCountPerScan and the REF count set above. When
			// IsSupportScanP615 is off, the card keeps its earlier OE values.
			if (ConstFunctionList.Instance.IsSupportScanP615)
			{
				//6, OE_SCANT1-起始时间计
				_receiverCard.ConstData.CapabilityParam.OeScanExternTime = GetOeScanExternTime(_fieldPeriod);

				//7, OE_REFT2-起始时间计
				_receiverCard.ConstData.CapabilityParam.OeRefExternTime = GetOeRefExternTime(_fieldPeriod);
			}

			// Returns boxed true even when a Get method has logged an error and returned 0.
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
			// Truncated: 288 with _R = 2.5 gives 115.2, which is returned as 115.
			return (int)GetGclkNumPerScanfloat(receiverCard);
		}
	}
}
