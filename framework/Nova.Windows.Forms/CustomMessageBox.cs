using System.Windows.Forms;

namespace Nova.Windows.Forms
{
    /// <summary>
    /// The program's message box: a modal box over its owner (none for a null owner) that returns
    /// the button the user chose.
    /// </summary>
    public static class CustomMessageBox
    {
        public static DialogResult ShowCustomMessageBox(IWin32Window owner, string text, string caption = "",
            MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIconType icon = MessageBoxIconType.Information)
        {
            return MessageBox.Show(owner, text, caption, buttons, ToIcon(icon));
        }

        /// <summary>
        /// The same box, for callers that want it above every other window; an owned box already
        /// stays above its owner.
        /// </summary>
        public static DialogResult ShowTopMostCustomMessageBox(IWin32Window owner, string text, string caption = "",
            MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIconType icon = MessageBoxIconType.Information)
        {
            return ShowCustomMessageBox(owner, text, caption, buttons, icon);
        }

        private static MessageBoxIcon ToIcon(MessageBoxIconType icon)
        {
            switch (icon)
            {
                case MessageBoxIconType.Question:
                    return MessageBoxIcon.Question;
                case MessageBoxIconType.Warning:
                case MessageBoxIconType.Alert:
                    return MessageBoxIcon.Warning;
                case MessageBoxIconType.ExclamationMark:
                    return MessageBoxIcon.Exclamation;
                case MessageBoxIconType.Error:
                    return MessageBoxIcon.Error;
                default:
                    return MessageBoxIcon.Information;
            }
        }
    }
}
