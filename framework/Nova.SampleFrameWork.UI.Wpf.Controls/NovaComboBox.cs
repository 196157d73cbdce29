using System.Windows;
using System.Windows.Controls;

namespace Nova.SampleFrameWork.UI.Wpf.Controls
{
    /// <summary>
    /// A drop-down list of the chip screens; IsError marks a choice out of range.
    /// </summary>
    public class NovaComboBox : ComboBox
    {
        public static readonly DependencyProperty IsErrorProperty = DependencyProperty.Register(nameof(IsError), typeof(bool), typeof(NovaComboBox));

        public bool IsError
        {
            get { return (bool)GetValue(IsErrorProperty); }
            set { SetValue(IsErrorProperty, value); }
        }
    }
}
