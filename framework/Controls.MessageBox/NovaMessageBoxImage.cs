namespace Controls.MessageBox
{
    /// <summary>
    /// The icon a message box shows.
    /// </summary>
    public enum NovaMessageBoxImage
    {
        None,
        Information,
        Warning,
        Error,
        Hand,
        Query,
        Confirmation,
        Success,
        Tips
    }
}
