using System.Threading;
using LCT.Utils.Models;
using Nova.IO.Port;
using Nova.Message.Common;
using SyveTra.GigabitSystem.Log;
using SyveTra.Message.Client;

namespace LCT.DataManager.TGDataManager
{
    /// <summary>
    /// Register reads and writes to the cards through the LCT server, waiting for the answer.
    /// </summary>
    public static class MarsDataSend
    {
        /// <summary>Station id of the LED control system, the sender of every request.</summary>
        private const byte LedControlSystem = 254;
        private const byte ReceivingCard = 1;
        private const byte SendingCard = 0;
        private const int Timeout = 3000;

        /// <summary>
        /// Reads length bytes at address from the receiving card at position. Null when the request
        /// could not be sent, no card answered in time, or the answer failed.
        /// </summary>
        public static byte[] ReceiveCommandByScanner(ILCTServerBaseProxy serverProxy, ScanBoardPositionNew position, uint address, string tag, int length)
        {
            if (serverProxy == null || position == null)
            {
                return null;
            }
            byte[] data = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                var request = new PackageRequestReadData(position.SelectedPortName, LedControlSystem, (byte)position.SenderIndex,
                    ReceivingCard, (byte)position.PortIndex, (ushort)position.ScanBdIndex, (ushort)(address >> 16), (ushort)address,
                    PackageBase.DoNothingWhenTimeoutOrError, Timeout, tag, length, null, (s, e) =>
                    {
                        if (e.Request.AckCode == NovaDataProtocol_ACK.ACK_OK && e.Request.CommResult == CommResults.Successful
                            && e.Request.PackResult == PackageResults.Successful)
                        {
                            data = ((PackageRequestReadData)e.Request).Data;
                        }
                        done.Set();
                    });
                if (!serverProxy.SendRequestReadData(request) || !done.WaitOne(Timeout + 1000))
                {
                    SystemLogCtrl.Error("MarsDataSend >> ReceiveCommandByScanner >> " + tag + " 无应答");
                    return null;
                }
            }
            return data;
        }

        /// <summary>
        /// Writes data at address on the sending card of position (SenderIndex 0xFF: every one);
        /// true when the device took it.
        /// </summary>
        public static bool SendCommandBySender(ILCTServerBaseProxy serverProxy, ScanBoardPositionNew position, uint address, string tag, byte[] data)
        {
            if (serverProxy == null || position == null)
            {
                return false;
            }
            bool written = false;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                var request = new PackageRequestWriteData(position.SelectedPortName, LedControlSystem, (byte)position.SenderIndex,
                    SendingCard, 0, 0, (ushort)(address >> 16), (ushort)address, PackageBase.DoNothingWhenTimeoutOrError,
                    Timeout, tag, false, data, data.Length, null, (s, e) =>
                    {
                        written = e.Request.AckCode == NovaDataProtocol_ACK.ACK_OK && e.Request.CommResult == CommResults.Successful
                            && e.Request.PackResult == PackageResults.Successful;
                        done.Set();
                    });
                if (!serverProxy.SendRequestWriteData(request) || !done.WaitOne(Timeout + 1000))
                {
                    SystemLogCtrl.Error("MarsDataSend >> SendCommandBySender >> " + tag + " 无应答");
                    return false;
                }
            }
            return written;
        }
    }
}
