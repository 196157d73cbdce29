// Stand-in for the client of the LCT server, the Windows service that owns the links to the
// controllers and carries the program's requests to the cards. Here each request reaches the
// stand-in device (Stubs.Device.DeviceStore) when it is sent, in the order a link carries them,
// and is answered on a pool thread, as the service answers later on its own thread. The link
// name of a request is not checked: every link reaches the one store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Nova.IO.Port;
using Nova.Message.Common;
using Stubs.Device;
using SyveTra.Message.Server;

namespace SyveTra.Message.Client
{
    public class LCTServerMessageProxy : ILCTServerBaseProxy
    {
        private readonly DeviceStore _store;

        public LCTServerMessageProxy()
            : this(DeviceStore.Instance)
        {
        }

        public LCTServerMessageProxy(DeviceStore store)
        {
            _store = store;
        }

        /// <summary>The links the host says are connected; the stand-in finds none by itself.</summary>
        public Dictionary<string, EquipmentInfo> EquipmentTable { get; } = new Dictionary<string, EquipmentInfo>();

        public bool SendRequestReadData(PackageRequestReadData request)
        {
            if (request == null)
            {
                return false;
            }
            return Answer(request, kind =>
            {
                request.Data = _store.Read(kind, request.DesAddr, request.PortAddr, request.ScanBoardAddr,
                    request.Address, request.DataLength);
                return request.Data != null;
            });
        }

        public bool SendRequestWriteData(PackageRequestWriteData request)
        {
            return request != null && Answer(request, kind => _store.Write(kind, request.DesAddr, request.PortAddr,
                request.ScanBoardAddr, request.Address, request.Data) > 0);
        }

        /// <summary>The file is taken as it is when asked (Answer reaches the card at once): the caller may write the next one then.</summary>
        public bool SendRequestWriteFile(PackageRequestWriteFile request)
        {
            return request != null && Answer(request, kind => File.Exists(request.FileNameWithPath)
                && _store.Write(kind, request.DesAddr, request.PortAddr, request.ScanBoardAddr, request.Address,
                    File.ReadAllBytes(request.FileNameWithPath)) > 0);
        }

        /// <summary>Reads the card's bytes into the request's file (its folder made when missing).</summary>
        public bool SendRequestReadFile(PackageRequestReadFile request)
        {
            return request != null && Answer(request, kind =>
            {
                byte[] data = _store.Read(kind, request.DesAddr, request.PortAddr, request.ScanBoardAddr, request.Address,
                    request.DataLength);
                if (data == null)
                {
                    return false;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(request.FileNameWithPath.Replace('\\', Path.DirectorySeparatorChar))));
                // Written beside it and moved into place, as the caller may be writing the same
                // file at this moment (a real link answers later than this stand-in does).
                string part = request.FileNameWithPath + ".part";
                File.WriteAllBytes(part, data);
                try
                {
                    File.Replace(part, request.FileNameWithPath, null);
                }
                catch (FileNotFoundException)
                {
                    File.Move(part, request.FileNameWithPath);
                }
                return true;
            });
        }

        /// <summary>The stand-in holds no exchange of special packages: there is nothing to end.</summary>
        public bool SendEndRequestSpecialPacke(SpecialPackageRequest request, out int rtn)
        {
            rtn = 0;
            return true;
        }

        // The stand-in's links never drop or change by themselves, so these are never raised.
        public event ConnectEquipmentEventHandler CompleteConnectEquipment;

        public event NotifyRegisterErrEventHandler NotifyRegisterErrEvent;

        public event EventHandler EquipmentChangeEvent;

        /// <summary>
        /// Lets access do the work on the store for the kind of card the request addresses, at
        /// once, so that a read sent before a write reads what was there before it; then, on a
        /// pool thread, raises the request's begin handler and completes the request: Successful
        /// when a card answered, Timeout when none did (or the device-type byte names no kind).
        /// </summary>
        protected bool Answer(PackageBase request, Func<DeviceKind, bool> access)
        {
            DeviceKind kind;
            bool answered = TryGetKind(request.DeviceType, out kind) && access(kind);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                request.BeginRequest?.Invoke(this, new BeginPackageRequestEventArgs(request));
                request.PackResult = answered ? PackageResults.Successful : PackageResults.Timeout;
                request.CommResult = CommResults.Successful;
                request.AckCode = NovaDataProtocol_ACK.ACK_OK;
                request.CompleteRequest?.Invoke(this, new CompletePackageRequestEventArgs(request));
            });
            return true;
        }

        /// <summary>The request's device-type byte: 0 a sending card, 1 a receiving card, 2 a function card, 3 a distributor.</summary>
        protected static bool TryGetKind(byte deviceType, out DeviceKind kind)
        {
            switch (deviceType)
            {
                case 0:
                    kind = DeviceKind.SendingCard;
                    return true;
                case 1:
                    kind = DeviceKind.ReceivingCard;
                    return true;
                case 2:
                    kind = DeviceKind.FunctionCard;
                    return true;
                case 3:
                    kind = DeviceKind.Distributor;
                    return true;
                default:
                    kind = DeviceKind.ReceivingCard;
                    return false;
            }
        }
    }
}
