/*
 * Fits the shared chip base to the CFD455C_ND chip: each override runs the base first and then a
 * chip step, mostly on one receiver card taken from the shared constants. The cbb patch adds a
 * chip pass after the base's, and SetRegisterBadPoint uses that patch to build the display,
 * bad-point and power-on blocks. The smart-setting steps hand the card to
 * Chip_CFD455C_ND_AutoSetProperty; one step needs both the base and the chip to succeed, while two
 * return only the chip's result.
 */
using ChipCommon.Attributes;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Chip_CFD455C_ND_Pro.ExtendProperties;
using Chip_CFD455C_ND_Pro.SmartSettings;
using Common.Public.Enums;
using Common.SmartSetting.CommonData;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.SampleFrameWork.Common;
using Nova.SILayer.HardwareWrapper;
using ScanBoardAccessor;

namespace Chip_CFD455C_ND_Pro.SupportFrequency
{
    /// <summary>
    /// CFD455C_ND芯片接口实现: the presets, registers and packets are the base's; the chip patches
    /// the cbb block and runs its smart-setting steps.
    /// </summary>
    [ChipPlugin("CFD455C_ND", "1", true, "1.0.0.1", "222222",
        MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2",
        UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp",
        VsFreqVersion = FreVerionEnum.V2)]
    public class Chip_CFD455C_ND : ChipAbstract2<Chip_CFD455C_ND_Capability>, ICommunication2, IConvertChipReadDataFromScanBoard,
        ICommonCbbInterface
    {
        /// <summary>
        /// Read once when the chip object is created, so a card instance replaced later in the
        /// shared constants is not seen here.
        /// </summary>
        private ReceiverCard _receiverCard = CommonConstValue.Instance.ReceiverCardInstance;

        protected override void ClearCardParamReferences()
        {
            // Chip presets drop their references before the base's own cleanup runs.
            foreach (var card in CardParam)
            {
                card.ClearReferences();
            }
            base.ClearCardParamReferences();
        }

        protected override void ClearRegisterVMReferences()
        {
            // Registers with no page, or whose page has another view model, are skipped by the
            // null-conditional casts.
            foreach (RegisterModel item in Register)
            {
                (item.UC_Resister?.DataContext as UC_CFD455C_ND_ExtendViewModel)?.ClearReferences();
            }
            base.ClearRegisterVMReferences();
        }

        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
            base.IReplacecbbAddress(data, isSmartMode);
            // Runs after the base patch, on the same array.
            ChipHelper.IReplacecbbData(data, _receiverCard);
        }

        /// <summary>
        /// The display, bad-point and power-on cbb blocks of the card, each from its register copy.
        /// </summary>
        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            // The bad-point register copy is set before both the display and bad-point blocks are
            // built; the power-on copy is set only before the power-on block.
            _receiverCard.ConstData.ChipRegisterBadPoint = WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups);
            _receiverCard.Scanboard02Info.SendDataDisplay = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            // This patch call takes the default non-smart flag, whatever isSmartMode was.
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataDisplay);
            _receiverCard.Scanboard02Info.SendDataBadPoint = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataBadPoint);
            _receiverCard.ConstData.ChipRegisterLatPower = WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups);
            _receiverCard.Scanboard02Info.SendDataPowerOn = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataPowerOn);
        }

        public override bool FilledModuleInfoToScanBoardProperty()
        {
            // The && short-circuits, so the chip's fill runs only when the base returns true.
            return base.FilledModuleInfoToScanBoardProperty()
                && Chip_CFD455C_ND_AutoSetProperty.FilledModuleInfoToScanBoardProperty(_receiverCard);
        }

        public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            // The base result is discarded, so only the chip step decides the return value.
            base.UpdateScanBoardParamAfterScanSetting(param);
            return Chip_CFD455C_ND_AutoSetProperty.UpdateScanBoardParamAfterScanSetting(_receiverCard);
        }

        public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            // As in the scan-setting step, the base result is not used.
            base.UpdateScanBoardParamAfterDistributionFinish(param);
            return Chip_CFD455C_ND_AutoSetProperty.UpdateScanBoardParamAfterDistributionFinish(_receiverCard);
        }

        public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            base.UpdateScanParamBeforeReturnScanSetting(card);
            // Works on the card passed in, not on the held field.
            Chip_CFD455C_ND_AutoSetProperty.UpdateScanParamBeforeReturnScanSetting(card);
        }
    }
}
