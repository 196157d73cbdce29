namespace SyveTra.GigabitSystem.Common
{
    /// <summary>The sending card a batch of version results was read behind.</summary>
    public class SenderInfo
    {
        public byte SenderIndex { get; set; }
    }
}
