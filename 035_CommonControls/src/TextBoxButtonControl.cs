/*
 * Control derived from NovaTextBlock that adds label, input and button strings as dependency
 * properties. The static constructor makes it look up a style keyed by this type, so that style's
 * template decides how the three strings are shown. None of the properties has a registered
 * default, so each is null until it is set.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using Nova.SampleFrameWork.UI.Wpf.Controls;

namespace Common.Controls
{
	public class TextBoxButtonControl : NovaTextBlock
	{
		public static readonly DependencyProperty LabelTextProperty = DependencyProperty.Register(nameof(LabelText), typeof(string), typeof(TextBoxButtonControl));
		public string LabelText { get => (string)GetValue(LabelTextProperty); set => SetValue(LabelTextProperty, value); }
		public static readonly DependencyProperty InputTextProperty = DependencyProperty.Register(nameof(InputText), typeof(string), typeof(TextBoxButtonControl));
		public string InputText { get => (string)GetValue(InputTextProperty); set => SetValue(InputTextProperty, value); }
		
		public static readonly DependencyProperty ButtonTextProperty = DependencyProperty.Register(nameof(ButtonText), typeof(string), typeof(TextBoxButtonControl));
		public string ButtonText { get => (string)GetValue(ButtonTextProperty); set => SetValue(ButtonTextProperty, value); }

		static TextBoxButtonControl()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxButtonControl), new FrameworkPropertyMetadata(typeof(TextBoxButtonControl)));
		}
	}

}
