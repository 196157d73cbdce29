/*
 * Connects the ICND2153U chip to the shared receiver-card framework, working on one ReceiverCard
 * taken from a shared instance. SynAllFreParam copies one frequency setting from the selected
 * CardParam entry to every entry, then saves and refreshes capability for the selected entry only.
 * The IReplace methods patch fixed byte offsets in scan-board packets, some from bits of chip
 * register group 6. SetRegisterBadPoint builds four cbb packets, and each gets the common cbb
 * patch before its own bytes are written. The auto-setting hooks run the base step first, then the
 * matching Chip_ICND2153U_AutoSetProperty step on the card.
 */
using Chip_ICND2153U_Pro.SmartSettings;
using ChipCommon;
using ChipCommon.Abstracts;
using ChipCommon.Attributes;
using ChipCommon.Converter;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Common.Log;
using Common.Params;
using Common.Public.Enums;
using Common.SmartSetting.CommonData;
using Nova.DMLayer.Object.RegValue;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.SILayer.HardwareWrapper;
using Nova.SampleFrameWork.Common;
using ScanBoardAccessor;
using System;
using ConstValue = Common.Params.ConstValue;

namespace Chip_ICND2153U_Pro.SupportFrequency
{
    /// <summary>
    /// ICND2153U 芯片类：解锁 VS 2.1 版本。
    /// 继承芯片定制接口（v2版本）实现 ICND2153U 芯片特有方法，扩展公共芯片功能
    /// </summary>
    [ChipPlugin("ICND2153U", "1", true, "1.0.0.1", "222222",
        MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2",
        UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp", VsFreqVersion = FreVerionEnum.VS2021V2)]
    public class Chip_ICND2153U : ChipAbstract2<Chip_ICND2153U_Capability>, ICommunication2, IConvertChipReadDataFromScanBoard, ICommonCbbInterface
    {
        /// <summary>
        /// Read once when the object is created; every sync, packet patch and auto-setting hook in
        /// this class reads or writes this same card.
        /// </summary>
        private ReceiverCard _receiverCard = Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance;
        public override float VsFreqVersion => 2.0f;

        /// <summary>
        /// 清理参数列表
        /// </summary>
        protected override void ClearCardParamReferences()
        {
            // Each parameter entry drops its references before the base class clears the list
            // itself.
            foreach (var param in CardParam)
            {
                param.ClearReferences();
            }
            base.ClearCardParamReferences();
        }

        /// <summary>
        /// 清理寄存器列表
        /// </summary>
        protected override void ClearRegisterVMReferences()
        {
            // A null Register gives null > 0, which is false, so the loop is skipped and the base
            // cleanup still runs.
            if (Register?.Count > 0)
            {
                foreach (var register in Register)
                {
                    // Only registers whose control's DataContext is the ICND2153U extend view
                    // model are cleared; null controls and other view models are skipped.
                    if (register.UC_Resister?.DataContext is ExtendProperties.UC_ICND2153U_ExtendViewModel extendViewModel)
                        extendViewModel.ClearReferences();
                }
            }
            base.ClearRegisterVMReferences();
        }

        public override void SynAllFreParam(ReceiverParamEnum paramEnum)
        {
            try
            {
                // Returning here also skips the save and capability refresh below, so nothing
                // changes while editing.
                if (ConstValue.Instance.IsEditing)
                {
                    return;
                }
                switch (paramEnum)
                {
                    case ReceiverParamEnum.DCLK_MODE:
                        // DclkUnitCycle is overwritten on every pass, so it ends with the last
                        // entry's DclkClock.Key; with three entries it holds CardParam[2]'s value.
                        for (int i = 0; i < CardParam.Count; i++)
                        {
                            this._receiverCard.ConstData.CapabilityParam.DclkUnitCycle = (uint)CardParam[i].DclkClock.Key;
                            CardParam[i].DrivedDclkMode = CardParam[SelectIndex].DrivedDclkMode;
                        }
                        break;
                    case ReceiverParamEnum.BLANK_TIME:
                        // The selected entry is copied onto itself as well, which leaves it
                        // unchanged.
                        CardParam.ForEach(x => x.BlankTime = CardParam[SelectIndex].BlankTime);
                        break;
                    case ReceiverParamEnum.BLANK_STR_TIME:
                        CardParam.ForEach(x => x.BalnkStartTimecbb = CardParam[SelectIndex].BalnkStartTimecbb);
                        break;
                    case ReceiverParamEnum.ROW_CHANGE_POINT_END_LAB:
                        CardParam.ForEach(x => x.RowChangPointEndLabCbb = CardParam[SelectIndex].RowChangPointEndLabCbb);
                        break;
                    case ReceiverParamEnum.ROW_CTRL_END:
                        CardParam.ForEach(x => x.RowCtrlEndCbb = CardParam[SelectIndex].RowCtrlEndCbb);
                        break;
                }
                // Runs for any enum value, including ones with no case above, and only for the
                // selected entry.
                CardParam[SelectIndex].SaveUIParamToReceiverCard();
                CardParam[SelectIndex].UpdateCapability(-1);
            }
            catch (Exception ex)
            {
                // Exceptions are logged with their message only and not rethrown, so callers see
                // no failure.
                LogHelper.WriteLog(new MsgInfo()
                {
                    Caption = "ICND2153U场频2.1更新参数同步异常=>SynAllFreParam",
                    Content = ex.Message,
                    ErrLevel = default(ErrLevel),
                });
            }
        }
        /// <summary>
        /// 避免一个load显示多个常亮
        /// </summary>
        /// <param name="data"></param>
        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            // The base patch runs even for short arrays; the writes below come after it and
            // override anything it put at these two offsets.
            base.IReplace02Address(ref data, isSmartMode);
            if (data == null || data.Length < 512)
            {
                return;
            }
            // Byte 425 becomes 0x55 when GetBitsValue(3, 3) on group 6's Red is 1, otherwise 0x54.
            data[425] = (byte)(_receiverCard.ConstData.ChipRegisterGroups[6].Red.GetBitsValue(3, 3) == 1 ? 0x55 : 0x54);// 设置此卡mode

            // Byte 493 becomes 0x01 when GetBitsValue(2, 2) on group 6's VRed is 0, otherwise
            // 0x03.
            data[493] = (byte)(_receiverCard.ConstData.ChipRegisterGroups[6].VRed.GetBitsValue(2, 2) == 0 ? 0x01 : 0x03);
        }

        /// <summary>
        /// cbb地址替换
        /// </summary>
        /// <param name="data"></param>
        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
            // Unlike the 02 patch, the length is checked before the base call, so arrays under
            // 1024 bytes are left entirely untouched.
            if (data == null || data.Length < 1024)
            {
                return;
            }
            base.IReplacecbbAddress(data, isSmartMode);
            ChipHelper.IReplacecbbData(data, _receiverCard);
        }
        /// <summary>
        /// 发送到坏点检测cbb替换地址
        /// </summary>
        /// <param name="data"></param>
        private void IReplacecbbBadPoint(byte[] data)
        {
            // The common cbb patch is applied first so the bad-point bytes below overwrite it.
            IReplacecbbAddress(data);
            // Blank time in DCLK cycles, rounded up: BlankTime 100 with DclkUnitCycle 30 gives
            // 3.33, so 4.
            int hk_off = (int)Math.Ceiling((double)_receiverCard.ConstData.DecodeParamCBB.BlankTime / _receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            // Stored little-endian, low byte at 64 and high byte at 65; bits above 16 are dropped.
            data[64] = (byte)hk_off;
            data[65] = (byte)(hk_off >> 8);
            data[123] = 0x19;// 坏点检测采用多切片控制
            data[134] = 0x01;
        }
        /// <summary>
        /// 发到点检测替换ch_reg
        /// </summary>
        /// <param name="data"></param>
        private void IReplacecbbPointDecot(byte[] data)
        {
            IReplacecbbAddress(data);
            // Offsets 24 to 29 get three identical pairs of 0x09, 0x73.
            data[24] = 0x9;
            data[25] = 0x73;
            data[26] = 0x9;
            data[27] = 0x73;
            data[28] = 0x9;
            data[29] = 0x73;
            // Same offset as the bad-point packet, but 0x18 instead of 0x19.
            data[123] = 0x18;// 坏点检测采用多切片控制
            data[134] = 0x01;
        }
        /// <summary>
        /// 替换24000因为第一包的数据cbb寄存器未加载完
        /// </summary>
        /// <param name="data"></param>
        private void IReplacecbbPowerOn(byte[] data)
        {
            IReplacecbbAddress(data);
            // The common cbb patch runs first; this packet then changes only bytes 56 and 134.
            data[56] = 0x18;
            data[134] = 0x01;
        }
        /// <summary>
        /// 将led再次一个一个点亮时要发送的三包信息
        /// </summary>
        /// <param name="isSmartMode"></param>
        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            // Takes a 0x19-group (25) copy of the current registers before SetBadPointRegiser
            // changes the card.
            _receiverCard.ConstData.ChipRegisterBadPoint = CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups, 0x19);
            ChipHelper.SetBadPointRegiser(_receiverCard);
            // Each packet comes from its own ScanboardCbbData call, and only the array just
            // returned is patched before the next packet is built.
            _receiverCard.Scanboard02Info.SendDataDisplay = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataDisplay);
            _receiverCard.Scanboard02Info.SendDataBadPoint = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbBadPoint(_receiverCard.Scanboard02Info.SendDataBadPoint);
            _receiverCard.Scanboard02Info.SendDataPointDtect = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbPointDecot(_receiverCard.Scanboard02Info.SendDataPointDtect);
            // A register snapshot is stored just before the power-on packet is built.
            _receiverCard.ConstData.ChipRegisterLatPower = _receiverCard.ConstData.ChipRegisterGroups.CopyRegValueGroup();
            _receiverCard.Scanboard02Info.SendDataPowerOn = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbPowerOn(_receiverCard.Scanboard02Info.SendDataPowerOn);
        }
        /// <summary>
        /// Clones the groups into an array of the given length, cutting off extra groups or
        /// repeating the last one. With 16 groups and length 25, slots 16 to 24 are clones of group
        /// 15. An empty source throws when the loop reaches the index -1.
        /// </summary>
        private RegValueGroup[] CopyRegValueGroup(RegValueGroup[] regValueGroups, int length)
        {
            RegValueGroup[] newregValueGroups = new RegValueGroup[length];
            for (int i = 0; i < length; i++)
            {

                if (i >= regValueGroups.Length)
                {
                    newregValueGroups[i] = regValueGroups[regValueGroups.Length - 1].Clone();
                }
                else
                {
                    newregValueGroups[i] = regValueGroups[i].Clone();
                }
            }
            return newregValueGroups;
        }



        /// <summary>
        /// 将上传的模组寄存器数据填充到属性
        /// </summary>
        public override bool FilledModuleInfoToScanBoardProperty()
        {
            // The chip-specific fill runs only when the base fill succeeds; a base failure returns
            // false at once.
            if (!base.FilledModuleInfoToScanBoardProperty())
            {
                return false;
            }
            return Chip_ICND2153U_AutoSetProperty.FilledModuleInfoToScanBoardProperty(_receiverCard);
        }

        /// <summary>
        /// 扫描智能设置中完成自动设置服务接口后修改参数
        /// </summary>
        /// <param name="param"></param>
        public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            // The base result is ignored and this method always returns true; the chip step works
            // on the class field.
            base.UpdateScanBoardParamAfterScanSetting(param);
            Chip_ICND2153U_AutoSetProperty.UpdateScanBoardParamAfterScanSetting(_receiverCard);
            return true;
        }

        /// <summary>
        /// 分配完成自动设置服务接口后修改参数
        /// </summary>
        public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            // The base result is ignored here too, and the method always returns true.
            base.UpdateScanBoardParamAfterDistributionFinish(param);
            Chip_ICND2153U_AutoSetProperty.UpdateScanBoardParamAfterDistributionFinish(_receiverCard);
            return true;
        }
        /// <summary>
        /// 返回扫描页时修改参数
        /// </summary>
        /// <param name="card"></param>
        public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            // Both steps use the card passed in, not the class field.
            base.UpdateScanParamBeforeReturnScanSetting(card);
            Chip_ICND2153U_AutoSetProperty.UpdateScanParamBeforeReturnScanSetting(card);
        }
    }
}
