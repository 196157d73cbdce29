namespace SyveTra.GigabitSystem.Common.Chip
{
    /// <summary>
    /// A chip offered in a chip list.
    /// </summary>
    public class ChipSource
    {
        public ChipType ChipType { get; set; }
    }
}
