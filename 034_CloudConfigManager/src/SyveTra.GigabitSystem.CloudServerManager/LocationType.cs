namespace SyveTra.GigabitSystem.CloudServerManager
{
    /// <summary>
    /// Where a node's file is: only in the cloud, or downloaded to this computer too.
    /// </summary>
    public enum LocationType
    {
        Cloud = 0,
        Local = 1
    }
}
