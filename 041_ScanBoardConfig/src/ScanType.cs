namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// Device-type byte of a request.
    /// </summary>
    public enum ScanType : byte
    {
        ScanCard = 1,
    }
}
