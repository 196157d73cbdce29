/*
 * WPF code-behind for a user control that loads its XAML and sets a new
 * UC_ICND2153U_ExtendViewModel as its DataContext.
 */
using Chip_ICND2153U_Pro.ExtendProperties;
using Common.Controls;
using Nova.SampleFrameWork.UI.Wpf;
using System.Windows;
using System.Windows.Controls;


namespace Chip_ICND2153U_Pro.ViewModel
{
  /// <summary>
  /// UC_ICND2153U_Extend.xaml 的交互逻辑
  /// </summary>
  public partial class UC_ICND2153U_Extend : UserControl
  {
    public UC_ICND2153U_Extend()
    {
      InitializeComponent();
      this.DataContext = new UC_ICND2153U_ExtendViewModel();
    }
  }
}
