/*
 * Code-behind for the DP3370S extension control, which loads its XAML and then binds a newly
 * created view model as its data context.
 */
using System.Windows.Controls;
using Nova.PDLayer.Plugins.ChipCommon.MVVM;
using System.Windows;
using Nova.DMLayer.Common;

namespace Chip_DP3370S_Pro.ViewModel
{
    /// <summary>
    /// Interaction logic for UC_DP3370S_Extend.xaml
    /// </summary>
    public partial class UC_DP3370S_Extend : UserControl
    {
    
        public UC_DP3370S_Extend()
        {
            InitializeComponent();
            this.DataContext = new UC_DP3370S_ExtendViewModel();
        }
    }
}
