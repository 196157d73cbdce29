using System.Windows.Controls;

namespace Chip_SM16330_Pro.ExtendProperties
{
    /// <summary>
    /// The SM16330 register panel: the open-circuit switch, the bad-point removal and the default
    /// restore of its view model.
    /// </summary>
    public partial class UC_SM16330_Extend : UserControl
    {
        public UC_SM16330_Extend()
        {
            InitializeComponent();
            DataContext = new UC_SM16330_ExtendViewModel();
        }
    }
}
