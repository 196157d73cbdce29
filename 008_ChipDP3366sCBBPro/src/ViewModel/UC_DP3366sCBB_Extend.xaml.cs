/*
 * Defines the WPF extension panel for this chip and its view model, which adds nothing to the
 * shared DP extension view model it inherits.
 */
using System.Windows.Controls;
using Nova.PDLayer.Plugins.ChipCommon.MVVM;
using Nova.SampleFrameWork.Common;
using Nova.DMLayer.Common;

namespace Chip_DP3366sCBB_Pro.ViewModel
{
    /// <summary>
    /// UC_DP3366sCBB_Extend.xaml 的交互逻辑
    /// </summary>
    public partial class UC_DP3366sCBB_Extend : UserControl
    {
        public UC_DP3366sCBB_Extend()
        {
            InitializeComponent();
            // Each control instance creates its own view model, so the XAML bindings resolve
            // against the inherited extension properties.
            DataContext = new UC_DP3366SCBB_ExtendViewModel();
        }
    }

    public class UC_DP3366SCBB_ExtendViewModel : UC_DP_ExtendViewModel
    {
        public UC_DP3366SCBB_ExtendViewModel()
            : base()
        {
            
        }
        

    }
}
