/*
 * Code-behind for the extend user control: it loads its XAML and creates a new
 * `UC_SM16519S_ExtendViewModel` as its data context.
 */
using ChipCommon.Enums;
using Chip_SM16519S_Pro.ExtendProperties;
using System.Windows;
using System.Windows.Controls;

namespace Chip_SM16519S_Pro.ViewModel
{
    /// <summary>
    /// UC_SM16519S_Extend.xaml 的交互逻辑
    /// </summary>
    public partial class UC_SM16519S_Extend : UserControl
    {
        public UC_SM16519S_Extend()
        {
            InitializeComponent();
            this.DataContext = new UC_SM16519S_ExtendViewModel();
        }
    }
}
