namespace Chip_C8485_Pro.ExtendProperties
{
    /// <summary>
    /// The position of a chip register in a preset's register list (register 1 first).
    /// </summary>
    public enum RegisterIndex
    {
        REGISTER_1,
    }
}
