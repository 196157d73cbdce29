/*
 * Code-behind for the extend control: after loading its XAML, it assigns a new
 * UC_CFD8385_ND_ExtendViewModel as its DataContext.
 */
using System.Windows.Controls;
namespace Chip_CFD8385_ND_Pro.ViewModel
{
    /// <summary>
    /// UC_CFD8385_ND_Extend.xaml 的交互逻辑
    /// </summary>
    public partial class UC_CFD8385_ND_Extend : UserControl
    {
        public UC_CFD8385_ND_Extend()
        {
            this.InitializeComponent();
            this.DataContext = new Chip_CFD8385_ND_Pro.ExtendProperties.UC_CFD8385_ND_ExtendViewModel();
        }
    }
}
