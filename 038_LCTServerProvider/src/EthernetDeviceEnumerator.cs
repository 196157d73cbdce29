using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Nova.IO.Port
{
    /// <summary>
    /// The network adapters that can lead to a controller: the Ethernet ones, up or not.
    /// </summary>
    public static class EthernetDeviceEnumerator
    {
        public static List<NetworkInterface> GetValidInterface()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(nic => nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet
                    || nic.NetworkInterfaceType == NetworkInterfaceType.GigabitEthernet)
                .ToList();
        }
    }
}
