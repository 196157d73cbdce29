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

        /// <summary>The controllers the service is linked to, by link (port) name.</summary>
        Dictionary<string, EquipmentInfo> EquipmentTable { get; }

        /// <summary>Hands a write over; false when it could not be sent (then no completion comes).</summary>
        bool SendRequestWriteData(PackageRequestWriteData request);

        /// <summary>Hands a write of a file's content over; false when it could not be sent.</summary>
        bool SendRequestWriteFile(PackageRequestWriteFile request);

        /// <summary>Hands a read into a file over; false when it could not be sent.</summary>
        bool SendRequestReadFile(PackageRequestReadFile request);
    }
}
