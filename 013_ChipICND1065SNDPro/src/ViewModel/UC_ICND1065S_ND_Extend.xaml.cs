/*
 * Code-behind for a WPF user control: it loads its XAML components and uses a new
 * UC_ICND1065S_ND_ExtendViewModel as the data context for its bindings.
 */
using Chip_ICND1065S_ND_Pro.ExtendProperties;
using ChipCommon.Commands;
using ChipCommon.Helper;
using Common.Controls;
using System.Windows;
using System.Windows.Controls;

namespace Chip_ICND1065S_ND_Pro.ViewModel
{
    /// <summary>
    /// UC_ICND1065S_ND_Extend.xaml 的交互逻辑
    /// </summary>
    public partial class UC_ICND1065S_ND_Extend : UserControl
    {
        public UC_ICND1065S_ND_Extend()
        {
            InitializeComponent();
            this.DataContext = new UC_ICND1065S_ND_ExtendViewModel();
        }
    
    }
}
