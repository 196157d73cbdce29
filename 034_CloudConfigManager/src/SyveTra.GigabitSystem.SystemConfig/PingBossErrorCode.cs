namespace SyveTra.GigabitSystem.SystemConfig
{
    /// <summary>
    /// Outcome of a request to the configuration-file cloud server.
    /// </summary>
    public enum PingBossErrorCode
    {
        SUCCESS = 0,
        NETWORK_ERROR,
        FILE_NOT_FOUND
    }
}
