/*
 * Code-behind for the drive user control: it builds the XAML content, then gives it a new MBS7264
 * extend view model as the data context for its bindings.
 */
namespace Chip_MBS7264_ND_Pro
{
    using System.Windows.Controls;
    using Chip_MBS7264_ND_Pro.ViewModel;
    using Common.Log;
    using Common.Params;
    using GalaSoft.MvvmLight.Messaging;


    /// <summary>
    /// UC_7264Drive.xaml 的交互逻辑
    /// </summary>
    public partial class UC_7264Drive : UserControl
    {
        public UC_7264Drive()
        {
            this.InitializeComponent();
            this.DataContext = new UC_MBS7264_ND_ExtendViewModel();
        }
    }
}
