// Stand-in for the Mars link-service proxy library (SI.MarsProxy): a sending-card controller
// that the link service reaches through a serial port.
namespace SI.MarsProxy.Mode
{
    public class Equipment
    {
        public string PortName { get; set; }

        public int ModelId { get; set; }

        /// <summary>The model id as hexadecimal text.</summary>
        public string ModuleID { get; set; }

        /// <summary>How many sending cards the controller holds.</summary>
        public int Count { get; set; }
    }
}
