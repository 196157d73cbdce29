/*
 * Implements the CFD8385_ND chip plugin on top of ChipAbstract2. It releases event references held
 * by card parameters and register view models, copies one edited timing parameter from the
 * selected card entry to every entry, and patches fixed bytes in outgoing scan-board buffers. It
 * also builds the display, bad-point and power-on buffers for the register write. Smart-setting
 * callbacks run the base step first and then hand the card to Chip_CFD8385_ND_AutoSetProperty.
 * Most members work on one ReceiverCard captured when the object is created, so they read and
 * change the same ConstData and Scanboard02Info.
 */
using ChipCommon;
using ChipCommon.Attributes;
using ChipCommon.Enums;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Log;
using Common.Params;
using Common.Public.Enums;
using ScanBoardAccessor;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using SI.ControllerMode.Model;
using System;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.SampleFrameWork.Common;
using Nova.SILayer.HardwareWrapper;
using UIntOperation = Nova.PDLayer.Plugins.ChipCommon.UIntOperation;
using Chip_CFD8385_ND_Pro.SmartSettings;
using Common.SmartSetting.CommonData;

namespace Chip_CFD8385_ND_Pro.SupportFrequency
{
    /// <summary>
    /// CFD8385_ND芯片接口实现
    /// </summary>
    [ChipPlugin("CFD8385_ND", "1", true, "1.0.0.1", "222222",
        MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2",
        UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp",
        VsFreqVersion = FreVerionEnum.R2_1)]
    public class Chip_CFD8385_ND : ChipAbstract2<Chip_CFD8385_ND_Capability>, ICommunication2, IConvertChipReadDataFromScanBoard,
        ICommonCbbInterface
    {
        /// <summary>
        /// Captured once at construction. GetAutoStepRGBShowHeight and IsSupportScanType read
        /// CommonConstValue.Instance.ReceiverCardInstance again on each call, so if that instance
        /// is replaced they see the new card while the rest of this class keeps using this one.
        /// </summary>
        private ReceiverCard _receiverCard = CommonConstValue.Instance.ReceiverCardInstance;
        public override float VsFreqVersion => 2f;
     
        protected override void ClearCardParamReferences()
        {
            // Each card entry drops its own event references before the base cleanup runs.
            foreach (var card in CardParam)
            {
                card.ClearReferences();//清除之前的事件
            }
            base.ClearCardParamReferences();
        }

        protected override void ClearRegisterVMReferences()
        {
            if (Register?.Count > 0)
            {
                foreach (var item in Register)
                {
                    // The as-cast yields null for registers without a control or whose DataContext
                    // is another type, and those entries are skipped instead of throwing.
                    var uc = item.UC_Resister?.DataContext as ExtendProperties.UC_CFD8385_ND_ExtendViewModel;
                    if (uc != null)
                    {
                        uc.ClearReferences();//清除多余的事件
                    }
                }
            }
            base.ClearRegisterVMReferences(); //清除本基类事件
        }

        /// <summary>
        /// 同步其他控件参数
        /// </summary>
        /// <param name="paramEnum"></param>
        public override void SynAllFreParam(ReceiverParamEnum paramEnum)
        {
            try
            {
                // While editing is in progress nothing is propagated, saved or recalculated.
                if (Common.Params.ConstValue.Instance.IsEditing)
                {
                    return;
                }
                switch (paramEnum)
                {
                    case ReceiverParamEnum.BlanTime:
                        // Copies the selected entry's value to every entry, the selected one
                        // included, so all cards end up with the same setting.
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
                    // Any other parameter copies nothing, but the selected entry is still saved
                    // and recalculated below.
                    default:
                        break;
                }
                // Only the selected entry is written to the receiver card, after the copy and
                // before UpdateCapability runs.
                CardParam[SelectIndex].SaveUIParamToReceiverCard();
                CardParam[SelectIndex].UpdateCapability(-1f);
            }
            catch (Exception ex)
            {
                // Any exception, for example a SelectIndex outside CardParam, is logged at info
                // level and not rethrown, so the caller gets no signal of the failure.
                LogHelper.WriteLog(new MsgInfo
                {
                    Caption = "CFD8385_ND场频2.1更新参数同步异常=>SynAllFreParam",
                    Content = ex.Message,
                    ErrLevel = ErrLevel.Log_Info
                });
            }

        }

        /// <summary>
        /// 2.0.2的频率可设范围、USB01电源数据，场频的值不能设置为0
        /// </summary>
        /// <param name="data"></param>
        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            // The base patch runs first; buffers that are null or shorter than 512 bytes keep only
            // the base changes.
            base.IReplace02Address(ref data, isSmartMode);
            if (data == null || data.Length < 512)
            {
                return;
            }
            // Byte 425 takes one of two fixed values, chosen by the GetBitsValue(…, 4, 4) field of
            // register group 1's Red value; byte 493 is set to 1 regardless.
            data[425] = (byte)(UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[1].Red, 4, 4) == 1 ? 90 : 84);
            data[493] = 1;


        }

        //cbb
        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
            // The length check comes before the base call, so a buffer under 1024 bytes is left
            // completely untouched.
            if (data == null || data.Length < 1024)
            {
                return;
            }
            base.IReplacecbbAddress(data, isSmartMode);
            // ChipHelper patches after the base, so its values win where both write the same
            // bytes.
            ChipHelper.IReplacecbbData(data, _receiverCard);
        }
        private void IReplacecbbBadPoint(byte[] data)
        {

            // The bad-point buffer gets the same patching as the display buffer, then byte 123 is
            // overwritten with 4, so the two differ at least there.
            this.IReplacecbbAddress(data);

            data[123] = 1 + 3;
        }

        /// <summary>
        /// 设置字点亮点参数
        /// </summary>
        /// <param name="isSmartMode">是否是自动设置模式，智能设置会出现最大的扫描数场景，需要赋值寄存器参数，其他情况无需赋值</param>
        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            #region 收集数据

            // The bad-point register group is copied from ChipRegisterGroups and adjusted by
            // ChipHelper before any buffer is generated.
            _receiverCard.ConstData.ChipRegisterBadPoint = WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups, 4);
            ChipHelper.SetBadPointRegiser(_receiverCard);

            //需要设置的专用数据
            _receiverCard.Scanboard02Info.SendDataDisplay = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            this.IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataDisplay);

            _receiverCard.Scanboard02Info.SendDataBadPoint = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);

            IReplacecbbBadPoint(_receiverCard.Scanboard02Info.SendDataBadPoint);



            // ChipRegisterLatPower is replaced after the display and bad-point buffers exist but
            // before the power-on buffer is generated.
            _receiverCard.ConstData.ChipRegisterLatPower = WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups);
            _receiverCard.Scanboard02Info.SendDataPowerOn = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);


            this.IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataPowerOn);

            #endregion
        }



        /// <summary>
        /// 自动设置属性填充接收卡
        /// </summary>
        /// <returns></returns>
        public override bool FilledModuleInfoToScanBoardProperty()
        {
            // A failing base fill short-circuits, so the chip-specific fill runs only after the
            // base one succeeded.
            if (!base.FilledModuleInfoToScanBoardProperty())
            {
                return false;
            }
            return Chip_CFD8385_ND_AutoSetProperty.FilledModuleInfoToScanBoardProperty(_receiverCard);
        }

        /// <summary>
        /// 扫描设置之后更新参数
        /// 03：增加智能设置每一个步骤点击完成时的回调处理
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            // The base result is discarded, and true is reported after the chip-specific update.
            base.UpdateScanBoardParamAfterScanSetting(param);
            Chip_CFD8385_ND_AutoSetProperty.UpdateScanBoardParamAfterScanSetting(_receiverCard);
            return true;
        }

        /// <summary>
        /// 点击分配完成
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterDistributionFinish(param);
            Chip_CFD8385_ND_AutoSetProperty.UpdateScanBoardParamAfterDistributionFinish(_receiverCard);
            return true;
        }
        /// <summary>
        /// 完成电源同步之后rgb显示的高度
        /// </summary>
        /// <param name="height"></param>
        /// <returns></returns>
        public override bool GetAutoStepRGBShowHeight(out int height)
        {
            // The RGB display height equals the maximum scan count of the shared card instance.
            height = Chip_CFD8385_ND_AutoSetProperty.GetMaxScanCount(CommonConstValue.Instance.ReceiverCardInstance);
            return true;
        }
        /// <summary>
        /// 初始化检测模块是否支持扫描类型
        /// </summary>
        /// <returns></returns>
        public override bool IsSupportScanType(AutoSetStepParam param)
        {
            int max = Chip_CFD8385_ND_AutoSetProperty.GetMaxScanCount(CommonConstValue.Instance.ReceiverCardInstance);
            // A scan type is accepted up to and including the maximum. With a maximum of 32, a
            // ScanType value of 32 passes and 64 is rejected; a null param is rejected.
            if (param == null || (int)param.ScanType > max)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 返回扫描设置界面前作预处理
        /// </summary>
        /// <param name="card"></param>
        public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            // Base preprocessing runs before the chip-specific step, both on the card passed in
            // rather than the captured field.
            base.UpdateScanParamBeforeReturnScanSetting(card);
            Chip_CFD8385_ND_AutoSetProperty.UpdateScanParamBeforeReturnScanSetting(card);
        }
    }
}
