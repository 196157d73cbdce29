using System;
using System.Threading;
using Nova.IO.Port;
using Nova.Message.Common;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.Log;
using SyveTra.Message.Client;

namespace SyveTra.GigabitSystem.HWConfigAccessor
{
    /// <summary>
    /// Register reads and writes to one card (or, at the broadcast addresses, to every card
    /// addressed) through the LCT server, waiting for the answer.
    /// </summary>
    public static class CommonMarsTransportOperate
    {
        /// <summary>Station id of the LED control system, the sender of every request.</summary>
        private const byte LedControlSystem = 254;

        private const int DefaultTimeout = 3000;

        /// <summary>
        /// Reads length bytes at addr from the card at position. Null when the request could not
        /// be sent, no card answered in time or the answer failed.
        /// </summary>
        public static byte[] CommonReceiveCommand(ILCTServerBaseProxy serverProxy, string portName, DeviceTypes deviceType,
            ScanBoardPosition position, int addr, string tag, int dataLength)
        {
            var request = new PackageRequestReadData(portName, LedControlSystem, (byte)position.SenderIndex, (byte)deviceType,
                (byte)position.PortIndex, (ushort)position.ScanBdIndex, (ushort)((uint)addr >> 16), (ushort)addr,
                PackageBase.DoNothingWhenTimeoutOrError, DefaultTimeout, tag, dataLength, null, null);
            return Exchange(request, serverProxy.SendRequestReadData, DefaultTimeout) ? request.Data : null;
        }

        /// <summary>
        /// Writes data at addr to the card at position, waiting up to timeout milliseconds (3 s
        /// when 0) for the answer. True when the card took it.
        /// </summary>
        public static bool CommonSendCommand(ILCTServerBaseProxy serverProxy, string portName, DeviceTypes deviceType,
            ScanBoardPosition position, int addr, string tag, byte[] data, int timeout = 0)
        {
            timeout = timeout > 0 ? timeout : DefaultTimeout;
            var request = new PackageRequestWriteData(portName, LedControlSystem, (byte)position.SenderIndex, (byte)deviceType,
                (byte)position.PortIndex, (ushort)position.ScanBdIndex, (ushort)((uint)addr >> 16), (ushort)addr,
                PackageBase.DoNothingWhenTimeoutOrError, timeout, tag, false, data, data.Length, null, null);
            return Exchange(request, serverProxy.SendRequestWriteData, timeout);
        }

        /// <summary>Hands the request over and waits for its completion; true when it ended well.</summary>
        private static bool Exchange<T>(T request, Func<T, bool> send, int timeout) where T : PackageBase
        {
            bool ok = false;
            // Not disposed: an answer that comes after the wait has given up still sets it.
            var done = new ManualResetEvent(false);
            request.CompleteRequest = (sender, e) =>
            {
                ok = e.Request.PackResult == PackageResults.Successful && e.Request.CommResult == CommResults.Successful
                    && e.Request.AckCode == NovaDataProtocol_ACK.ACK_OK;
                done.Set();
            };
            if (!send(request) || !done.WaitOne(timeout + 1000))
            {
                SystemLogCtrl.Error("CommonMarsTransportOperate >> " + request.Tag + " 无应答");
                return false;
            }
            return ok;
        }
    }
}
