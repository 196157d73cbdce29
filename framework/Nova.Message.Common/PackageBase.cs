using Nova.IO.Port;

namespace Nova.Message.Common
{
    /// <summary>
    /// A request to the service that owns the controller links: where it goes (link, sending
    /// card, output port, card on the port, register address), its tag, and how it ended. The
    /// service raises BeginRequest when it starts it and CompleteRequest when it has ended, with
    /// PackResult, CommResult and AckCode set.
    /// </summary>
    public abstract class PackageBase
    {
        /// <summary>The request just ends with its failure; nothing is retried.</summary>
        public const byte DoNothingWhenTimeoutOrError = 0;

        protected PackageBase(string portName, byte sourceAddr, byte desAddr, byte deviceType, byte portAddr,
            ushort scanBoardAddr, ushort highAddr, ushort lowAddr, byte failureOption, int timeout, string tag,
            BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest)
        {
            PortName = portName;
            SourceAddr = sourceAddr;
            DesAddr = desAddr;
            DeviceType = deviceType;
            PortAddr = portAddr;
            ScanBoardAddr = scanBoardAddr;
            HighAddr = highAddr;
            LowAddr = lowAddr;
            FailureOption = failureOption;
            Timeout = timeout;
            Tag = tag;
            BeginRequest = beginRequest;
            CompleteRequest = completeRequest;
        }

        /// <summary>The link (communication port) the controller is on.</summary>
        public string PortName { get; set; }

        /// <summary>The station that sends the request (254: the LED control system).</summary>
        public byte SourceAddr { get; set; }

        /// <summary>Sending card index; 0xFF is every sending card.</summary>
        public byte DesAddr { get; set; }

        /// <summary>Kind of device addressed (1: receiving card).</summary>
        public byte DeviceType { get; set; }

        /// <summary>Output port of the sending card; 0xFF is every port.</summary>
        public byte PortAddr { get; set; }

        /// <summary>Card index on the port; 0xFFFF is every card.</summary>
        public ushort ScanBoardAddr { get; set; }

        public ushort HighAddr { get; set; }

        public ushort LowAddr { get; set; }

        /// <summary>The 32-bit register address: HighAddr, then LowAddr.</summary>
        public uint Address
        {
            get { return ((uint)HighAddr << 16) | LowAddr; }
        }

        /// <summary>What the service does on a timeout or an error (DoNothingWhenTimeoutOrError).</summary>
        public byte FailureOption { get; set; }

        /// <summary>Milliseconds the service waits for the device.</summary>
        public int Timeout { get; set; }

        public string Tag { get; set; }

        public PackageResults PackResult { get; set; }

        public CommResults CommResult { get; set; }

        public byte AckCode { get; set; }

        public BeginPackageRequestEventHandler BeginRequest { get; set; }

        public CompletePackageRequestEventHandler CompleteRequest { get; set; }

        /// <summary>What the sender hands on to the request's handlers (e.g. the cards it concerns).</summary>
        public object UserToken { get; set; }
    }
}
