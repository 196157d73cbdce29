/*
 * Builds the control's XAML-defined element tree, then gives each instance its own newly created
 * view model as its binding source.
 */
using Chip_ICND3150S_Pro.Core;
using System.Windows;
using System.Windows.Controls;

namespace Chip_ICND3150S_Pro.ExtendProperties
{
    /// <summary>
    /// Interaction logic for UC_ICND3150S_Extend.xaml
    /// </summary>
    public partial class UC_ICND3150S_Extend : UserControl
    {
        public UC_ICND3150S_Extend()
        {
            InitializeComponent();
         
            // Bindings declared in the XAML without an explicit source resolve against this
            // object.
            this.DataContext = new UC_ICND3150S_ExtendViewModel();
        }
    }
}
