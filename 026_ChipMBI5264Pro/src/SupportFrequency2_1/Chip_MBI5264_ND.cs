/*
 * Chip plugin for the MBI5264_ND, registered through the ChipPlugin attribute together with the UI
 * and capability-updater type names it names. It works on a shared ReceiverCard instance. On
 * cleanup it releases references held by capability items and register view models. It also
 * initializes the capability item for each added frequency band, builds the display, bad-point and
 * power-on CBB packets, and patches fixed bytes in the CBB and 0x02 packets. Its scan-setting and
 * distribution steps of automatic setup call the base class first and then pass the card or the
 * step parameters to ChipMbi5264NdAutoSetProperty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChipCommon.Attributes;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Nova.DMLayer.Common;
using Nova.DMLayer.Common.Data;
using Nova.DMLayer.LDParse;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommonUI.CommonUI;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.PDLayer.Plugins.ChipCommonData;
using Nova.SampleFrameWork.Common;
using Nova.SampleFrameWork.Common.Protocol;
using Nova.SILayer.HardwareWrapper;
using PDLayer.Bin;
using ScanBoardAccessor;
using Nova.PDLayer.Plugins.ChipCommon;
using Common.SmartSetting.CommonData;
using Chip_MBI5264_Pro.SmartSettings;
using Common.Public.Enums;
using Chip_MBI5264_Pro.CommonClass;
using Nova.PDLayer.Plugins;
using Common.SmartSetting;
using Chip_MBI5264_Pro.ViewModel;
using Nova.DMLayer.OperationObject.ReceiverCard;
using Nova.PDLayer.Plugins.ChipCommon.Models;

namespace Chip_MBI5264_Pro.SupportFrequency2_1
{
  [ChipPlugin("MBI5264_ND", "1", true, "1.0.0.1", "5264场频自适应2.1",
         MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll," +
         "Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
         AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY",
         UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp",
         VsFreqVersion = FreVerionEnum.FreVerionNewGray2_2)]
    public class Chip_MBI5264_ND : ChipAbstract2<Chip_MBI5264_ND_Capability>,
                                                ICommunication2,
                                                 IConvertChipReadDataFromScanBoard,
                                                   ICommonCbbInterface
    {
        /// <summary>
        /// Taken from the shared singleton when the plugin is created. ClearReferences sets it to
        /// null, so methods that use it without a null check throw afterwards.
        /// </summary>
        private ReceiverCard receiver = CommonConstValue.Instance.ReceiverCardInstance;

        protected override void ClearReferences()
        {
            this.receiver = null;
            base.ClearReferences();
        }

        protected override void ClearCardParamReferences()
        {
            // The foreach casts each element, so any item that is not a Chip_MBI5264_ND_Capability
            // throws InvalidCastException.
            foreach (Chip_MBI5264_ND_Capability item in this.CardParam)
            {
                item.ClearReferences();
            }

            base.ClearCardParamReferences();
        }

        protected override void ClearRegisterVMReferences()
        {
            if (Register?.Count > 0)
            {
                foreach (RegisterModel register in Register)
                {
                    // Register models whose control has no DataContext of this view-model type are
                    // skipped.
                    UC_5264ViewModel ucvm = register.UC_Resister?.DataContext as UC_5264ViewModel;
                    if (ucvm != null)
                    {
                        ucvm.ClearReferences();
                    }
                }
            }

            base.ClearRegisterVMReferences();
        }

        /// <summary>
        /// 添加频段
        /// </summary>
        /// <param name="addFrequencyModel"></param>
        public override void AddItem(AddFrequencyModel addFrequencyModel)
        {
            base.AddItem(addFrequencyModel);

            
            // Relies on base.AddItem having appended the new band, so the last CardParam entry and
            // the last default both belong to it; an empty list would index −1. Init receives the
            // register set at the current SelectIndex.
            int cardcount = CardParam.Count;
            CardParam[cardcount - 1].Init(this, 
                    Register[SelectIndex].Registers, FrequencyDefaults[cardcount - 1], true);
            UpdateGrainSync();
        }
        /// <summary>
        /// Writes scan count minus one into all three colour channels. The low five bits go into
        /// bits 12..8 of register 0, and bit 5 goes into bit 2 of register 6. For example, 64 scans
        /// give 63, so 31 and 1; 32 scans give 31 and 0. The list needs at least seven entries.
        /// </summary>
        private void SetScanToRegister(List<Register> registers)
        {
            // Returns with the registers unchanged when there are none or the card data is
            // missing.
            if (registers == null || registers.Count <= 0 || receiver == null || receiver.ConstData == null || receiver.ConstData.CabinetConstructionInfo.ModuleInfos == null)
            {
                return;
            }
            int scancount = (int)receiver.ConstData.CabinetConstructionInfo.ModuleInfos[0].ScanType;
            registers[0].R = UIntOperation.SetBitsValue(registers[0].R, 12, 8, (ushort)((scancount - 1) & 0x1F));
            registers[0].G = UIntOperation.SetBitsValue(registers[0].G, 12, 8, (ushort)((scancount - 1) & 0x1F));
            registers[0].B = UIntOperation.SetBitsValue(registers[0].B, 12, 8, (ushort)((scancount - 1) & 0x1F));
            registers[6].R = UIntOperation.SetBitsValue(registers[6].R, 2, 2, (ushort)(((scancount - 1) >> 5) & 0x1));
            registers[6].G = UIntOperation.SetBitsValue(registers[6].G, 2, 2, (ushort)(((scancount - 1) >> 5) & 0x1));
            registers[6].B = UIntOperation.SetBitsValue(registers[6].B, 2, 2, (ushort)(((scancount - 1) >> 5) & 0x1));
        }
        #region 芯片黑点

        /// <summary>
        /// 芯片黑点方案：备份寄存器，生成显示、黑点和上电数据包
        /// </summary>
        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            // The register groups are backed up into ChipRegisterBadPoint, and
            // CommonFunc.SetBadPointRegiser is applied to the card, before any packet is built.
            receiver.ConstData.ChipRegisterBadPoint = WriteRegisterHelper.CopyRegValueGroup(receiver.ConstData.ChipRegisterGroups, 16);
            CommonFunc.SetBadPointRegiser(receiver);
            // Three packets are built from the card in turn. The display and power-on packets get
            // the address patch; the bad-point packet goes through IReplacecbbBadPoint, which
            // applies the same patch plus its own bytes.
            byte[] sendDataDisplay = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(receiver, isSmartMode);
            receiver.Scanboard02Info.SendDataDisplay = sendDataDisplay;
            this.IReplacecbbAddress(receiver.Scanboard02Info.SendDataDisplay);
            byte[] sendDataBadp = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(receiver, isSmartMode);
            receiver.Scanboard02Info.SendDataBadPoint = sendDataBadp;
            this.IReplacecbbBadPoint(receiver.Scanboard02Info.SendDataBadPoint);
            // The register groups are copied into ChipRegisterLatPower before the power-on packet
            // is built.
            receiver.ConstData.ChipRegisterLatPower = WriteRegisterHelper.CopyRegValueGroup(receiver.ConstData.ChipRegisterGroups);
            byte[] sendDataLat = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(receiver, isSmartMode);
            receiver.Scanboard02Info.SendDataPowerOn = sendDataLat;
            this.IReplacecbbAddress(receiver.Scanboard02Info.SendDataPowerOn);
            // Fixed byte lists, one per packet kind; the bad-point list has six entries and the
            // other two have sixteen.
            receiver.ConstData.LatRamPowerOn = new byte[] { 0x04, 0x08, 0x10, 0x12, 0x0D, 0x0F, 0x06, 0x17, 0x18, 0x19, 0x1A, 0x1B, 0x1C, 0x1D, 0x1E, 0x1F };
            receiver.ConstData.LatRamDisplay = new byte[] { 0x04, 0x08, 0x10, 0x12, 0x0D, 0x0F, 0x06, 0x17, 0x18, 0x19, 0x1A, 0x1B, 0x1C, 0x1D, 0x1E, 0x1F };
            receiver.ConstData.LatRamBadPoint = new byte[] { 0x04, 0x10, 0x12, 0x0D, 0x10, 0x12 };
        }
        #endregion
        /// <summary>
        /// 对指定数据中的相关信息进行信息替换，目的为了重新产生一个新的数据包，以用于发送
        /// </summary>
        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
            // Null packets and packets shorter than 1024 bytes are left untouched. Otherwise the
            // base class and then CommonFunc change the same array in place.
            if (data == null || data.Length < 1024)
            {
                return;
            }

            base.IReplacecbbAddress(data, isSmartMode);
            CommonFunc.IReplacecbbData(data, receiver);
        }
        public void IReplacecbbBadPoint(byte[] data)
        {
            if (data == null || data.Length < 1024)
            {
                return;
            }
            this.IReplacecbbAddress(data);
            // Writes BalnkStartTimecbbSend / 8 / DCLK cycle as a little-endian pair, low byte at
            // 64 and high byte at 65. For example, 4000 / 8 / 4 = 125 gives 125 and 0.
            data[64] = (byte)(receiver.ConstData.DecodeParamCBB.BalnkStartTimecbbSend / 8f /
                       receiver.ConstData.CapabilityParam.DclkUnitCycle);
            data[65] = (byte)((int)(receiver.ConstData.DecodeParamCBB.BalnkStartTimecbbSend / 8f /
                                receiver.ConstData.CapabilityParam.DclkUnitCycle) >> 8);
            data[123] = 0x06;
        }
        /// <summary>
        /// 设置扫描板默认参数(0x02指令)
        /// 第425字节由寄存器0的第13位决定，第469字节此处写死
        /// </summary>
        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            // The base class runs before the length check and receives the array by ref, so the
            // check applies to whatever array the base leaves in data.
            base.IReplace02Address(ref data, isSmartMode);
            if (data == null || data.Length < 512)
            {
                return;
            }
            // Byte 425 is 0x55 when bit 13 of register group 0 is set, and 0x54 otherwise.
            data[425] = UIntOperation.GetBitsValue(receiver.ConstData.ChipRegisterGroups[0].Red, 13, 13) == 1 ? (byte)0x55 : (byte)0x54;
            data[469] = (byte)0x55;
        }
        public override bool FilledModuleInfoToScanBoardProperty()
        {
            // A failing base fill stops here, so the helper's fill runs only after the base
            // succeeds.
            if (!base.FilledModuleInfoToScanBoardProperty())
            {
                return false;
            }
            return ChipMbi5264NdAutoSetProperty.FilledModuleInfoToScanBoardProperty();
        }
        public override bool UpdateScanBoardParamAfterScanSetting(AutoSetStepParam param)
        {
            // The base result is ignored, and this method always reports success.
            base.UpdateScanBoardParamAfterScanSetting(param);
            ChipMbi5264NdAutoSetProperty.UpdateScanBoardParamAfterScanSetting(param);

            return true;
        }
        public override bool UpdateScanBoardParamAfterDistributionFinish(AutoSetStepParam param)
        {
            base.UpdateScanBoardParamAfterDistributionFinish(param);
            // The helper receives the shared card rather than the step parameters.
            ChipMbi5264NdAutoSetProperty.UpdateScanBoardParamAfterDistributionFinish(receiver);

            return true;
        }

        public override bool GetAutoStepRGBShowHeight(out int height)
        {
            height = ChipMbi5264NdAutoSetProperty.MaxScancount;
            return true;
        }

        public override bool IsSupportScanType(AutoSetStepParam param)
        {
            var maxscancount = ChipMbi5264NdAutoSetProperty.MaxScancount;
            // A null parameter or a scan type above MaxScancount is rejected; a scan type equal to
            // it is accepted.
            if (param == null || (int)param.ScanType > maxscancount)
            {
                return false;
            }
            return true;
        }
        public override List<T> GetPackagesEnterDistributePoint<T>()
        {
            List<T> packages = new List<T>();
            // PackageRequest yields an empty list, Block yields one block, and any other type
            // yields an empty list.
            if (typeof(T) == typeof(PackageRequest))
            {
                return new List<T>();
            }

            if (typeof(T) == typeof(Block))
            {
                // The cast goes through object because a generic T cannot be cast directly from
                // Block. The block carries a single zero byte addressed to 0x2000104.
                packages.Add((T)(object)GetPackage<Block>(SendPackage.GetBlock(new byte[1], 0x2000104, 50, 0x00, 0x00)));
            }

            return packages;
        }

        public override void UpdateScanParamBeforeReturnScanSetting(ReceiverCard card)
        {
            base.UpdateScanParamBeforeReturnScanSetting(card);
            ChipMbi5264NdAutoSetProperty.UpdateScanParamBeforeReturnScanSetting(card);
        }
    }
}
