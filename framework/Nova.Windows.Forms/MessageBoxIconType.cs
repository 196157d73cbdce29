namespace Nova.Windows.Forms
{
    /// <summary>
    /// The icon a CustomMessageBox shows.
    /// </summary>
    public enum MessageBoxIconType
    {
        Information,
        Question,
        Warning,
        Error,
        Alert,
        ExclamationMark
    }
}
