using SyveTra.Message.Client;

namespace SendCardManager.Parms
{
    /// <summary>Reads the sending card's parameter blocks.</summary>
    public class SenderParms
    {
        /// <summary>The 256-byte block at 0x200; null when the card does not answer.</summary>
        public byte[] ReadSender0200(ILCTServerBaseProxy serverProxy, string portName, byte senderIndex)
        {
            return SenderAccess.Read(serverProxy, portName, senderIndex, SenderAccess.Base200, 256);
        }

        /// <summary>The 256-byte block at 0x100; null when the card does not answer.</summary>
        public byte[] ReadSenderStart100(ILCTServerBaseProxy serverProxy, string portName, byte senderIndex)
        {
            return SenderAccess.Read(serverProxy, portName, senderIndex, SenderAccess.Start100, 256);
        }
    }
}
