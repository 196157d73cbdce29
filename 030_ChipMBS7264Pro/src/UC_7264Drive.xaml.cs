/*
 * Builds the 7264 drive panel, binds it to a new UC_MBS7264_ExtendViewModel, and paints the
 * extendUI element tree with one AliceBlue brush by walking it recursively.
 */
namespace Chip_MBS7264_Pro
{
    using Chip_MBS7264_Pro.ViewModel;
    using Common.Controls;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media;

    /// <summary>
    /// UC_7264Drive.xaml 的交互逻辑
    /// </summary>
    public partial class UC_7264Drive : UserControl
    {
        SolidColorBrush lctColor = new SolidColorBrush(Colors.AliceBlue);


        public UC_7264Drive()
        {
            this.InitializeComponent();

            this.DataContext = new UC_MBS7264_ExtendViewModel();
            // Runs after InitializeComponent, since extendUI exists only once the XAML is loaded.
            this.LCTChangeBackgroundColor(this.extendUI);
        }

        /// <summary>
        /// A Control gets the brush but its content is not visited, a Border passes it on to its
        /// Child, and a Panel to each child. A null element matches no branch and is skipped.
        /// </summary>
        private void LCTChangeBackgroundColor(UIElement element)
        {
            if (element is Control)
            {
                (element as Control).Background = this.lctColor;
            }
            else if (element is Border)
            {
                (element as Border).Background = this.lctColor;

                this.LCTChangeBackgroundColor((element as Border).Child);
            }

            if (element is Panel)
            {
                foreach (UIElement ele in (element as Panel).Children)
                {
                    this.LCTChangeBackgroundColor(ele);
                }
            }
            else if (element is GroupBox)
            {
                (element as GroupBox).Background = this.lctColor;
            }
        }
    }
}
