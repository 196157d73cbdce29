/*
 * This is the code-behind for an MBS7253 extended-settings panel, bound to a new
 * UC_MBS7253_ExtendViewModel. When either of two numeric boxes loses focus, a time is computed
 * from its value and the shared receiver card's clock values, and a label turns red if that time
 * falls below a threshold. Three gain read-back boxes turn red when their parsed value leaves the
 * range 0.7 to 15.
 */
using System;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Nova.DMLayer.Object;
using Nova.DMLayer.Object.ScanBoard;
namespace Chip_MBS7253_Pro.ExtendProperties
{
    /// <summary>
    /// UC_MBS7253_Extend.xaml 的交互逻辑
    /// </summary>
    public partial class UC_MBS7253_Extend : UserControl
    {
        public UC_MBS7253_Extend()
        {
            InitializeComponent();
            //设置数据环境
            this.DataContext = new UC_MBS7253_ExtendViewModel();
            // These checks run on LostFocus, so the label colour changes only when the user leaves
            // the box, not on every keystroke.
            numericUpDown_RAdvancedLowGrayCompsention.LostFocus += (s, e) => CheckTextValueThree();
            numericUpDown_RAdvancedLowGrayCompsentime.LostFocus += (s, e) => CheckTextValueSix();

            //当前增益的回读变化标红
            gainOutR.TextChanged += (s, e) => TextBlockR_TextChanged();
            gainOutG.TextChanged += (s, e) => TextBlockG_TextChanged();
            gainOutB.TextChanged += (s, e) => TextBlockB_TextChanged();
        }
        private void TextBlockR_TextChanged()
        {
            // The last two characters are dropped before parsing, so at least two are needed. For
            // example, "2.50" becomes "2." and parses as 2, which stays black.
            if (gainOutR.Text == null || gainOutR.Text.Length < 2)
            {
                return;
            }
            string a = gainOutR.Text.Substring(0, gainOutR.Text.Length-2);
            float gain;
            // If the text can't be parsed, the colour stays as it was.
            if (!float.TryParse(a, out gain))
            {
                return;
            }

            // Both bounds are allowed, so 15 stays black and anything above it turns red.
            if (gain < 0.7 || gain > 15)
            {
                gainOutR.Foreground = Brushes.Red;
                return;
            }
            else
            {
                gainOutR.Foreground = Brushes.Black;
                return;
            }
        }
        private void TextBlockG_TextChanged()
        {
            if (gainOutG.Text == null || gainOutG.Text.Length < 2)
            {
                return;
            }
            // This follows the same trim, parse and range rule as the red channel.
            string a = gainOutG.Text.Substring(0, gainOutG.Text.Length - 2);
            float gain;
            if (!float.TryParse(a, out gain))
            {
                return;
            }

            if (gain < 0.7 || gain > 15)
            {
                gainOutG.Foreground = Brushes.Red;
                return;
            }
            else
            {
                gainOutG.Foreground = Brushes.Black;
                return;
            }
        }
        private void TextBlockB_TextChanged()
        {
            if (gainOutB.Text == null || gainOutB.Text.Length < 2)
            {
                return;
            }
            // This follows the same trim, parse and range rule as the red channel.
            string a = gainOutB.Text.Substring(0,gainOutB.Text.Length-2);
            float gain;
            if (!float.TryParse(a, out gain))
            {
                return;
            }
            if (gain < 0.7 || gain > 15)
            {
                gainOutB.Foreground = Brushes.Red;
                return;
            }
            else
            {
                gainOutB.Foreground = Brushes.Black;
                return;
            }
        }
        private void CheckTextValueThree()
        {
            // The label is red below 300 and black at 300 or above. The second box uses a
            // threshold of 600.
            if (CaclTdead(System.Convert.ToInt16(numericUpDown_RAdvancedLowGrayCompsention.Value))<300)
            {
                textBlockName.Foreground = Brushes.Red;
            }
            else
            {
                textBlockName.Foreground = Brushes.Black;
            }
        }
        private void CheckTextValueSix()
        {
            if(CaclTdead(System.Convert.ToInt16(numericUpDown_RAdvancedLowGrayCompsentime.Value)) < 600)
            {
                textTimeName.Foreground = Brushes.Red;
            }
            else
            {
                textTimeName.Foreground = Brushes.Black;
            }
        }
        static double CaclTdead(int value)
        {
            // The formula is (value + 16) / (M / (N·G·DIV)) · 8 · DclkUnitCycle, rounded to 2
            // places. For example, with a box value of 14, M of 100, N, G and DIV all 1, and
            // DclkUnitCycle 20, the result is 30 / 100 · 8 · 20 = 48.
            value += 16;
            ReceiverCard currentRC = CommonConstValue.Instance.ReceiverCardInstance;
            // Multiplying by 1.0f makes this division floating-point, so M below N·G·DIV still
            // gives a fraction instead of 0.
            float clockSrc = (currentRC.ConstData.CapabilityParam.GclkFreqM * 1.0f / (currentRC.ConstData.CapabilityParam.GclkFreqN * currentRC.ConstData.CapabilityParam.GclkFreqG * currentRC.ConstData.CapabilityParam.GclkFreqDIV));

            return Math.Round(value / clockSrc * 8 * currentRC.ConstData.CapabilityParam.DclkUnitCycle, 2);
        }
    }

}
