using System.Windows.Controls;

namespace Chip_ICND1069L_Pro.ExtendProperties
{
    /// <summary>
    /// The extended register page the capability's [ChipChild] names; each page has its own view
    /// model.
    /// </summary>
    public partial class UC_ICND1069L_Extend : UserControl
    {
        public UC_ICND1069L_Extend()
        {
            InitializeComponent();
            this.DataContext = new UC_ICND1069L_ExtendViewModel();
        }
    }
}
