/*
 * Code-behind for the extend control: loads its XAML and gives it a new
 * UC_MBI5251_ND_ExtendViewModel as DataContext.
 */
using Chip_MBI5251_ND_Pro.ExtendProperties;
using System.Windows.Controls;

namespace Chip_MBI5251_ND_Pro.ViewModel
{
    /// <summary>
    /// UC_MBI5251_ND_Extend.xaml 的交互逻辑
    /// </summary>
    public partial class UC_MBI5251_ND_Extend : UserControl
    {
        public UC_MBI5251_ND_Extend()
        {
            InitializeComponent();
            DataContext = new UC_MBI5251_ND_ExtendViewModel();
        }
    }
}
