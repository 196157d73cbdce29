using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace AutoUpgrade.Controls
{
    /// <summary>
    /// 等待框: shows the message while the work runs on a worker thread, and closes when it ends
    /// </summary>
    public class WaitingBox : Window
    {
        public static void Show(Action work, string message)
        {
            var box = new WaitingBox
            {
                Content = new TextBlock { Text = message, Margin = new Thickness(24) },
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStyle = WindowStyle.ToolWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Application.Current.MainWindow,
            };
            box.Loaded += (s, e) => Task.Factory.StartNew(work).ContinueWith(t => box.Dispatcher.Invoke(new Action(box.Close)));
            box.ShowDialog();
        }
    }
}
