using System.Windows.Controls;

namespace Chip_DP3368CBB_Pro.ViewModel
{
    /// <summary>
    /// The register page the capability's [ChipChild] names; each page has its own view model.
    /// </summary>
    public partial class UC_DP3368CBB_Extend : UserControl
    {
        public UC_DP3368CBB_Extend()
        {
            InitializeComponent();
            this.DataContext = new UC_DP3368CBB_ExtendViewModel();
        }
    }
}
