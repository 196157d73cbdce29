/*
 * Keeps a thread-safe table of XxDeviceInfo keyed by Ip, which the cabinet controller uses to turn
 * an IP into a connection. Entries are added, looked up, listed, or all cleared at once.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using SI.ControllerMode.XxController;
using Singleton;

namespace SI.ControllerNetworkLayer
{
    /// <summary>
    /// The networked controllers this program reaches directly, keyed by IP address; adding one
    /// whose IP is there replaces it.
    /// </summary>
    public class XxDeviceInfoManagerService : AbstractService<XxDeviceInfoManagerService>
    {
        private readonly ConcurrentDictionary<string, XxDeviceInfo> _deviceInfoTable = new ConcurrentDictionary<string, XxDeviceInfo>();

        public List<XxDeviceInfo> DeviceInfoList
        {
            // A snapshot: the list does not follow later changes to the table.
            get { return _deviceInfoTable.Values.ToList(); }
        }

        public XxDeviceInfo GetDeviceInfo(string ip)
        {
            XxDeviceInfo deviceInfo;
            // A null ip returns null, because ConcurrentDictionary throws on null keys.
            return ip != null && _deviceInfoTable.TryGetValue(ip, out deviceInfo) ? deviceInfo : null;
        }

        public void AddDeviceInfo(XxDeviceInfo deviceInfo)
        {
            // A deviceInfo whose Ip is null throws here, for the same reason.
            _deviceInfoTable[deviceInfo.Ip] = deviceInfo;
        }

        public void Clear()
        {
            _deviceInfoTable.Clear();
        }
    }
}
