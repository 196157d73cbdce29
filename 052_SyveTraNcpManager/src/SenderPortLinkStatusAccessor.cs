using System;
using System.Collections.Generic;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.PortOperation;
using SyveTra.Message.Client;

namespace SyveTra.GigabitSystem.HWConfigAccessor
{
    /// <summary>
    /// Reads which output ports of a sending card have a link. The sending card's 512-byte base
    /// block (0x02000000) holds them as bits, the first port of each four in bit 0: ports 1-4 in
    /// byte 0x1F, 5-8 in 0x9F, 9-12 in 0x126 and 13-16 in 0x127.
    /// </summary>
    public class SenderPortLinkStatusAccessor
    {
        private const int SenderBaseParamAddr = 0x02000000;

        private const int SenderBaseParamLength = 512;

        private static readonly int[] LinkByteOffsets = { 0x1F, 0x9F, 0x126, 0x127 };

        private readonly ILCTServerBaseProxy _proxy;

        public SenderPortLinkStatusAccessor(ILCTServerBaseProxy proxy)
        {
            _proxy = proxy;
        }

        /// <summary>
        /// Hands the link state of the sending card's 16 ports to callback, as one status; hands
        /// nothing when the card does not answer.
        /// </summary>
        public void GetSenderPortLinkStateByComSenderIndex(string portName, int senderIndex, Action<List<SenderPortStatus>> callback)
        {
            byte[] data = CommonMarsTransportOperate.CommonReceiveCommand(_proxy, portName, DeviceTypes.Sender,
                new ScanBoardPosition { SenderIndex = senderIndex }, SenderBaseParamAddr, "GetSenderPortLinkState", SenderBaseParamLength);
            if (data == null || data.Length < SenderBaseParamLength)
            {
                return;
            }
            var links = new List<bool>();
            foreach (int offset in LinkByteOffsets)
            {
                for (int bit = 0; bit < 4; bit++)
                {
                    links.Add(((data[offset] >> bit) & 0x01) == 0x01);
                }
            }
            callback(new List<SenderPortStatus> { new SenderPortStatus { SenderIndex = senderIndex, LinkList = links } });
        }
    }
}
