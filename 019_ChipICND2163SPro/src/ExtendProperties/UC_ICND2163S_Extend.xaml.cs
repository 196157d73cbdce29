/*
 * Code-behind for a WPF user control: the constructor builds the XAML-defined content, then binds
 * it to a new view model.
 */
namespace Chip_ICND2163S_Pro.ExtendProperties
{
    using System.Windows;
    using System.Windows.Controls;
    using Chip_ICND2163S_Pro.Capability.SupportFrequencyV2_1;
    using Nova.PDLayer.Plugins.ChipCommon;
    using System.Windows.Markup;
    /// <summary>
    /// UC_ICND2163S_Extend.xaml 的交互逻辑
    /// </summary>
    public partial class UC_ICND2163S_Extend : UserControl
    {
        public UC_ICND2163S_Extend()
        {
            InitializeComponent();

            // Each control instance gets its own view model.
            this.DataContext = new UC_ICND2163S_ExtendViewModel();
        }
    }
}
