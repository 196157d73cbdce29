namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// The decode (row) chip of a module in an irregular cabinet table.
    /// </summary>
    public enum DecodeType
    {
        Common = 0,
    }
}
