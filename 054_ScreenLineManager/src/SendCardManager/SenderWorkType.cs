using SyveTra.GigabitSystem.Common;
using SyveTra.Message.Client;

namespace SendCardManager
{
    /// <summary>The sending cards' work type (how the photosensor drives them).</summary>
    public class SenderWorkType
    {
        public bool SendWorkType(ILCTServerBaseProxy serverProxy, string portName, byte workType)
        {
            return SenderAccess.Write(serverProxy, portName, SystemAddress.SENDER_BROADCAST_ADDRESS, SenderAccess.WorkType,
                new[] { workType });
        }
    }
}
