/*
 * Loads the control's XAML layout and binds it to a newly created view model.
 */
using System.Windows.Controls;

namespace Chip_SM16380SH_ND_Pro.ExtendProperties
{
    /// <summary>
    /// UC_SM16380SH_ND_Extend.xaml 的交互逻辑
    /// </summary>
    public partial class UC_SM16380SH_ND_Extend : UserControl
    {
        public UC_SM16380SH_ND_Extend()
        {
            InitializeComponent();
            // Each control instance gets its own separate view model.
            DataContext = new UC_SM16380SH_ND_ExtendViewModel();
        }
    }
}
