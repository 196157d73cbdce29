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
    }
}
