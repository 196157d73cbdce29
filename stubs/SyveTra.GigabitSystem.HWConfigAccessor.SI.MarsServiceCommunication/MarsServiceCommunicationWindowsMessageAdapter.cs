// Stand-in for the Windows-message adapter to the Mars service, the service that carries the
// tools' requests to the sending cards by Windows messages (Windows only). Here it only keeps
// the link-service proxy each tool registers: requests go through that proxy (the stand-in
// LCTServerMessageProxy) straight to the stand-in device.
using System.Collections.Concurrent;
using SyveTra.Message.Client;

namespace SyveTra.GigabitSystem.HWConfigAccessor.SI.MarsServiceCommunication
{
    public class MarsServiceCommunicationWindowsMessageAdapter
    {
        private static readonly MarsServiceCommunicationWindowsMessageAdapter _instance =
            new MarsServiceCommunicationWindowsMessageAdapter();

        private readonly ConcurrentDictionary<SoftwareSystemType, ILCTServerBaseProxy> _serverProxyDic =
            new ConcurrentDictionary<SoftwareSystemType, ILCTServerBaseProxy>();

        public static MarsServiceCommunicationWindowsMessageAdapter Instance()
        {
            return _instance;
        }

        /// <summary>Registers the link-service proxy a tool's requests go through.</summary>
        public void SetServerProxyDic(SoftwareSystemType system, ILCTServerBaseProxy serverProxy)
        {
            _serverProxyDic[system] = serverProxy;
        }
    }
}
