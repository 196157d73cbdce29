using System.Windows.Controls;

namespace Chip_ICND2165_ND_Pro.ExtendProperties
{
    /// <summary>
    /// The extended register page the capability's [ChipChild] names; each page has its own view
    /// model.
    /// </summary>
    public partial class UC_ICND2165_ND_Extend : UserControl
    {
        public UC_ICND2165_ND_Extend()
        {
            InitializeComponent();
            this.DataContext = new UC_ICND2165_ND_ExtendViewModel();
        }
    }
}
