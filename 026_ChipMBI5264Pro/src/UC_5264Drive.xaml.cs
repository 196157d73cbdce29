using System.Windows.Controls;
using Chip_MBI5264_Pro.ViewModel;

namespace Chip_MBI5264_Pro
{
    /// <summary>
    /// The extended register page the capability's [ChipChild] names; each page has its own view
    /// model.
    /// </summary>
    public partial class UC_5264Drive : UserControl
    {
        public UC_5264Drive()
        {
            InitializeComponent();
            this.DataContext = new UC_5264ViewModel();
        }
    }
}
