namespace Common.Log
{
    /// <summary>
    /// The level of a log entry.
    /// </summary>
    public enum ErrLevel
    {
        Information,
        Peak,
        Warning,
        Error
    }
}
