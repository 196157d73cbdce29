using System.Linq;
using System.Threading;
using RSG;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.HWConfigAccessor;
using SyveTra.Message.Client;

namespace SyveTra.GigabitSystem.PollingScannerRegister
{
    /// <summary>
    /// Polls receiving cards through the LCT server to learn which of them answer.
    /// </summary>
    public class PollingScannerRegisterAccessor
    {
        /// <summary>The receiving card's base parameters: every card answers a read there.</summary>
        private const int ScannerBaseParamAddr = 0x02000000;

        private readonly ILCTServerBaseProxy _proxy;

        /// <summary>A card that answered: its sending card, output port and index on the port.</summary>
        public class PackInfo
        {
            public byte Sender { get; set; }

            public byte Port { get; set; }

            public ushort Scanner { get; set; }
        }

        public PollingScannerRegisterAccessor(ILCTServerBaseProxy proxy)
        {
            _proxy = proxy;
        }

        /// <summary>The card at the place given when it answers; null when it does not.</summary>
        public PackInfo PollScanner(string portName, byte sender, byte port, ushort scanner)
        {
            var position = new ScanBoardPosition { SenderIndex = sender, PortIndex = port, ScanBdIndex = scanner };
            if (CommonMarsTransportOperate.CommonReceiveCommand(_proxy, portName, DeviceTypes.Receiver, position,
                ScannerBaseParamAddr, "PollScanner", 1) == null)
            {
                return null;
            }
            return new PackInfo { Sender = sender, Port = port, Scanner = scanner };
        }

        /// <summary>
        /// Polls every scan board of the screen, on a worker thread, until all answer (OK) or tries
        /// rounds of 50 ms have passed (Timeout): a board busy storing to its flash does not answer.
        /// </summary>
        public Promise<CheckResult> CheckOneScreenScannerState(string portName, ILEDDisplayInfo screen, int tries)
        {
            return new Promise<CheckResult>((resolve, reject) => new Thread(() =>
            {
                var boards = screen.GetAreaScanBdList(new System.Drawing.Rectangle(System.Drawing.Point.Empty, screen.GetScreenSize()));
                for (int i = 0; i < tries; i++)
                {
                    if (boards.All(b => PollScanner(portName, b.SenderIndex, b.PortIndex, b.ConnectIndex) != null))
                    {
                        resolve(CheckResult.OK);
                        return;
                    }
                    Thread.Sleep(50);
                }
                resolve(CheckResult.Timeout);
            }) { IsBackground = true }.Start());
        }
    }
}
