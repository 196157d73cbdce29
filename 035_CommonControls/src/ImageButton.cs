/*
 * A Button that carries extra bindable data: an image source, an info string and two commands,
 * each registered without metadata, so each defaults to null until it is set or bound. Nothing in
 * this class reads these values, so showing or invoking them falls to whatever style or binding
 * uses the button. A nested ToolTip subclass overrides three mouse handlers, and each one passes
 * straight through to the ToolTip base behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace Common.Controls
{
    public class ImageButton : Button
    {
        /// <summary>
        /// The property is typed as ImageSource despite its name, so a string given in XAML is
        /// converted through ImageSource's standard type converter.
        /// </summary>
        public static readonly DependencyProperty ImagePathProperty =
            DependencyProperty.Register("ImagePath", typeof(ImageSource), typeof(ImageButton));

        public ImageSource ImagePath
        {
            get { return (ImageSource)this.GetValue(ImagePathProperty); }
            set { this.SetValue(ImagePathProperty, value); }
        }
        public static readonly DependencyProperty InfoStrProperty =
            DependencyProperty.Register("InfoStr", typeof(string), typeof(ImageButton));

        public string InfoStr
        {
            get { return (string)this.GetValue(InfoStrProperty); }
            set { this.SetValue(InfoStrProperty, value); }
        }

        public static readonly DependencyProperty EditCommandProperty =
            DependencyProperty.Register("EditCommand", typeof(ICommand), typeof(ImageButton));

        public ICommand EditCommand
        {
            get { return (ICommand)this.GetValue(EditCommandProperty); }
            set { this.SetValue(EditCommandProperty, value); }
        }


        public static readonly DependencyProperty DeleteCommandProperty =
            DependencyProperty.Register("DeleteCommand", typeof(ICommand), typeof(ImageButton));

        public ICommand DeleteCommand
        {
            get { return (ICommand)this.GetValue(DeleteCommandProperty); }
            set { this.SetValue(DeleteCommandProperty, value); }
        }

        public class CustomToolTip : ToolTip
        {
            protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
            {
                base.OnPreviewMouseWheel(e);
            }
            protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
            {
                base.OnMouseLeftButtonDown(e);
            }
            protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
            {
                base.OnMouseLeftButtonUp(e);
            }
        }
    }
}
