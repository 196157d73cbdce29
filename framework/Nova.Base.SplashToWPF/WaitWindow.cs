using System.Windows;
using System.Windows.Controls;

namespace Nova.Base.SplashToWPF
{
    /// <summary>
    /// The wait window Splasher shows: a small borderless window with the status line.
    /// </summary>
    public class WaitWindow : Window
    {
        /// <summary>
        /// This is the window's only content; Status reads and writes its text.
        /// </summary>
        private readonly TextBlock _text = new TextBlock { Margin = new Thickness(16), TextWrapping = TextWrapping.Wrap };

        public WaitWindow()
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            // The window resizes to fit its text whenever Status changes.
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Topmost = true;
            Content = _text;
        }

        public string Status
        {
            get { return _text.Text; }
            // Null shows as an empty status line.
            set { _text.Text = value ?? string.Empty; }
        }
    }
}
