namespace SyveTra.GigabitSystem.Common
{
    /// <summary>Addresses that reach every device of a level.</summary>
    public static class SystemAddress
    {
        /// <summary>Every sending card on the link.</summary>
        public const byte SENDER_BROADCAST_ADDRESS = 0xFF;
    }
}
