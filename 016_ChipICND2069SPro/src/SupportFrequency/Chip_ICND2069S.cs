/*
 * Sets up the ICND2069S chip plugin: it fills capability values on a shared receiver card, builds
 * alternate register sets, and overwrites fixed byte offsets in the scan-board packets the base
 * class produces. Each override calls its base method first. It then has a
 * Chip_ICND2069S_Caculator recompute capability values on _receiverCard, writes the scan type into
 * register group 0 through SetReceiverCardToRegisters, and calls CardParam[0].Set0x03ToGrayDepth.
 * SetRegisterBadPoint builds the bad-point, latch-power and point-detect register copies and three
 * send buffers, each taken from ScanboardCbbData and then patched by IReplacecbbAddress and, for
 * point detection, IReplacecbbPointDtect. Most methods read and write the singleton-backed
 * _receiverCard rather than a card argument, so that card, CardParam and Register must be filled
 * before these calls.
 */
using System;

using ChipCommon.Enums;
using Nova.SILayer.HardwareWrapper;
using ScanBoardAccessor._2069;
using ChipCommon.Attributes;
using Common.Log;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.DMLayer.Object.Cabinet;
using Nova.DMLayer.Object.ScanBoard;
using Nova.DMLayer.Object.RegValue;
using ChipCommon.Model;
using Common.Public.Enums;
using Nova.SampleFrameWork.Common;
using ChipCommon.Interfaces;
using ScanBoardAccessor;
using Common.SmartSetting.CommonData;
using Common.Params;
using Chip_ICND2069S_Pro.ExtendProperties;
using Chip_ICND2069S_Pro.SupportFrequency2_1;
using Nova.PDLayer.Plugins.ChipCommon;
namespace Chip_ICND2069S_Pro.SupportFrequency
{
    /// <summary>
    /// Registers the plugin through ChipPluginAttribute under chip name ICND2069S, giving
    /// assembly-qualified type names for the main UI, the add-frequency dialog and the capability
    /// updater. The class derives from ChipAbstract2 with Chip_ICND2069S_Capability as the
    /// per-entry parameter type used by CardParam.
    /// </summary>
    [ChipPluginAttribute("ICND2069S", "1", true, "1.0.0.1", "222222", MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent", AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2", UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp", VsFreqVersion = FreVerionEnum.FrequencyVersion2_0)]
    public class Chip_ICND2069S : ChipAbstract2<Chip_ICND2069S_Capability>, ICommunication2, IConvertChipReadDataFromScanBoard, ICommonCbbInterface
    {
        /// <summary>
        /// Read once from the CommonConstValue singleton when the plugin object is created. Any
        /// method that changes this card changes the shared instance, not a copy.
        /// </summary>
        private ReceiverCard _receiverCard = Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance;

        /// <summary>
        /// Reports version 2 as a float, in line with VsFreqVersion = FrequencyVersion2_0 in the
        /// attribute above.
        /// </summary>
        public override float VsFreqVersion => 2f;

        #region  重写基类方法-AllChipCommon

        /// <summary>
        /// Each capability entry drops its own references first, and only then does the base method
        /// run. This happens even when CardParam is empty, in which case only the base step does
        /// anything.
        /// </summary>
        protected override void ClearCardParamReferences()
        {
            foreach (var capability in CardParam)
            {
                capability.ClearReferences();
            }
            base.ClearCardParamReferences();
        }

        /// <summary>
        /// Only registers whose control has a UC_ICND2069S_ExtendViewModel as DataContext are
        /// cleared here. Controls with other view models, or no control at all, are skipped. A null
        /// or empty Register still reaches the base call.
        /// </summary>
        protected override void ClearRegisterVMReferences()
        {
            if (Register?.Count > 0)
            {
                foreach (var model in Register)
                {
                    if (model.UC_Resister?.DataContext is UC_ICND2069S_ExtendViewModel extendViewModel)
                    {
                        extendViewModel.ClearReferences();
                    }
                }
            }
            base.ClearRegisterVMReferences();
        }

        /// <summary>
        /// Copies one field from the selected entry to every entry. For example, with SelectIndex 2
        /// and BlankTime, each entry's BlankTime becomes CardParam[2].BlankTime. Enum values not
        /// listed copy nothing but still reach the save and update steps. Any exception, such as
        /// SelectIndex being out of range, is logged as a warning and not rethrown.
        /// </summary>
        public override void SynAllFreParam(ReceiverParamEnum paramEnum)
        {
            try
            {
                // While ConstValue.Instance.IsEditing is set, nothing is copied, saved or
                // recalculated.
                if (ConstValue.Instance.IsEditing)
                {
                    return;
                }
                switch (paramEnum)
                {
                    case ReceiverParamEnum.BlankTime:
                        CardParam.ForEach(x => x.BlankTime = CardParam[SelectIndex].BlankTime);
                        break;
                    case ReceiverParamEnum.BalnkStartTimecbb:
                        CardParam.ForEach(x => x.BalnkStartTimecbb = CardParam[SelectIndex].BalnkStartTimecbb);
                        break;
                    case ReceiverParamEnum.RowChangPointEndLabCbb:
                        CardParam.ForEach(x => x.RowChangPointEndLabCbb = CardParam[SelectIndex].RowChangPointEndLabCbb);
                        break;
                    case ReceiverParamEnum.RowCtrlEndCbb:
                        CardParam.ForEach(x => x.RowCtrlEndCbb = CardParam[SelectIndex].RowCtrlEndCbb);
                        break;

                }
                // Only the selected entry is written to the receiver card and has
                // UpdateCapability(-1) run. The other entries hold the copied value in memory
                // only.
                CardParam[SelectIndex].SaveUIParamToReceiverCard();
                CardParam[SelectIndex].UpdateCapability(-1);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "ICND2069S场频2.1更新参数同步异常=>SynAllFreParam",
                    Content = ex.Message,
                    ErrLevel = ErrLevel.Warn
                });
            }
        }

        /// <summary>
        /// The base rewrite runs first, and this override then patches three spots on top of it. If
        /// the buffer is shorter than 512 bytes, it keeps exactly what the base produced.
        /// </summary>
        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            base.IReplace02Address(ref data, isSmartMode);
            if (data == null || data.Length < 512)
            {
                return;
            }
            // Smart mode alone sets bytes 260 and 261. Outside smart mode those bytes keep the
            // base values.
            if (isSmartMode)
            {
                data[260] = 0x01;
                data[261] = 0x00;
            }
            data[402] = 0x12;
            // The byte depends on bit 1 of register group 20 Red. For example, Red = 0x0002 gives
            // GetBitsValue(...,1,1) = 1 and so 0x55, while Red = 0x0001 gives 0 and so 0x54.
            data[425] = (byte)(UIntOperation.GetBitsValue(this._receiverCard.ConstData.ChipRegisterGroups[20].Red, 1, 1) == 1
                        ? 0x55
                        : 0x54);
        }

        /// <summary>
        /// The length check comes before the base call here, so a null or short buffer (under 1024
        /// bytes) gets no base rewrite either. This differs from IReplace02Address. Multi-byte
        /// values below are stored low byte first: ShiftUnitCount 320 (0x0140) gives data[62] =
        /// 0x40 and data[63] = 0x01.
        /// </summary>
        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
            if (data == null || data.Length < 1024)
            {
                return;
            }
            base.IReplacecbbAddress(data, isSmartMode);
            // A fresh calculator is made on each call. GetLineOpUnitNumPerScan is called four
            // times on the card, and its value goes into two byte pairs (93–94 and 105–106).
            var calculator2 = new Chip_ICND2069S_Caculator();
            data[56] = 0x4A;
            data[57] = 0x11;
            data[62] = (byte)this._receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            data[63] = (byte)(this._receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            // The blank time is stored in DCLK units using integer division, which drops the
            // remainder. For example, BlankTime 100 with DclkUnitCycle 8 gives 12, so data[64] =
            // 12 and data[65] = 0. DclkUnitCycle must be nonzero.
            data[64] = (byte)(this._receiverCard.ConstData.DecodeParamCBB.BlankTime /
                              this._receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            data[65] = (byte)((this._receiverCard.ConstData.DecodeParamCBB.BlankTime /
                               this._receiverCard.ConstData.CapabilityParam.DclkUnitCycle) >> 8);

            #region 地址036-038
            //预充地址
            data[76] = (byte)this._receiverCard.ConstData.CapabilityParam.ShiftUnitCount;
            // The same ShiftUnitCount is written again at offsets 76–77, low byte first.
            data[77] = (byte)(this._receiverCard.ConstData.CapabilityParam.ShiftUnitCount >> 8);
            #endregion
            // The 16-bit total GCLK count per scan is stored here and again at 111–112.
            // FilledModuleInfoToScanBoardProperty computes it as a ushort, so it always fits in
            // two bytes.
            data[91] = (byte)this._receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan;
            data[92] = (byte)(this._receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);
            //行变化点消隐
            data[93] = (byte)calculator2.GetLineOpUnitNumPerScan(this._receiverCard);
            data[94] = (byte)(calculator2.GetLineOpUnitNumPerScan(this._receiverCard) >> 8);
            data[105] = (byte)calculator2.GetLineOpUnitNumPerScan(this._receiverCard);
            data[106] = (byte)(calculator2.GetLineOpUnitNumPerScan(this._receiverCard) >> 8);
            data[111] = (byte)this._receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan;
            data[112] = (byte)(this._receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan >> 8);
            data[123] = 0x4A;
            data[134] = 1;
            // Only the low 8 bits of DclkUnitCycle minus DclkPhase are kept. For example, a cycle
            // of 10 and phase of 3 store 7.
            data[138] = (byte)(this._receiverCard.ConstData.CapabilityParam.DclkUnitCycle - this._receiverCard.ConstData.CapabilityParam.DclkPhase);
            data[140] = 0x07;
            // Offsets 161 through 169 are forced to zero after the base fill, whatever the base
            // wrote there.
            data[161] = 00;//总数据单元行数只有低8位
            data[164] = 00;//频模块每扫内数据单元数+辅助数据单元数+状态数据单元数=3912
            data[165] = 00;
            data[166] = 00;//频模块每扫内数据单元数+辅助数据单元数+状态数据单元数=3912
            data[167] = 00;
            data[168] = 00;//寄存器地址字节数为0
            data[169] = 00;//寄存器单元数
        }

        /// <summary>
        /// Gives every register view model the full Register list through
        /// IChipCurrentGain.ListTransfer. Entries without a control are skipped. The cast requires
        /// each existing control's DataContext to implement IChipCurrentGain.
        /// </summary>
        public void UpdateGrainSync()
        {
            if (Register == null)
            {
                return;
            }
            for (var i = 0; i < Register.Count; i++)
            {
                var item1 = Register[i];
                if (item1.UC_Resister != null)
                {
                    ((IChipCurrentGain)item1.UC_Resister.DataContext).ListTransfer = Register;
                }
            }
        }
        /// <summary>
        /// Parsing is handed to AnalysisChipRelatedDataV2_1, which takes the card by ref.
        /// Blackfield is updated only if the card is not null after that call, and it takes
        /// BlankOptPreSet truncated to int.
        /// </summary>
        public override void AnalysisChipRelatedData(CabinetConvertHelper.RecviverCardReadParam readScanBoardParam, ref ReceiverCard card)
        {
            AnalysisChipRelatedDataV2_1(readScanBoardParam, ref card);
            if (card != null)
            {
                Blackfield = (int)card.ConstData.CapabilityParam.BlankOptPreSet;
            }
        }

        /// <summary>
        /// After the base save, RefNumPerVs is rebuilt from bits 6..0 of register group 1 Red plus
        /// one, so it ranges from 1 to 128. For example, Red = 0x45 gives 69 + 1 = 70.
        /// </summary>
        public override void SaveRegisterDataToReceiver(ReceiverCard receiverCard, int selectIndex = -1)
        {
            base.SaveRegisterDataToReceiver(receiverCard, selectIndex);
            receiverCard.ConstData.CapabilityParam.RefNumPerVs = UIntOperation.GetBitsValue(receiverCard.ConstData.ChipRegisterGroups[1].Red, 6, 0) + 1;
        }

        #endregion

        #region  客制化方法-Add

        // 设置RegisterBadPoint寄存器为显示模式下保存的参数，后续在获取IReplacecbbAddress发送包的时候更新
        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            // The four config-register arrays get the same fixed defaults that
            // FilledModuleInfoToScanBoardProperty and UpdateScanBoardParamAfterDistributionFinish
            // assign. This happens before any send buffer is built.
            this._receiverCard.Scanboard02Info.FirstConfigRegister = (short[])new short[] { 0xAA, 0xAA, 0xAA, 0x00 };
            this._receiverCard.Scanboard02Info.SecondConfigRegister = (short[])new short[] { 0x1AA, 0x1AA, 0x1AA, 0x00 };
            this._receiverCard.Scanboard02Info.FifthConfigRegister = (short[])new short[] { 0x55, 0x55, 0x55 };
            this._receiverCard.Scanboard02Info.SixthConfigRegister = (short[])new short[] { 0x155, 0x155, 0x155 };


            //滚屏正常上电
            _receiverCard.ConstData.ChipRegisterBadPoint = CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups);

            // ChipRegisterBadPoint is a new array made of Clone results of each group in
            // ChipRegisterGroups. Every SetSync call with bits 15..0 replaces the low 16 bits of
            // one channel in that array and keeps its higher bits.
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 0, 15, 0, 0xAA);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 0, 15, 0, 0xAA);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 0, 15, 0, 0xAA);

            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 1, 15, 0, 0x1AA);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 1, 15, 0, 0x1AA);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 1, 15, 0, 0x1AA);

            // In group 2, each channel takes group 40's matching channel with bits 7..0 replaced.
            // Red uses the low byte of group 2's VRed, Green uses group 3's VRed and Blue uses
            // group 4's VRed. Group 2's VRed itself is left unchanged.
            _receiverCard.ConstData.ChipRegisterBadPoint[2].Red = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[40].Red, 7, 0, UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[2].VRed, 7, 0));
            _receiverCard.ConstData.ChipRegisterBadPoint[2].Green = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[40].Green, 7, 0, UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[3].VRed, 7, 0));
            _receiverCard.ConstData.ChipRegisterBadPoint[2].Blue = UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[40].Blue, 7, 0, UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[4].VRed, 7, 0));

            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 3, 15, 0, 0x55);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 3, 15, 0, 0x55);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 3, 15, 0, 0x55);

            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 4, 15, 0, 0x155);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 4, 15, 0, 0x155);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 4, 15, 0, 0x155);

            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 5, 15, 0, 0x0AA);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 5, 15, 0, 0x0AA);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 5, 15, 0, 0x0AA);

            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 6, 15, 0, 0x1AA);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 6, 15, 0, 0x1AA);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 6, 15, 0, 0x1AA);

            // Groups 7 and 13 take group 20's channel with bits 1..0 forced to 1 and 2,
            // respectively. Only the low 16 bits of that result are stored. For example, group 20
            // Red 0x0100 gives group 7 Red low bits 0x0101.
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 7, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[20].Red, 1, 0, 0x1));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 7, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[20].Green, 1, 0, 0x1));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 7, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[20].Blue, 1, 0, 0x1));

            // Groups 8 and 14 take group 43's channel with bit 2 set to 1 and to 0, respectively,
            // stored into the low 16 bits.
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 8, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[43].Red, 2, 2, 0x1));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 8, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[43].Green, 2, 2, 0x1));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 8, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[43].Blue, 2, 2, 0x1));

            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 9, 15, 0, 0x55);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 9, 15, 0, 0x55);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 9, 15, 0, 0x55);

            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 10, 15, 0, 0x155);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 10, 15, 0, 0x155);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 10, 15, 0, 0x155);

            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 11, 15, 0, 0x0AA);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 11, 15, 0, 0x0AA);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 11, 15, 0, 0x0AA);

            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 12, 15, 0, 0x1AA);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 12, 15, 0, 0x1AA);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 12, 15, 0, 0x1AA);

            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 13, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[20].Red, 1, 0, 0x02));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 13, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[20].Green, 1, 0, 0x02));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 13, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[20].Blue, 1, 0, 0x02));

            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 14, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[43].Red, 2, 2, 0x00));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 14, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[43].Green, 2, 2, 0x00));
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 14, 15, 0, UIntOperation.SetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[43].Blue, 2, 2, 0x00));

            // This is a plain assignment, not SetSync. Group 15 ends up holding only bits 15..0 of
            // group 40, and any higher bits it had are cleared.
            _receiverCard.ConstData.ChipRegisterBadPoint[15].Red = UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[40].Red, 15, 0);
            _receiverCard.ConstData.ChipRegisterBadPoint[15].Green = UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[40].Green, 15, 0);
            _receiverCard.ConstData.ChipRegisterBadPoint[15].Blue = UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterBadPoint[40].Blue, 15, 0);

            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 16, 15, 0, 0x55);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 16, 15, 0, 0x55);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 16, 15, 0, 0x55);

            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Red, 17, 15, 0, 0x155);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Green, 17, 15, 0, 0x155);
            SetSync(_receiverCard.ConstData.ChipRegisterBadPoint, RGBType.Blue, 17, 15, 0, 0x155);



            // The display buffer comes from ScanboardCbbData after the bad-point groups above are
            // set. IReplacecbbAddress patches it with its default isSmartMode of false, even when
            // this method was called in smart mode.
            this._receiverCard.Scanboard02Info.SendDataDisplay = NormalSingleton<ScanBoardAccessor.ReceiverCardOperate>.Instance.ScanboardCbbData(this._receiverCard, isSmartMode);

            IReplacecbbAddress(this._receiverCard.Scanboard02Info.SendDataDisplay);


            // The bad-point buffer comes from the same call on the same card state and gets the
            // same patch. It also serves as the template for the point-detect buffer below.
            this._receiverCard.Scanboard02Info.SendDataBadPoint = NormalSingleton<ScanBoardAccessor.ReceiverCardOperate>.Instance.ScanboardCbbData(this._receiverCard, isSmartMode);
            IReplacecbbAddress(this._receiverCard.Scanboard02Info.SendDataBadPoint, false);

            // The latch-power set is a clone of ChipRegisterGroups taken after the bad-point
            // changes, with no further edits in this method.
            this._receiverCard.ConstData.ChipRegisterLatPower = CopyRegValueGroup(this._receiverCard.ConstData.ChipRegisterGroups);

            //寄存器格数，点对调相关会用到
            this._receiverCard.ConstData.ChipRegisterPointDetect = CopyRegValueGroup2(this._receiverCard.ConstData.ChipRegisterGroups);
            // Each of the 128 point-detect groups, which CopyRegValueGroup2 built as clones of
            // group 0, gets bits 15..0 set on all three colour channels. Odd indexes get 0x7362.
            // Even indexes get 0x7280 plus half the index, so i = 0 gives 0x7280, i = 6 gives
            // 0x7283 and i = 126 gives 0x72BF.
            for (var i = 0; i < 128; i++)
            {
                uint setValue = 0;
                if (i % 2 != 0)
                {
                    setValue = 0x7362;
                }
                else
                {
                    setValue = (uint)(0x7280 + i / 2);
                }
                SetSync(_receiverCard.ConstData.ChipRegisterPointDetect, RGBType.Allchannel, (ushort)i, 15, 0, setValue);
            }
            // The point-detect buffer is allocated only on the first call, sized to the bad-point
            // buffer, and reused afterwards. If a buffer kept from an earlier call is shorter than
            // SendDataBadPoint, Array.Copy throws.
            if (_receiverCard.Scanboard02Info.SendDataPointDtect == null)
            {
                _receiverCard.Scanboard02Info.SendDataPointDtect = new byte[_receiverCard.Scanboard02Info.SendDataBadPoint.Length];

            }
            Array.Copy(_receiverCard.Scanboard02Info.SendDataBadPoint, _receiverCard.Scanboard02Info.SendDataPointDtect, _receiverCard.Scanboard02Info.SendDataBadPoint.Length);
            // The copy carries every IReplacecbbAddress patch. The point-detect patch then
            // overwrites a few of those same offsets.
            IReplacecbbPointDtect(_receiverCard.Scanboard02Info.SendDataPointDtect);
        }

        /// <summary>
        /// Fills six 8-byte blocks with four 16-bit words each, low byte first: offsets 8–15 hold
        /// 0x00AA, 16–23 hold 0x01AA, 24–31 hold 0x0055, 32–39 hold 0x00F1, 40–47 hold 0x00F2 and
        /// 48–55 hold 0x0155. There is no length check, so the buffer needs at least 124 bytes.
        /// </summary>
        private void IReplacecbbPointDtect(byte[] data)
        {
            for (int i = 8; i < 16; i = i + 2)
            {
                data[i] = 0xAA;
                data[i + 1] = 0x00;
            }
            for (int i = 16; i < 24; i = i + 2)
            {
                data[i] = 0xAA;
                data[i + 1] = 0x01;
            }
            for (int i = 24; i < 32; i = i + 2)
            {
                data[i] = 0x55;
                data[i + 1] = 0x00;
            }
            for (int i = 32; i < 40; i = i + 2)
            {
                data[i] = 0xF1;
                data[i + 1] = 0x00;
            }
            for (int i = 40; i < 48; i = i + 2)
            {
                data[i] = 0xF2;
                data[i + 1] = 0x00;
            }
            for (int i = 48; i < 56; i = i + 2)
            {
                data[i] = 0x55;
                data[i + 1] = 0x01;
            }
            // Offsets 56–57 become 0x07FF, replacing the 0x4A, 0x11 that IReplacecbbAddress wrote.
            data[56] = 0xFF;
            data[57] = 0x07;
            // Offset 123, set to 0x4A by IReplacecbbAddress, becomes twice the first module's scan
            // type, truncated to a byte. A scan type of 32 gives 64, and 128 wraps to 0.
            // ModuleInfos must not be empty.
            data[123] = (byte)((byte)_receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType * 2);
        }



        /// <summary>
        /// Returns a new array of the same length holding each element's Clone result, in order. A
        /// null element makes the loop throw.
        /// </summary>
        private static RegValueGroup[] CopyRegValueGroup(RegValueGroup[] regValueGroups)
        {
            var target = new RegValueGroup[regValueGroups.Length];
            for (int i = 0; i < regValueGroups.Length; i++)
            {
                target[i] = regValueGroups[i].Clone();
            }
            return target;
        }

        /// <summary>
        /// Always returns 128 entries, and each one is a Clone of element 0 whatever the input
        /// length is. The input must have at least one element.
        /// </summary>
        private static RegValueGroup[] CopyRegValueGroup2(RegValueGroup[] regValueGroups)
        {
            var target = new RegValueGroup[128];
            for (int i = 0; i < 128; i++)
            {
                target[i] = regValueGroups[0].Clone();
            }
            return target;
        }


        /// <summary>
        /// Writes the value into bits startBit..endBit of the chosen channel at the given index.
        /// Allchannel updates Red, Green and Blue but not VRed. Any other RGBType value leaves the
        /// group unchanged.
        /// </summary>
        private static void SetSync(RegValueGroup[] receiver, RGBType rGBType, ushort index, byte startBit, byte endBit, uint value)
        {
            switch (rGBType)
            {
                case RGBType.Red:
                    receiver[index].Red = UIntOperation.SetBitsValue(receiver[index].Red, startBit, endBit, value);
                    break;
                case RGBType.Green:
                    receiver[index].Green = UIntOperation.SetBitsValue(receiver[index].Green, startBit, endBit, value);
                    break;
                case RGBType.Blue:
                    receiver[index].Blue = UIntOperation.SetBitsValue(receiver[index].Blue, startBit, endBit, value);
                    break;
                case RGBType.VRed:
                    receiver[index].VRed = UIntOperation.SetBitsValue(receiver[index].VRed, startBit, endBit, value);
                    break;
                case RGBType.Allchannel:
                    receiver[index].Red = UIntOperation.SetBitsValue(receiver[index].Red, startBit, endBit, value);
                    receiver[index].Green = UIntOperation.SetBitsValue(receiver[index].Green, startBit, endBit, value);
                    receiver[index].Blue = UIntOperation.SetBitsValue(receiver[index].Blue, startBit, endBit, value);
                    break;
            }
        }

        #endregion

        #region  需要修改方法-Requirements Done

        /// <summary>
        /// The config arrays are set before the base call. SetPreNumer then gets the card and 20.
        /// Fixed geometry follows: 8 logical and physical data groups, 320 points per driver and
        /// 320 shift units, AddrExtend 5 and MaxGamma 16383. All of these are assigned before the
        /// calculator calls that take the card.
        /// </summary>
        public override bool FilledModuleInfoToScanBoardProperty()
        {
            // 在发送屏参数据包前，没有填充屏体信息，前三帧显示异常
            this._receiverCard.Scanboard02Info.FirstConfigRegister = (short[])new short[] { 0xAA, 0xAA, 0xAA, 0x00 };
            this._receiverCard.Scanboard02Info.SecondConfigRegister = (short[])new short[] { 0x1AA, 0x1AA, 0x1AA, 0x00 };
            this._receiverCard.Scanboard02Info.FifthConfigRegister = (short[])new short[] { 0x55, 0x55, 0x55 };
            this._receiverCard.Scanboard02Info.SixthConfigRegister = (short[])new short[] { 0x155, 0x155, 0x155 };

            base.FilledModuleInfoToScanBoardProperty();
            var calculator2 = new Chip_ICND2069S_Caculator();
            //计算FirstConfigRegister,SecondConfigRegister,FifthConfigRegister,SixthConfigRegister的数值
            calculator2.SetPreNumer(_receiverCard, 20);
            //行数据组数
            this._receiverCard.VarData.LogicalDataGroupCount = 8;
            this._receiverCard.VarData.PhysicalDataGroupCount = 8;
            this._receiverCard.ConstData.CapabilityParam.PointCountPerDriver = 320;
            this._receiverCard.ConstData.CapabilityParam.ShiftUnitCount = 320;
            this._receiverCard.ConstData.CapabilityParam.AddrExtend = 5;
            this._receiverCard.ConstData.CapabilityParam.MaxGamma = 16383;
            //计算GclkUintCountPerScan的数值
            this._receiverCard.ConstData.CapabilityParam.GclkCountPerScan = (uint)calculator2.GetGclkUnitNumPerScan(this._receiverCard);
            //计算RefNumPerVs的数值
            this._receiverCard.ConstData.CapabilityParam.RefNumPerVs = (uint)calculator2.GetRefNumPerVs(this._receiverCard);
            this._receiverCard.ConstData.CapabilityParam.GrayDepth = (uint)calculator2.GetGrayDepth(this._receiverCard);
            // GetTotalGclkUnitNumPerScan and the two calls after it take no arguments and run on
            // the same calculator instance as the calls above. This total is cast to ushort, which
            // is the 16-bit value IReplacecbbAddress writes at 91–92 and 111–112.
            this._receiverCard.ConstData.CapabilityParam.TotalGclkUintCountPerScan = (ushort)calculator2.GetTotalGclkUnitNumPerScan();
            //计算TotalUnitCount数值
            this._receiverCard.ConstData.CapabilityParam.TotalUnitCount = (uint)calculator2.GetTotalUnitNumPerSubfield();

            this._receiverCard.ConstData.CapabilityParam.BrightEfficiency = calculator2.GetBrightEfficiency();
            // The scan type is pushed into register group 0 after the capability values are
            // computed. Then the first CardParam entry runs Set0x03ToGrayDepth, so CardParam must
            // not be empty. The method returns true in every path that gets this far.
            SetReceiverCardToRegisters();
            CardParam[0].Set0x03ToGrayDepth();
            return true;
        }

        /// <summary>
        /// Runs the base scan-setting step and then the calculator's UpdateCapability with the card
        /// and 60f. It ends with the same register and gray-depth steps as
        /// FilledModuleInfoToScanBoardProperty.
        /// </summary>
        public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterScanSetting(param);
            var calculator2 = new Chip_ICND2069S_Caculator();
            calculator2.UpdateCapability<bool>(new object[] { _receiverCard, 60f });
            SetReceiverCardToRegisters();
            CardParam[0].Set0x03ToGrayDepth();
            return true;
        }

        /// <summary>
        /// Matches UpdateScanBoardParamAfterScanSetting, except that the four config arrays are
        /// reset to their defaults before the base call.
        /// </summary>
        public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            this._receiverCard.Scanboard02Info.FirstConfigRegister = (short[])new short[] { 0xAA, 0xAA, 0xAA, 0x00 };
            this._receiverCard.Scanboard02Info.SecondConfigRegister = (short[])new short[] { 0x1AA, 0x1AA, 0x1AA, 0x00 };
            this._receiverCard.Scanboard02Info.FifthConfigRegister = (short[])new short[] { 0x55, 0x55, 0x55 };
            this._receiverCard.Scanboard02Info.SixthConfigRegister = (short[])new short[] { 0x155, 0x155, 0x155 };

            base.UpdateScanBoardParamAfterDistributionFinish(param);
            var calculator2 = new Chip_ICND2069S_Caculator();
            calculator2.UpdateCapability<bool>(new object[] { _receiverCard, 60f });
            SetReceiverCardToRegisters();
            CardParam[0].Set0x03ToGrayDepth();
            return true;
        }

        /// <summary>
        /// The card argument goes only to the base call. The capability update and register write
        /// use _receiverCard, and UpdateCapability receives 20f here instead of 60f.
        /// </summary>
        public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            base.UpdateScanParamBeforeReturnScanSetting(card);
            var calculator2 = new Chip_ICND2069S_Caculator();
            calculator2.UpdateCapability<bool>(new object[] { _receiverCard, 20f });
            SetReceiverCardToRegisters();
            CardParam[0].Set0x03ToGrayDepth();
        }

        /// <summary>
        /// Stores the first module's scan type minus one into bits 5..0 of group 0 for all three
        /// colour channels, leaving other bits as they are. A scan type of 32 writes 31, and a
        /// 6-bit field holds scan types 1 to 64.
        /// </summary>
        private void SetReceiverCardToRegisters()
        {
            ushort num = (ushort)((byte)this._receiverCard.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType);
            // 写ScanType-1到ChipRegisterGroups第0索引的Red Green Blue的第0位到第5位
            this._receiverCard.ConstData.ChipRegisterGroups[0].Red = UIntOperation.SetBitsValue(this._receiverCard.ConstData.ChipRegisterGroups[0].Red, 5, 0, (uint)(num - 1));
            this._receiverCard.ConstData.ChipRegisterGroups[0].Green = UIntOperation.SetBitsValue(this._receiverCard.ConstData.ChipRegisterGroups[0].Green, 5, 0, (uint)(num - 1));
            this._receiverCard.ConstData.ChipRegisterGroups[0].Blue = UIntOperation.SetBitsValue(this._receiverCard.ConstData.ChipRegisterGroups[0].Blue, 5, 0, (uint)(num - 1));
        }
        #endregion

    }
}
