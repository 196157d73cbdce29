/*
 * Code-behind for a WPF user control that loads its XAML and then uses a new
 * UC_MBI5253NewB_ND_ExtendViewModel as its data context.
 */
using System.Windows;
using System.Windows.Controls;
using Chip_MBI5253NewB_ND_Pro.ViewModel;

namespace Chip_MBI5253NewB_ND_Pro
{
    /// <summary>
    /// UC_MBI5253NewB_NDDrive.xaml 的交互逻辑
    /// </summary>
    public partial class UC_MBI5253NewB_NDDrive : UserControl
    {
        public UC_MBI5253NewB_NDDrive()
        {
            InitializeComponent();
            this.DataContext = new UC_MBI5253NewB_ND_ExtendViewModel();
        }
    }
}
