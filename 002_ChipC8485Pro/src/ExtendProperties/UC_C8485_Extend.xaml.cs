/*
 * WPF code-behind that loads the control's XAML, then binds it to a new view model.
 */
using System.Windows.Controls;

namespace Chip_C8485_Pro.ExtendProperties
{
    /// <summary>
    /// UC_C8485_Extend.xaml 的交互逻辑
    /// </summary>
    public partial class UC_C8485_Extend : UserControl
    {
        public UC_C8485_Extend()
        {
            InitializeComponent();
            // Each control instance gets its own view model, which its XAML bindings resolve
            // against.
            this.DataContext = new UC_C8485_ExtendViewModel();
        }
    }
}
