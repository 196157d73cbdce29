namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// The broadcast addresses of the protocol: a request sent to them reaches every sending card,
    /// every output port or every card on a port.
    /// </summary>
    public static class SystemAddress
    {
        public const byte SENDER_BROADCAST_ADDRESS = 0xFF;

        public const byte PORT_BROADCAST_ADDRESS = 0xFF;

        public const ushort SCANBOARD_BROADCAST_ADDRESS = 0xFFFF;
    }
}
