namespace SyveTra.GigabitSystem.Common
{
    /// <summary>What to do with the progress window: open it, change its text, or close it.</summary>
    public enum ShowType
    {
        Show,
        Reset,
        Close,
    }
}
