using System.Collections.Generic;
using System.Linq;
using SyveTra.GigabitSystem.Common;
using SyveTra.Message.Client;

namespace SendCardManager.Redu
{
    /// <summary>Redundancy (backup output ports) of the sending cards on a link.</summary>
    public class ReduManager
    {
        /// <summary>The redundancy pairs stored on the first sending card; empty when none or no answer.</summary>
        public List<SenderRedundancyInfo> GetSenderReduInfoList(ILCTServerBaseProxy serverProxy, string portName)
        {
            byte[] count = SenderAccess.Read(serverProxy, portName, 0, SenderAccess.ReduInfo, 1);
            if (count == null || count[0] == 0)
            {
                return new List<SenderRedundancyInfo>();
            }
            return SenderAccess.ReduList(SenderAccess.Read(serverProxy, portName, 0, SenderAccess.ReduInfo, 1 + 4 * count[0]));
        }

        /// <summary>Turns redundancy on or off on the first portNumber output ports of every sending card.</summary>
        public bool SetALLPortReduState(ILCTServerBaseProxy serverProxy, string portName, int portNumber, bool isOpen)
        {
            byte[] states = Enumerable.Repeat((byte)(isOpen ? 1 : 0), portNumber).ToArray();
            return SenderAccess.Write(serverProxy, portName, SystemAddress.SENDER_BROADCAST_ADDRESS, SenderAccess.PortRedu, states);
        }
    }
}
