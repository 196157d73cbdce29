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

        /// <summary>
        /// Asks to confirm: the message, a second line under it, and the texts of the OK and
        /// Cancel buttons; true when the user confirms.
        /// </summary>
        public static bool ShowTwoLine(string title, string message, string secondLine, string okText, string cancelText)
        {
            string text = string.IsNullOrEmpty(secondLine) ? message : message + "\n" + secondLine;
            return Show(title, $"{text}\n\n{okText} / {cancelText}", MessageBoxButton.OKCancel);
        }

        /// <summary>
        /// Offers two choices besides cancelling: 2 for the first, 3 for the second, 1 when the
        /// user cancels (0 is never returned here: the dialog cannot be dismissed otherwise).
        /// </summary>
        public static int ShowAndViewSelect(string title, string message, string okText, string cancelText, string firstChoice, string secondChoice)
        {
            string text = $"{message}\n\n{okText}: {firstChoice}\n{secondChoice}\n{cancelText}";
            switch (System.Windows.MessageBox.Show(text, title, MessageBoxButton.YesNoCancel))
            {
                case MessageBoxResult.Yes:
                    return 2;
                case MessageBoxResult.No:
                    return 3;
                default:
                    return 1;
            }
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
