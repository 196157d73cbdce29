using ChipCommon.Attributes;
using ChipCommon.Helper;
using ChipCommon.Interfaces;
using Common.Public.Enums;
using Nova.DMLayer.Object;
using Nova.PDLayer.Plugins.ChipCommon.Abstracts;
using Nova.SampleFrameWork.Common;
using Nova.SILayer.HardwareWrapper;
using ScanBoardAccessor;

namespace Chip_DP3366sCBB_Pro.SupportFrequency
{
    /// <summary>
    /// The DP3366S_CBB driver chip on the frame-rate 2.x pages: its presets, registers and packets
    /// are the base's, its timing the capability's (Chip_DP3366SCBB_Capability).
    /// </summary>
    [ChipPlugin("DP3366S_CBB", "1", true, "1.0.0.1", "222222",
        MainFrmDllFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.CommonUI.UC_FrequencyContent",
        AddFrequencyFullName = "Nova.PDLayer.Plugins.ChipCommonUI.dll,Nova.PDLayer.Plugins.ChipCommon.AddFrequencyUIs.AddFrequency_CPNZSY2",
        UpdateCapabilityFullName = "ChipCommon.dll,ChipCommon.Instances.UpdateCapabilityByCharp", VsFreqVersion = FreVerionEnum.Version2_1)]
    public class Chip_DP3366SCBB : ChipAbstract2<Chip_DP3366SCBB_Capability>, ICommunication2, IConvertChipReadDataFromScanBoard, ICommonCbbInterface
    {
        /// <summary>
        /// The cbb blocks and register sets the card keeps for display, bad-point detection and
        /// power-on: the display block patched for the chip, the same block for detection, and
        /// copies of the card's registers (power-on then sends the display block).
        /// </summary>
        public void SetRegisterBadPoint(bool isSmartMode = false)
        {
            var card = CommonConstValue.Instance.ReceiverCardInstance;
            card.ConstData.ChipRegisterBadPoint = WriteRegisterHelper.CopyRegValueGroup(card.ConstData.ChipRegisterGroups);
            card.ConstData.ChipRegisterLatPower = WriteRegisterHelper.CopyRegValueGroup(card.ConstData.ChipRegisterGroups);
            card.Scanboard02Info.SendDataDisplay = NormalSingleton<ReceiverCardOperate>.Instance.ScanboardCbbData(card, isSmartMode);
            IReplacecbbAddress(card.Scanboard02Info.SendDataDisplay, isSmartMode);
            card.Scanboard02Info.SendDataBadPoint = (byte[])card.Scanboard02Info.SendDataDisplay.Clone();
        }
    }
}
