/*
 * Gives the control a new view model for its bindings and flags each of the three gain boxes (R,
 * G, B) in red whenever its text is not a number from 2 to 30. Each box's TextChanged event calls
 * its own checker, which only changes the text color and never blocks or alters input.
 */
using ScanBoardAccessor;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common.Public;
using Nova.SampleFrameWork.Common;
using Common.Controls;
using ProtocalLibComomon;
namespace Chip_MBS7252_Pro.ExtendProperties
{
    /// <summary>
    /// UC_MBS7252_Extend.xaml 的交互逻辑
    /// </summary>
    public partial class UC_MBS7252_Extend : UserControl
    {
        public UC_MBS7252_Extend()
        {
            InitializeComponent();

            // Each control instance gets its own view model.
            this.DataContext = new UC_MBS7252_ExtendViewModel();
            gainOutR.TextChanged += (s, e) => TextBlockR_TextChanged();
            gainOutG.TextChanged += (s, e) => TextBlockG_TextChanged();
            gainOutB.TextChanged += (s, e) => TextBlockB_TextChanged();
        }
        private void TextBlockR_TextChanged()
        {
            string str = gainOutR.Text;
            float value;
            // The bounds are inclusive: "2" and "30" stay black, while "1.9", "30.5" or empty text
            // turn red.
            if(!float.TryParse(str, out value) || value < 2 || value > 30)
            {
                gainOutR.Foreground = Brushes.Red;
            }
            else
            {
                gainOutR.Foreground = Brushes.Black;
            }
        }

        private void TextBlockG_TextChanged()
        {
            string str = gainOutG.Text;
            float value;
            // Same rule as the red box.
            if (!float.TryParse(str, out value) || value < 2 || value > 30)
            {
                gainOutG.Foreground = Brushes.Red;
            }
            else
            {
                gainOutG.Foreground = Brushes.Black;
            }
        }
        private void TextBlockB_TextChanged()
        {
            string str = gainOutB.Text;
            float value;
            // Same rule as the red box.
            if (!float.TryParse(str, out value) || value < 2 || value > 30)
            {
                gainOutB.Foreground = Brushes.Red;
            }
            else
            {
                gainOutB.Foreground = Brushes.Black;
            }
        }
    }
}
