/*
 * Code-behind for a WPF user control; it loads its XAML and gives each instance a new extend view
 * model as data context.
 */
using Chip_CFD977B_ND_Pro.ExtendProperties;
using System.Windows;
using System.Windows.Controls;

namespace Chip_CFD977B_ND_Pro.ViewModel
{
    /// <summary>
    /// UC_CFD977B_ND_Extend.xaml 的交互逻辑
    /// </summary>
    public partial class UC_CFD977B_ND_Extend : UserControl
    {
        public UC_CFD977B_ND_Extend()
        {
            InitializeComponent();
            this.DataContext = new UC_CFD977B_ND_ExtendViewModel();
        }
    }
}
