using System;
using Chip_ICND2055_ND_Pro.ExtendProperties;
using ChipCommon.Attributes;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using ChipCommon.Model;
using Common.Public.Enums;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
using Nova.PDLayer.Plugins.ChipCommon;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.SampleFrameWork.Common;
using Nova.SILayer.HardwareWrapper;
using ScanBoardAccessor;

namespace Chip_ICND2055_ND_Pro.SupportFrequency
{
    /// <summary>
    /// The ICND2055_ND driver chip on the frame-rate 2.x pages (Chip_ICN2065 and Chip_FM6565 are
    /// served by it too): its presets, registers and packets are the base's, each preset's timing
    /// a Chip_ICND2055_ND_Capability; it patches the card's 02 and cbb blocks and builds the
    /// display and bad-point blocks.
    /// </summary>
    [ChipPlugin("ICND2055_ND", "1", true, "1.0.0.1", "222222",
        MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2",
        UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp", VsFreqVersion = FreVerionEnum.V2)]
    public class Chip_ICND2055_ND : ChipAbstract2<Chip_ICND2055_ND_Capability>, ICommunication2, IConvertChipReadDataFromScanBoard, ICommonCbbInterface
    {
        /// <summary>
        /// The card in use when the chip is made: the block patches read its registers and timing.
        /// </summary>
        private readonly ReceiverCard _receiverCard = CommonConstValue.Instance.ReceiverCardInstance;

        protected override void ClearRegisterVMReferences()
        {
            foreach (RegisterModel item in Register)
            {
                (item.UC_Resister?.DataContext as UC_ICND2055_ND_ExtendViewModel)?.ClearReferences();
            }
            base.ClearRegisterVMReferences();
        }

        /// <summary>
        /// Byte 425 of the 02 block is the failed-LED switch (register 20 bit 1), as the register
        /// panel sends it to 0x020001A9.
        /// </summary>
        public override void IReplace02Address(ref byte[] data, bool isSmartMode = false)
        {
            base.IReplace02Address(ref data, isSmartMode);
            if (data == null || data.Length < 512)
            {
                return;
            }
            data[425] = (byte)(UIntOperation.GetBitsValue(_receiverCard.ConstData.ChipRegisterGroups[20].Red, 1, 1) == 1 ? 0x55 : 0x54);
            data[493] = 0x01;
        }

        public override void IReplacecbbAddress(byte[] data, bool isSmartMode = false)
        {
            if (data == null || data.Length < 1024)
            {
                return;
            }
            base.IReplacecbbAddress(data, isSmartMode);
            ChipHelper.IReplacecbbData(data, _receiverCard);
        }

        /// <summary>
        /// The bad-point detection block: the display block with the blanking point (DCLK units)
        /// at 64 and the detection mode at 123.
        /// </summary>
        private void IReplacecbbBadPoint(byte[] data)
        {
            IReplacecbbAddress(data);
            int blankingPoint = (int)Math.Ceiling(_receiverCard.ConstData.DecodeParamCBB.BlankTime / (double)_receiverCard.ConstData.CapabilityParam.DclkUnitCycle);
            data[64] = (byte)blankingPoint;
            data[65] = (byte)(blankingPoint >> 8);
            data[123] = 0x10;
        }

        /// <summary>
        /// Builds the card's cbb display and bad-point blocks and its bad-point registers.
        /// </summary>
        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            _receiverCard.ConstData.ChipRegisterBadPoint = WriteRegisterHelper.CopyRegValueGroup(_receiverCard.ConstData.ChipRegisterGroups, 16);
            ChipHelper.SetBadPointRegiser(_receiverCard);
            _receiverCard.Scanboard02Info.SendDataDisplay = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbAddress(_receiverCard.Scanboard02Info.SendDataDisplay);
            _receiverCard.Scanboard02Info.SendDataBadPoint = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(_receiverCard, isSmartMode);
            IReplacecbbBadPoint(_receiverCard.Scanboard02Info.SendDataBadPoint);
        }
    }
}
