/*
 * Code-behind for a WPF user control: it loads its XAML and sets a new
 * UC_ICND2055_ND_ExtendViewModel as its data context.
 */
using System.Windows.Controls;
using Chip_ICND2055_ND_Pro.ExtendProperties;

namespace Chip_ICND2055_ND_Pro.ViewModel
{
	public partial class UC_ICND2055_ND_Extend : UserControl
	{
		public UC_ICND2055_ND_Extend()
		{
			this.InitializeComponent();
			DataContext = new UC_ICND2055_ND_ExtendViewModel();
		}
	}
}
