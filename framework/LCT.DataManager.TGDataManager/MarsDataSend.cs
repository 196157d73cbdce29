using System.Threading;
using LCT.Utils.Models;
using Nova.Message.Common;
using SyveTra.Message.Client;

namespace LCT.DataManager.TGDataManager
{
    /// <summary>Sends data to the cards through the link service and waits for the answer.</summary>
    public static class MarsDataSend
    {
        private const int Timeout = 3000;

        /// <summary>
        /// Writes data at address on the sending card of position (SenderIndex 0xFF: every one).
        /// True when the device took it.
        /// </summary>
        public static bool SendCommandBySender(ILCTServerBaseProxy proxy, ScanBoardPositionNew position, uint address,
            string tag, byte[] data)
        {
            var done = new ManualResetEvent(false);
            var request = new PackageRequestWriteData(position.SelectedPortName, 254, (byte)position.SenderIndex, 0, 0, 0,
                (ushort)(address >> 16), (ushort)address, PackageBase.DoNothingWhenTimeoutOrError, Timeout, tag, false,
                data, data.Length, null, (sender, e) => done.Set());
            return proxy.SendRequestWriteData(request) && done.WaitOne(Timeout)
                && request.PackResult == PackageResults.Successful;
        }
    }
}
