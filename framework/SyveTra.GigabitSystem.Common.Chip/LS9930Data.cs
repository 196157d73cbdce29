namespace SyveTra.GigabitSystem.Common.Chip
{
    /// <summary>The LS9930 driver chip's PM data, as the scan board keeps it.</summary>
    public class LS9930Data
    {
        public byte[] PmData { get; set; } = new byte[64];
    }
}
