namespace SyveTra.GigabitSystem.Common.Chip
{
    /// <summary>The LS9926 driver chip's PM data, as the scan board keeps it.</summary>
    public class LS9926Data
    {
        public byte[] PmData { get; set; } = new byte[64];
    }
}
