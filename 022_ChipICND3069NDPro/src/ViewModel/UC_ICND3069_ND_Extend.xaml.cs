/*
 * Code-behind for the chip's extended-settings control: after loading its XAML, each control
 * instance creates its own view model and uses it as the DataContext.
 */
using Chip_ICND3069_ND_Pro.ExtendProperties;
using System.Windows.Controls;
using System.Windows;
using Common.Controls;

namespace Chip_ICND3069_ND_Pro.ViewModel
{
    /// <summary>
    /// UC_ICND3069_ND_Extend.xaml的交互逻辑
    /// </summary>
    public partial class UC_ICND3069_ND_Extend : UserControl
    {
        /// <summary>
        /// 构造一个3069芯片接收卡扩展控件
        /// </summary>        
        public UC_ICND3069_ND_Extend()
        {
            InitializeComponent();
            this.DataContext = new UC_ICND3069_ND_ExtendViewModel();            
        }
    }
}
