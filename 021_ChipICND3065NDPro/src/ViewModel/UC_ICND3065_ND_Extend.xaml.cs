/*
 * Code-behind for the extend user control. At construction it creates its own
 * UC_ICND3065_ND_ExtendViewModel as the DataContext, which is the type that
 * ClearRegisterVMReferences later finds and clears.
 */
using System.Windows;
using System.Windows.Controls;
using Chip_ICND3065_ND_Pro.ExtendProperties;
using Nova.PDLayer.Plugins.ChipCommon.Utilities;
using Nova.PDLayer.Plugins.ChipCommon.ModuleInterface;
using Nova.PDLayer.Plugins.ChipCommon.Enums;
using Nova.DMLayer.Object.ScanBoard;

namespace Chip_ICND3065_ND_Pro.ViewModel
{
    /// <summary>
    /// UC_ICND3065_ND_Extend.xaml 的交互逻辑
    /// </summary>
    public partial class UC_ICND3065_ND_Extend : System.Windows.Controls.UserControl
    {
       
        public UC_ICND3065_ND_Extend()
        {
            InitializeComponent();
            this.DataContext = new UC_ICND3065_ND_ExtendViewModel();
        }
    }
}
