namespace SyveTra.GigabitSystem.Common
{
    /// <summary>Lengths of the scan board's register blocks.</summary>
    public static class MaxValueInfo
    {
        /// <summary>Bytes of the scan board's parameter block (at 0x02000000).</summary>
        public const int MAX_PARAMETER_TABLE_LEN = 512;
    }
}
