/*
 * Plugs the CFD977B_ND chip into the frequency framework; its plugin attribute names the UI and
 * capability types it uses. All the work goes through one receiver card, taken when the object is
 * built. Per-frequency settings are copied from the selected entry to all entries, then saved to
 * that card and recalculated. Byte buffers for the scan board get the base replacements first and
 * then chip-specific ones. Each auto-setting step runs the base version first and then the
 * matching static helper.
 */
using System;
using System.Collections.Generic;
using Chip_CFD977B_ND_Pro;
using ChipCommon.Helper;
using ChipCommon.Model;
using Common.SmartSetting.CommonData;
using Nova.DMLayer.Common;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommon.Helper;
using Nova.SampleFrameWork.Common;
using Chip_CFD977B_ND_Pro.ExtendProperties;
using Chip_CFD977B_ND_Pro.SmartSettings;
using ScanBoardAccessor;
using Common.Params;
using Common.Public.Enums;

namespace Chip_CFD977B_ND_Pro.SupportFrequency
{
    [ChipCommon.Attributes.ChipPluginAttribute("CFD977B_ND",
        "1",
        true,
        "1.0.0.1",
        "222222",
        MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2",
        UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp",
        VsFreqVersion = FreVerionEnum.CP_NZSY2
        )]
    public class Chip_CDF977B_ND : ChipAbstract2<Chip_CDF977B_ND_Capability>, Nova.SILayer.HardwareWrapper.ICommunication2, ChipCommon.Interfaces.IConvertChipReadDataFromScanBoard, Nova.SILayer.HardwareWrapper.ICommonCbbInterface
    {
        /// <summary>
        /// 场消隐时间 单位us
        /// </summary>
        public override int Blackfield { get; set; }
        /// <summary>
        /// The initializer runs once per object, so this field keeps the card that
        /// ReceiverCardInstance returned at construction; if that property later returns another
        /// card, this class does not see it.
        /// </summary>
        private ReceiverCard _receiverCard = Nova.DMLayer.Object.CommonConstValue.Instance.ReceiverCardInstance;

        public override float VsFreqVersion
        {
            get
            {
                // Constant 2; it does not depend on any card, register or frequency state.
                return 2f;
            }
        }

        protected override void ClearCardParamReferences()
        {
            // Each per-frequency capability entry drops its own references before the base class
            // clears the collection level.
            foreach (var c in CardParam as IEnumerable<Chip_CDF977B_ND_Capability>)
            {
                c.ClearReferences();
            }

            base.ClearCardParamReferences();
        }

        protected override void ClearRegisterVMReferences()
        {
            // The null-conditional makes a null Register compare as false, so the loop is skipped
            // for both null and empty lists.
            if (Register?.Count > 0)
            {
                foreach (var r in Register as IEnumerable<RegisterModel>)
                {
                    // Only rows whose control has the extend view model as its DataContext are
                    // cleared; rows with no control or another view model are skipped.
                    var vm = r.UC_Resister?.DataContext as UC_CFD977B_ND_ExtendViewModel;
                    if (vm != null)
                    {
                        vm.ClearReferences();
                    }
                }
            }

            base.ClearRegisterVMReferences();
        }

        public override void SynAllFreParam(ChipCommon.Enums.ReceiverParamEnum paramEnum)
        {
            try
            {
                // While editing is on, nothing happens: no copy, no save and no capability update.
                if (!Common.Params.ConstValue.Instance.IsEditing)
                {
                    // Only these four parameter kinds are copied; any other enum value copies
                    // nothing, but the selected entry is still saved and recalculated below.
                    switch (paramEnum)
                    {
                        case ChipCommon.Enums.ReceiverParamEnum.BlankTime:
                            // Example: with SelectIndex 2, the BlankTime of entry 2 is written to
                            // every entry, including entry 2 itself.
                            CardParam.ForEach(x => x.BlankTime = CardParam[SelectIndex].BlankTime);
                            break;
                        case ChipCommon.Enums.ReceiverParamEnum.BalnkStartTimecbb:
                            CardParam.ForEach(x => x.BalnkStartTimecbb = CardParam[SelectIndex].BalnkStartTimecbb);
                            break;
                        case ChipCommon.Enums.ReceiverParamEnum.RowChangPointEndLabCbb:
                            CardParam.ForEach(x => x.RowChangPointEndLabCbb = CardParam[SelectIndex].RowChangPointEndLabCbb);
                            break;
                        case ChipCommon.Enums.ReceiverParamEnum.RowCtrlEndCbb:
                            CardParam.ForEach(x => x.RowCtrlEndCbb = CardParam[SelectIndex].RowCtrlEndCbb);
                            break;
                    }

                    // The selected entry's UI values are written to the receiver card before the
                    // capability update runs, so the update works on the freshly saved values.
                    CardParam[SelectIndex].SaveUIParamToReceiverCard();
                    CardParam[SelectIndex].UpdateCapability(-1f);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged with its message only and then swallowed, so the caller
                // gets no sign that the sync stopped partway.
                Common.Log.LogHelper.WriteLog(new Common.Log.MsgInfo() { Caption = "CFD977B_ND场频2.1更新参数同步异常=>SynAllFreParam", Content = ex.Message, ErrLevel = Common.Log.ErrLevel.录入数据异常 });
            }
        }

        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            // The base replacement always runs; the chip-specific bytes below are applied only to
            // non-null buffers of at least 512 bytes.
            base.IReplace02Address(ref data, isSmartMode);
            if (data == null || data.Length < 512)
            {
                return;
            }

            // These fixed values overwrite whatever the base call put at offsets 425 and 473.
            data[425] = 0x54;

            data[473] = 0x00;
        }

        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
            // Here the length check comes before the base call, so null buffers and buffers under
            // 1016 bytes get no replacement at all, base or chip-specific.
            if (data == null || data.Length < 1016)
            {
                return;
            }

            base.IReplacecbbAddress(data, isSmartMode);

            // After the base pass, the shared receiver card's data is written into the same buffer
            // by ChipHelper.
            ChipHelper.IReplacecbbData(data,_receiverCard);
        }

        private void IReplacecbbBadPoint(byte[] data)
        {
            // Bad-point buffers always go through the non-smart path, whatever mode the caller
            // used.
            IReplacecbbAddress(data, false);
        }

        /// <summary>
        /// Builds three scan-board buffers on the shared card in order: display, bad point and
        /// power-on. The register snapshots are stored in ConstData before the buffers built after
        /// them.
        /// </summary>
        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            _receiverCard.ConstData.ChipRegisterBadPoint = WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups, 2);
            _receiverCard.Scanboard02Info.SendDataDisplay = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard,
                isSmartMode);
            // The display buffer is patched with the default isSmartMode of false, even when it
            // was generated with true.
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataDisplay);


            _receiverCard.Scanboard02Info.SendDataBadPoint = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard,
                isSmartMode);
            IReplacecbbBadPoint(_receiverCard.Scanboard02Info.SendDataBadPoint);
            // The power-on snapshot uses CopyRegValueGroup without the extra argument 2 that the
            // bad-point snapshot passes.
            _receiverCard.ConstData.ChipRegisterLatPower = WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups);
            _receiverCard.Scanboard02Info.SendDataPowerOn = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataPowerOn);
        }

        public override bool FilledModuleInfoToScanBoardProperty()
        {
            // ScanType is saved before the base call and restored only when that call succeeds; on
            // failure the base result is returned with whatever ScanType the base left.
            var temp = SmartSettingConstValue.Instance.NextStepParamInstance.ScanType;
            var eq = base.FilledModuleInfoToScanBoardProperty();
            if (!eq)
            {
                return eq;
            }

            SmartSettingConstValue.Instance.NextStepParamInstance.ScanType = temp;

            // Once the base step succeeds, the chip helper's result alone decides the return
            // value.
            var result = Chip_CDF977B_ND_AutoSetProperty.FilledModuleInfoToScanBoardProperty(_receiverCard);
            return result;
        }

        public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            // The base result is ignored, so this step always reports true.
            base.UpdateScanBoardParamAfterScanSetting(param);

            Chip_CDF977B_ND_AutoSetProperty.UpdateScanBoardParamAfterScanSetting(_receiverCard);
            return true;
        }

        public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterDistributionFinish(param);
            Chip_CDF977B_ND_AutoSetProperty.UpdateScanBoardParamAfterDistributionFinish(_receiverCard);
            return true;
        }

        public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            base.UpdateScanParamBeforeReturnScanSetting(card);
            // Unlike the other steps, this one works on the card passed in, not on the shared
            // field.
            Chip_CDF977B_ND_AutoSetProperty.UpdateScanParamBeforeReturnScanSetting(card);
        }
    }
}
