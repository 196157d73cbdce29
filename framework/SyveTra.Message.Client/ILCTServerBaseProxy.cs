using System;
using System.Collections.Generic;
using Nova.Message.Common;
using SyveTra.Message.Server;

namespace SyveTra.Message.Client
{
    /// <summary>
    /// Client of the LCT server, the service that owns the links to the controllers. A request
    /// is handed over and answered later: the service raises the request's CompleteRequest
    /// handler with its results set.
    /// </summary>
    public interface ILCTServerBaseProxy
    {
        /// <summary>Hands a read over; false when it could not be sent (then no completion comes).</summary>
        bool SendRequestReadData(PackageRequestReadData request);

        /// <summary>Hands a write over; false when it could not be sent (then no completion comes).</summary>
        bool SendRequestWriteData(PackageRequestWriteData request);

        /// <summary>Hands a write of a file's content over; false when it could not be sent.</summary>
        bool SendRequestWriteFile(PackageRequestWriteFile request);

        /// <summary>Hands a read into a file over; false when it could not be sent.</summary>
        bool SendRequestReadFile(PackageRequestReadFile request);

        /// <summary>Ends an exchange of special packages; rtn is the service's result code.</summary>
        bool SendEndRequestSpecialPacke(SpecialPackageRequest request, out int rtn);

        /// <summary>The service has connected the controllers on a port.</summary>
        event ConnectEquipmentEventHandler CompleteConnectEquipment;

        /// <summary>The registration with the service failed: the service has gone.</summary>
        event NotifyRegisterErrEventHandler NotifyRegisterErrEvent;

        /// <summary>EquipmentTable has changed.</summary>
        event EventHandler EquipmentChangeEvent;

        /// <summary>The controllers the service is linked to, by link (port) name.</summary>
        Dictionary<string, EquipmentInfo> EquipmentTable { get; }
    }
}
