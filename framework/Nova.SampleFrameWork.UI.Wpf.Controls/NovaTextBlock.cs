using System.Windows;
using System.Windows.Controls;

namespace Nova.SampleFrameWork.UI.Wpf.Controls
{
    /// <summary>
    /// A read-only text field of the chip screens; IsError marks a value out of its limits.
    /// </summary>
    public class NovaTextBlock : System.Windows.Controls.Control
    {
        public static readonly DependencyProperty IsErrorProperty = DependencyProperty.Register(nameof(IsError), typeof(bool), typeof(NovaTextBlock));

        public bool IsError
        {
            get { return (bool)GetValue(IsErrorProperty); }
            set { SetValue(IsErrorProperty, value); }
        }

        /// <summary>
        /// The width of the description column, and the unit shown after the value.
        /// </summary>
        public static readonly DependencyProperty DescWidthProperty = DependencyProperty.Register(nameof(DescWidth), typeof(GridLength), typeof(NovaTextBlock));

        public GridLength DescWidth
        {
            get { return (GridLength)GetValue(DescWidthProperty); }
            set { SetValue(DescWidthProperty, value); }
        }

        public static readonly DependencyProperty UnitProperty = DependencyProperty.Register(nameof(Unit), typeof(string), typeof(NovaTextBlock));

        public string Unit
        {
            get { return (string)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }

        /// <summary>
        /// The tip shown beside the value (e.g. the formula it comes from).
        /// </summary>
        public static readonly DependencyProperty DescTipProperty = DependencyProperty.Register(nameof(DescTip), typeof(string), typeof(NovaTextBlock));

        public string DescTip
        {
            get { return (string)GetValue(DescTipProperty); }
            set { SetValue(DescTipProperty, value); }
        }
    }
}
