namespace SyveTra.GigabitSystem.Common.Chip
{
    /// <summary>The LS9929 driver chip's PM data, as the scan board keeps it.</summary>
    public class LS9929Data
    {
        public byte[] PmData { get; set; } = new byte[64];
    }
}
