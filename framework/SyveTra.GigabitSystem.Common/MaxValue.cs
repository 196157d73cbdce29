namespace SyveTra.GigabitSystem.Common
{
    /// <summary>Sizes of the scan board's tables.</summary>
    public enum MaxValue
    {
        /// <summary>Bytes of one gamma table: 256 grey levels, 4 bytes each, low byte first.</summary>
        GAMMAVALUE_COUNT = 1024,
    }
}
