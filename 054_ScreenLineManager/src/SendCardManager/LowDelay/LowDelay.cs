using SyveTra.GigabitSystem.Common;
using SyveTra.Message.Client;

namespace SendCardManager.LowDelay
{
    /// <summary>The sending cards' low-delay (super) mode.</summary>
    public class LowDelay
    {
        /// <summary>Turns low delay on (state not 0) or off on every sending card.</summary>
        public bool SendLowDelayState(ILCTServerBaseProxy serverProxy, string portName, byte state)
        {
            return SenderAccess.Write(serverProxy, portName, SystemAddress.SENDER_BROADCAST_ADDRESS, SenderAccess.LowDelay,
                new[] { (byte)(state == 0 ? 0 : 0xA8) });
        }
    }
}
