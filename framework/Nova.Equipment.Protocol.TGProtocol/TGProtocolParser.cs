using Nova.Message.Common;

namespace Nova.Equipment.Protocol.TGProtocol
{
    /// <summary>Builds the requests of the third-generation protocol for the link service.</summary>
    public static partial class TGProtocolParser
    {
        /// <summary>The sending card's command register that stores its parameters in flash.</summary>
        public const uint SaveSendCardsParametersAddr = 0x02000128;

        /// <summary>Sending-card device type of a request.</summary>
        private const byte SenderDevice = 0;

        /// <summary>Source address of the LED control system.</summary>
        private const byte ControlSystem = 254;

        /// <summary>Makes the sending card senderIndex (0xFF: all) store its parameters in flash; value is the command byte.</summary>
        public static PackageRequestWriteData SetSaveSendCardsParameters(string portName, byte senderIndex, int timeout,
            string tag, bool isHighPriority, byte value, BeginPackageRequestEventHandler beginRequest,
            CompletePackageRequestEventHandler completeRequest)
        {
            return new PackageRequestWriteData(portName, ControlSystem, senderIndex, SenderDevice, 0, 0,
                (ushort)(SaveSendCardsParametersAddr >> 16), (ushort)(SaveSendCardsParametersAddr & 0xFFFF),
                PackageBase.DoNothingWhenTimeoutOrError, timeout, tag, isHighPriority, new[] { value }, 1,
                beginRequest, completeRequest);
        }
    }
}
