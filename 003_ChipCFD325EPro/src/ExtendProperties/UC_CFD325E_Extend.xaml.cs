/*
 * WPF user control code-behind that builds its XAML layout and binds it to a new view model.
 */
using System.Windows.Controls;

namespace Chip_CFD325E_Pro.ExtendProperties
{
    /// <summary>
    /// UC_CFD325E_Extend.xaml 的交互逻辑
    /// </summary>
    public partial class UC_CFD325E_Extend : UserControl
    {
        public UC_CFD325E_Extend()
        {
            InitializeComponent();
            // Each control instance gets its own view model, so instances share no binding state.
            DataContext = new UC_CFD325E_ExtendViewModel();
        }
    }
}
