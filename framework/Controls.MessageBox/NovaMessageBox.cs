using System.Windows;

namespace Controls.MessageBox
{
    /// <summary>
    /// The program's message boxes.
    /// </summary>
    public static class NovaMessageBox
    {
        public static void ShowError(string message)
        {
            System.Windows.MessageBox.Show(message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
