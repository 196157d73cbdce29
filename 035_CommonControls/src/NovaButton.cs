/*
 * A WPF Button that copies its Text property into Content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Common.Controls
{
    /// <summary>
    /// The program's button; Text is shown as its content.
    /// </summary>
    public class NovaButton : Button
    {
        /// <summary>
        /// The callback runs only when Text changes, so Content is left alone while Text keeps its
        /// null default. A later Text change overwrites any Content set directly.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(NovaButton),
            new PropertyMetadata(null, (d, e) => ((NovaButton)d).Content = e.NewValue));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }
}
