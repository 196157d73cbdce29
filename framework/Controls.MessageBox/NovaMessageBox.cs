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

        /// <summary>
        /// Asks with the given buttons; true when the user answers OK or Yes.
        /// </summary>
        public static bool Show(string title, string message, MessageBoxButton button)
        {
            MessageBoxResult result = System.Windows.MessageBox.Show(message, title, button);
            return result == MessageBoxResult.OK || result == MessageBoxResult.Yes;
        }

        public static void Show(string message, NovaMessageBoxImage image)
        {
            System.Windows.MessageBox.Show(message, string.Empty, MessageBoxButton.OK, ToImage(image));
        }

        public static void Show(string message)
        {
            Show(message, NovaMessageBoxImage.Information);
        }

        public static void ShowSuccess(string message)
        {
            Show(message, NovaMessageBoxImage.Success);
        }

        /// <summary>
        /// Asks with the given buttons and no title; true when the user answers OK or Yes.
        /// </summary>
        public static bool Show(string message, MessageBoxButton button)
        {
            return Show(string.Empty, message, button);
        }

        private static MessageBoxImage ToImage(NovaMessageBoxImage image)
        {
            switch (image)
            {
                case NovaMessageBoxImage.Error:
                case NovaMessageBoxImage.Hand:
                    return MessageBoxImage.Error;
                case NovaMessageBoxImage.Warning:
                    return MessageBoxImage.Warning;
                case NovaMessageBoxImage.Query:
                case NovaMessageBoxImage.Confirmation:
                    return MessageBoxImage.Question;
                case NovaMessageBoxImage.None:
                    return MessageBoxImage.None;
                default:
                    return MessageBoxImage.Information;
            }
        }
    }
}
