/*
 * Code-behind for a chip extension panel that binds a new view model. On a check box click, it
 * writes the selected chip's special register group to the scan board twice, at two addresses. The
 * write happens only when equipment is selected and the connection mode is below LED_Hub75_TCP.
 */
using System.Windows.Controls;

namespace Chip_CFD455C_ND_Pro.ViewModel
{
    using System.Windows;
    using ChipCommon.Helper;
    using ChipCommon.Interfaces;
    using ChipCommon.Model;
    using Chip_CFD455C_ND_Pro.ExtendProperties;
    using Nova.DMLayer.Object;
    using ProtocalLibComomon;
    using ScanBoardAccessor;
    using Singleton;
    using SI.ControllerMode;
    using SI.ControllerMode.Equipment;
    using ThirdGenProtocolLib;

    /// <summary>
    /// UC_CFD455C_ND_Extend.xaml 的交互逻辑
    /// </summary>
    public partial class UC_CFD455C_ND_Extend : UserControl
    {
        public UC_CFD455C_ND_Extend()
        {
            this.InitializeComponent();
            DataContext = new UC_CFD455C_ND_ExtendViewModel();
        }
        
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (null == NormalSingleton<SelectedEquipmentManager>.Instance?.SelectedEquipmentList || NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList.Count <= 0)
            {
                return;
            }
            // Modes at or after LED_Hub75_TCP in the enum skip sending.
            if (NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentConnectionMode >= EquipmentConnectionMode.LED_Hub75_TCP)
            {
                return;
            }
            SendRemoveCheckBadPointsData();
        }
        
        private void SendRemoveCheckBadPointsData()
        {
            // Link-LED如果只采集1565通路，建议去坏点都要去掉
            int selectReceiverCardIndex = CommonConstValue.Instance.ReceiverCardInstance.SelectChipModelIndex;
            // The chip comes from the receiver card's chip list by the selected model index, and
            // the register set by the chip's own SelectIndex.
            IChipCommon chipCommon = (IChipCommon)((System.Collections.Generic.List<object>)CommonConstValue.Instance.ReceiverCardInstance.ChipList)[selectReceiverCardIndex];
            int index = chipCommon.SelectIndex;
            System.Collections.Generic.List<Register> singleRegisters = chipCommon.Register[index].Registers;
            byte[] datas = ChipRegisterHelper.GetSpecialGroupBytes(singleRegisters);
            // 写1th Group
            PackageRequestV3 package = new PackageRequestV3();
            package.ScanboardAddr = 0x1b00_0000;
            package.DataThree = datas;
            SendScanBoardParameters.Instance.Accessor.SendData(package, true);
            // 写2th Group
            package = new PackageRequestV3();
            package.ScanboardAddr = 0x3700_0000 + 0x2000u * (uint)index;
            package.DataThree = datas;
            // The second write sends the same bytes to a base address offset by 0x2000 per
            // register-set index.
            SendScanBoardParameters.Instance.Accessor.SendData(package, true);
        }
    }
}
