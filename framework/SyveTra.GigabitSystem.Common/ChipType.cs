namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// A driver chip by its code. Codes below Unknown fit in one byte (the older chips); newer chips
    /// have two-byte codes above it. The parts that name a chip add its member here.
    /// </summary>
    public enum ChipType
    {
        Unknown = 0xFF,
    }
}
