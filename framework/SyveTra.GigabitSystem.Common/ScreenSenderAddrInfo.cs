namespace SyveTra.GigabitSystem.Common
{
    /// <summary>A sending card a screen uses (equal when the index is).</summary>
    public struct ScreenSenderAddrInfo
    {
        public byte SenderIndex { get; set; }
    }
}
