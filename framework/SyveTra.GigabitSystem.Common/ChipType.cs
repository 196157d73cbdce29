namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// A driver chip by its code. Codes below Unknown fit in one byte (the older chips); newer chips
    /// have two-byte codes above it. The parts that name a chip add its member here.
    /// </summary>
    public enum ChipType
    {
        Unknown = 0xFF,
        Chip_MBI5850,
        Chip_LS9926,
        Chip_LS9929,
        Chip_LS9930,
        Chip_LS9935,
        Chip_SCL8080,
        Chip_SCL8081,
        Chip_XM11202,
        Chip_XM11202G,
        Chip_XM10480G,
        Chip_TBS5367,
    }
}
