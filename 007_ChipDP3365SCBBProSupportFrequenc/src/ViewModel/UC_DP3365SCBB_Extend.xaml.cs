using Nova.PDLayer.Plugins.ChipCommon.MVVM;
using System.Windows.Controls;

namespace Chip_DP3365SCBB_Pro.ViewModel
{
    /// <summary>
    /// The register page the capability's [ChipChild] names: the DP chips' page.
    /// </summary>
    public partial class UC_DP3365SCBB_Extend : UserControl
    {
        public UC_DP3365SCBB_Extend()
        {
            InitializeComponent();
            this.DataContext = new UC_DP_ExtendViewModel();
        }
    }
}
