using System.Windows.Controls;

namespace Chip_ICND2069S_Pro.ExtendProperties
{
    /// <summary>
    /// The extended register page the capability's [ChipChild] names; each page has its own view
    /// model.
    /// </summary>
    public partial class UC_ICND2069S_Extend : UserControl
    {
        public UC_ICND2069S_Extend()
        {
            InitializeComponent();
            this.DataContext = new UC_ICND2069S_ExtendViewModel();
        }
    }
}
