/*
 * Chip plugin for the ICND3069_ND that adds chip-specific steps to the base chip lifecycle, all
 * working on the shared receiver card held in _receiverCard. It releases references held by
 * card-parameter entries and register view models, and copies one selected field-frequency
 * parameter to every entry. After the base class fills scan-board byte buffers, it patches fixed
 * offsets in them, and SetRegisterBadPoint chains those patches to build the display, bad-point
 * and power-on buffers in turn. The auto-set overrides run the base step first and then pass the
 * card to Chip_ICND3069_ND_AutoSetProperty.
 */
using System;

using ChipCommon;
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Model;
using Chip_ICND3069_ND_Pro.SmartSettings;
using Chip_ICND3069_ND_Pro.ExtendProperties;

using Common.Log;
using Common.Params;
using Common.Public.Enums;
using Common.SmartSetting.CommonData;

using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.SampleFrameWork.Common;
using Nova.SILayer.HardwareWrapper;
using ScanBoardAccessor;

namespace Chip_ICND3069_ND_Pro.SupportFrequency
{
	/// <summary>
	/// ICND3069_ND芯片插件（场频2.1）
	/// </summary>
	[ChipPlugin("ICND3069_ND", "1", true, "1.0.0.1", "222222"
, MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent"
, AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2"
, UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp"
, VsFreqVersion = FreVerionEnum.V2)]
	public class Chip_ICND3069_ND : ChipAbstract2<Chip_ICND3069_ND_Capability>, ICommunication2, ChipCommon.Interfaces.IConvertChipReadDataFromScanBoard, ICommonCbbInterface
	{
		/// <summary>
		/// The card in use, read by the overrides below.
		/// </summary>
		private ReceiverCard _receiverCard = Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance;

		public override float VsFreqVersion => 2.0f;

		#region smarter2.1 r3新增处理
		protected override void ClearCardParamReferences()
		{
			foreach (var item in CardParam)
			{
				item.ClearReferences();
			}

			base.ClearCardParamReferences();
		}

		protected override void ClearRegisterVMReferences()
		{
			// A null Register makes this comparison false, so nothing is cleared here. Entries
			// with no view, or whose DataContext is of another type, are skipped.
			if (Register?.Count > 0)
			{
				foreach (var item in Register)
				{
					// 确保DataContext是UC_ICND3069_ND_ExtendViewModel的实例
					if (item.UC_Resister?.DataContext is UC_ICND3069_ND_ExtendViewModel vm)
					{
						vm.ClearReferences();
					}
				}
			}

			base.ClearRegisterVMReferences();
		}

		public override void SynAllFreParam(ReceiverParamEnum paramEnum)
		{
			try
			{
				//从暂存修改场频编辑器不需要同步
				if (Common.Params.ConstValue.Instance.IsEditing)
					return;

				// For the four listed parameters, the selected entry's value is copied to every
				// entry. Any other enum value skips the copy but is still saved and recalculated
				// below.
				switch (paramEnum)
				{
					//消隐时间
					case ReceiverParamEnum.BlankTime:
						CardParam.ForEach(x => x.BlankTime = CardParam[SelectIndex].BlankTime);
						break;

					case ReceiverParamEnum.RowChangePointStartLab:
						CardParam.ForEach(x => x.BalnkStartTimecbb = CardParam[SelectIndex].BalnkStartTimecbb);
						break;

					case ReceiverParamEnum.RowChangPointEndLab:
						CardParam.ForEach(x => x.RowChangPointEndLabCbb = CardParam[SelectIndex].RowChangPointEndLabCbb);
						break;

					case ReceiverParamEnum.RowCtrlEnd:
						CardParam.ForEach(x => x.RowCtrlEndCbb = CardParam[SelectIndex].RowCtrlEndCbb);
						break;
				}

				// Only the selected entry is saved to the card and recalculated. An out-of-range
				// SelectIndex throws and is logged by the catch below, so the caller never sees
				// it.
				CardParam[SelectIndex].SaveUIParamToReceiverCard();
				CardParam[SelectIndex].UpdateCapability(-1f);
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(new MsgInfo { Caption = "ICND3069_ND场频2.1更新参数同步异常=>SynAllFreParam", Content = ex.Message });
			}
		}

		/// <summary>
		/// The base class fills the buffer first, so the two bytes set here win. A null buffer, or
		/// one shorter than 512 bytes, keeps only the base changes.
		/// </summary>
		public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
		{
			//首先调用父类的实现
			base.IReplace02Address(ref data, isSmartMode);

			// 至少要确保能够访问到索引425和索引493
			if (data == null || data.Length < 512)
			{
				return;
			}

			// 进行特定的替换逻辑
			data[425] = (byte)(UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[18].Red, 1, 1) == 1 ? 0x55 : 0x54);
			data[493] = 1;
		}

		public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
		{
			// Unlike IReplace02Address, the length check comes first, so a buffer under 1024 bytes
			// is not changed by the base class either.
			if (data == null || data.Length < 1024)
			{
				return;
			}

			//首先调用父类的实现
			base.IReplacecbbAddress(data, isSmartMode);
			ChipHelper.IReplacecbbData(data, _receiverCard);
		}

		private void IReplacecbbBadPoint(byte[] data)
		{
			((ChipAbstract<Chip_ICND3069_ND_Capability>)this).IReplacecbbAddress(data, false);

			// Blank time in DCLK units, rounded up: 100 with a cycle of 8 gives ceil(12.5) = 13.
			// It is written little-endian into bytes 64 and 65, so 300 becomes 0x2C then 0x01, and
			// only the low 16 bits are kept.
			int iBlankTime = (int)Math.Ceiling(_receiverCard.ConstData.DecodeParamCBB.BlankTime / (double)(_receiverCard.ConstData.CapabilityParam.DclkUnitCycle));
			data[64] = (byte)iBlankTime;
			data[65] = (byte)(iBlankTime >> 8);
			data[123] = 0x12;
		}

		private void IReplacecbbPowerOn(byte[] data)
		{
			((ChipAbstract<Chip_ICND3069_ND_Capability>)this).IReplacecbbAddress(data, false);
			data[56] = 0x60;
		}

		//这里为初始化的时候生成FE4C04三个组件的数据，已经代入了坏点检测1的值
		public void SetRegisterBadPoint(bool isSmartMode = false)
		{
			//智能设置 坏点只需要st写入，此处只获取st数据
			_receiverCard.ConstData.ChipRegisterBadPoint = WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups, 18);
			// These register updates run before any buffer is generated, so the ScanboardCbbData
			// calls below see the card in this state.
			ChipHelper.SetBadPointRegiser(_receiverCard);

			_receiverCard.Scanboard02Info.SendDataDisplay = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
			((ChipAbstract<Chip_ICND3069_ND_Capability>)this).IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataDisplay, false);
			_receiverCard.Scanboard02Info.SendDataBadPoint = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
			IReplacecbbBadPoint(_receiverCard.Scanboard02Info.SendDataBadPoint);

			// The full register set is copied into ChipRegisterLatPower only after the display and
			// bad-point buffers are stored, just before the power-on buffer is generated.
			_receiverCard.ConstData.ChipRegisterLatPower = WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups);
			_receiverCard.Scanboard02Info.SendDataPowerOn = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
			IReplacecbbPowerOn(_receiverCard.Scanboard02Info.SendDataPowerOn);
		}

		public override bool FilledModuleInfoToScanBoardProperty()
		{
			// If the base step fails, the chip-specific fill is skipped and false is returned.
			if (!base.FilledModuleInfoToScanBoardProperty())
				return false;

			return Chip_ICND3069_ND_AutoSetProperty.FilledModuleInfoToScanBoardProperty(_receiverCard);
		}

		public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
		{
			// Returns true whatever the base step returns, and the chip-specific update runs after
			// it in every case.
			base.UpdateScanBoardParamAfterScanSetting(param);

			Chip_ICND3069_ND_AutoSetProperty.UpdateScanBoardParamAfterScanSetting(_receiverCard);

			return true;
		}

		public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
		{
			base.UpdateScanBoardParamAfterDistributionFinish(param);

			Chip_ICND3069_ND_AutoSetProperty.UpdateScanBoardParamAfterDistributionFinish(_receiverCard);
			return true;
		}

		public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
		{
			// Works on the card passed in, not on _receiverCard.
			base.UpdateScanParamBeforeReturnScanSetting(card);

			Chip_ICND3069_ND_AutoSetProperty.UpdateScanParamBeforeReturnScanSetting(card);
		}
		#endregion
	}
}
