namespace SyveTra.GigabitSystem.Common
{
    /// <summary>Milliseconds the link service waits for a device's answer.</summary>
    public static class CommandTimeOut
    {
        /// <summary>A command that makes the sending card store data.</summary>
        public const int SENDER_SIMPLYFILE_TIMEOUT = 5000;

        /// <summary>A plain register read or write.</summary>
        public const int SENDER_SIMPLYCOMMAND_TIMEOUT = 3000;
    }
}
