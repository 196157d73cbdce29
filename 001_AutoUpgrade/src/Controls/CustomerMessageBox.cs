using System.Windows;

namespace AutoUpgrade.Controls
{
    /// <summary>
    /// 提示框
    /// </summary>
    public static class CustomerMessageBox
    {
        public static void ShowDialog(string message)
        {
            MessageBox.Show(message, Application.Current.MainWindow?.Title ?? "");
        }
    }
}
