namespace DistributeLoadProgram
{
    /// <summary>How long (ms) the service waits for the device on this page's requests.</summary>
    public static class StaticValueInfo
    {
        /// <summary>A register read or a command.</summary>
        public const int SendDataTimeOut = 1000;

        /// <summary>A file sent, or a command that has the device store a program.</summary>
        public const int SendFileTimeOut = 10000;
    }
}
