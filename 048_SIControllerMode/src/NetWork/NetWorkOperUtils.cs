/*
 * Windows network helpers built on WMI, System.Net.NetworkInformation, the registry and two native
 * connectivity calls. One group looks up adapters by their WMI Name and enables or disables them.
 * Another group reads MAC and IPv4 details by NetworkInterface.Name, and two methods turn native
 * connectivity flags into a text label. GetIpV4Strs fills the static IPV4List that
 * GetLocalIpV4List returns, so it must run before that list holds anything. GetUniqueUserInfo
 * returns either a PCI Ethernet MAC found with help from the registry, or the machine UUID from
 * WMI.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace SI.ControllerMode.NetWork
{
    /// <summary>
    /// 网络工具类
    /// </summary>
    public class NetWorkOperUtils
    {
        /// <summary>
        /// ipv4 addr packge
        /// </summary>
        public static List<string> IPV4List = new List<string>();

        /// <summary>
        /// object lock
        /// </summary>
        private static readonly object obj = new object();

        /// <summary>
        /// 检测是否联网 如果连接返回TRUE
        /// </summary>
        /// <param name="dwFlag"></param>
        /// <param name="dwReserved"></param>
        /// <returns>返回结果就是系统上当前所有网络连接的集合状态</returns>
        [DllImport("winInet.dll")]
        private static extern bool InternetGetConnectedState(ref int dwFlag, int dwReserved);

        /// <summary>
        /// 检测是否联网 连接返回TRUE https://docs.microsoft.com/en-us/windows/win32/api/isatap_api/nf-isatap_api-isnetworkalive
        /// </summary>
        /// <param name="lpdwFlags">This is a bitwise collection of flags that indicate the type of network connections. Currently the following two flags are used for network connectivity detection. 表示网络连接类型</param>
        /// <returns>Returns TRUE if a network transport is already loaded. 如果加载了网络传输则返回TRUE.Otherwise, it returns FALSE. 否则会返回FALSE</returns>
        [DllImport("sensapi.dll")]
        private static extern bool IsNetworkAlive(out int lpdwFlags);

        /// <summary>
        /// 返回所有网卡名称
        /// </summary>
        /// <returns></returns>
        public static List<string> NetWorkList()
        {
            // Lists the WMI Name of every Win32_NetworkAdapter instance in the order WMI returns
            // them, keeping duplicates. NetWorkState, NetWork and the start and stop methods match
            // against these names.
            var string_0 = "SELECT * From Win32_NetworkAdapter";
            var managementObjectSearcher = new ManagementObjectSearcher(string_0);
            var managementObjectCollection = managementObjectSearcher.Get();
            var networklist = new List<string>();

            foreach (ManagementObject managementObject in managementObjectCollection)
            {
                networklist.Add(managementObject["Name"].ToString());
            }

            return networklist;
        }

        /// <summary>
        /// 禁用网卡
        /// </summary>
        /// <param name="network"></param>
        /// <returns></returns>
        public static bool DisableNetWork(ManagementObject network)
        {
            try
            {
                // The WMI method's return code is not read, so true only means the call threw
                // nothing; a null adapter or a WMI error throws and is reported as false.
                network.InvokeMethod("Disable", null);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 启用网卡
        /// </summary>
        /// <param name="network"></param>
        /// <returns></returns>
        public static bool EnableNetWork(ManagementObject network)
        {
            try
            {
                // Same contract as DisableNetWork: any exception, including one caused by a null
                // adapter, is reported as false.
                network.InvokeMethod("Enable", null);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 网卡是否存在
        /// </summary>
        /// <param name="netWorkName"></param>
        /// <returns></returns>
        public static bool NetWorkState(string netWorkName)
        {
            var string_0 = "SELECT * From Win32_NetworkAdapter";
            var managementObjectSearcher = new ManagementObjectSearcher(string_0);
            var managementObjectCollection = managementObjectSearcher.Get();
            foreach (ManagementObject managementObject in managementObjectCollection)
            {
                // Exact, case-sensitive comparison; the result says the adapter exists, not that
                // it is enabled or connected.
                if (managementObject["Name"].ToString() == netWorkName)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        ///  获取指定网口网卡
        /// </summary>
        /// <param name="adapterName"></param>
        /// <returns></returns>
        public static NetworkInterface GetNetWorkInterface(string adapterName)
        {
            var nics = NetworkInterface.GetAllNetworkInterfaces();
            foreach (var adapter in nics)
            {
                // Compares NetworkInterface.Name, which on Windows is the connection name and can
                // differ from the WMI Name used by NetWorkState and NetWork; the method returns
                // null when nothing matches.
                if (adapter.Name == adapterName)
                {
                    return adapter;
                }
            }

            return null;
        }

        /// <summary>
        /// 获取对应网卡名称的NetworkService
        /// </summary>
        /// <param name="networkname">网卡名称</param>
        /// <returns></returns>
        public static ManagementObject NetWork(string networkname)
        {
            var string_0 = "SELECT * From Win32_NetworkAdapter";
            var managementObjectSearcher = new ManagementObjectSearcher(string_0);
            var managementObjectCollection = managementObjectSearcher.Get();
            foreach (ManagementObject managementObject in managementObjectCollection)
            {
                // Returns the first adapter whose WMI Name matches exactly, or null, which
                // EnableNetWork and DisableNetWork turn into false.
                if (managementObject["Name"].ToString() == networkname)
                {
                    return managementObject;
                }
            }

            return null;
        }

        /// <summary>
        /// 开启net
        /// </summary>
        /// <param name="netWorkName"></param>
        /// <returns></returns>
        public static bool StartNetWork(string netWorkName)
        {
            // WMI is queried twice, once to test presence and once to fetch the adapter. A missing
            // adapter returns true, so false means only that the adapter was found and Enable
            // threw.
            if (NetWorkState(netWorkName))
            {
                {
                    if (!EnableNetWork(NetWork(netWorkName)))
                    {
                        return false;
                    }

                    return true;
                }
            }

            return true;
        }

        /// <summary>
        /// 停止网卡
        /// </summary>
        /// <param name="netWorkName"></param>
        /// <returns></returns>
        public static bool StopNetWork(string netWorkName)
        {
            // Mirrors StartNetWork: returns true when the adapter is missing or Disable ran
            // without an exception, and false only when Disable threw.
            if (NetWorkState(netWorkName))
            {
                if (!DisableNetWork(NetWork(netWorkName)))
                {
                    return false;
                }

                return true;
            }

            return true;
        }

        /// <summary>
        /// 判断本地的连接状态
        /// </summary>  
        public static string Fun_InternetGetConnectedState()
        {
            // Bit masks tested against the flags that InternetGetConnectedState writes into
            // status.
            var description_Local = 0x01;
            var description_Proxy = 0x02;
            var description_Pump = 0x04;
            var description_Modem = 0x08;
            string Description = null;
            var status = 0;
            var state = true;

            // Each matching flag below overwrites Description, so only the text of the last
            // matching test is returned; for status 0x03 that is the 0x02 text. When the call
            // succeeds but none of the four bits is set, null is returned.
            state = InternetGetConnectedState(ref status, 0);
            if (state)
            {
                if ((status & description_Local) == description_Local)
                {
                    Description = "在线：拨号上网\n";
                }

                if ((status & description_Proxy) == description_Proxy)
                {
                    Description = "在线：通过局域网\n";
                }

                if ((status & description_Pump) == description_Pump)
                {
                    Description = "在线：代理\n";
                }

                if ((status & description_Modem) == description_Modem)
                {
                    Description = "MODEM被其他非INTERNET连接占用\n";
                }
            }
            else
            {
                Description = "不在线\n";
            }

            return Description;
        }

        // 参考文档：https://docs.microsoft.com/en-us/windows/win32/api/isatap_api/nf-isatap_api-isnetworkalive
        // 判断联网方式
        public static string Fun_IsNetworkAlive()
        {
            // Masks for the flags that IsNetworkAlive writes out.
            var network_alive_lan = 0x00000001; // 内网
            var network_alive_wan = 0x00000002; // 外网
            var network_alive_aol = 0x00000004; // 拨号连接的网

            string Description = null;
            int NetGIOFlag;
            bool state = true;

            // As above, later matches overwrite earlier ones: flags 0x03 yield the WAN text, and a
            // true result with none of the three bits set gives null.
            state = IsNetworkAlive(out NetGIOFlag);

            if (state)
            {
                if ((NetGIOFlag & network_alive_lan) == network_alive_lan)
                {
                    Description = "在线：NETWORK_ALIVE_LAN\n";
                }

                if ((NetGIOFlag & network_alive_wan) == network_alive_wan)
                {
                    Description = "在线：NETWORK_ALIVE_WAN\n";
                }

                if ((NetGIOFlag & network_alive_aol) == network_alive_aol)
                {
                    Description = "在线：NETWORK_ALIVE_AOL\n";
                }
            }
            else
            {
                Description = "不在线\n";
            }

            return Description;
        }

        /// <summary>
        /// 通过网口名称获取网卡对应的mac地址
        /// </summary>
        /// <param name="adapterName"></param>
        /// <returns></returns>
        public static string GetLocalMacAddress(string adapterName)
        {
            var nics = NetworkInterface.GetAllNetworkInterfaces();
            foreach (var adapter in nics)
            {
                if (adapter.Name == adapterName)
                {
                    // Bytes become lowercase two-digit hex joined by colons, so bytes 00 1A 2B
                    // give "00:1a:2b"; an empty physical address gives "".
                    var address = adapter.GetPhysicalAddress();
                    var bytes = address.GetAddressBytes();
                    var mac = "";
                    for (var i = 0; i < bytes.Length; i++)
                    {
                        mac = mac + bytes[i].ToString("x2");
                        if (i != bytes.Length - 1) mac = mac + ":";
                    }

                    return mac;
                }
            }

            // Returned when no interface has that exact name.
            return "unknown";
        }

        /// <summary>
        /// 根据网口名称获取ipv4
        /// </summary>
        /// <param name="adapterName"></param>
        /// <returns></returns>
        public static string GetAdapterIpV4(string adapterName)
        {
            var nics = NetworkInterface.GetAllNetworkInterfaces();
            foreach (var adapter in nics)
            {
                if (adapter.Name != adapterName) continue;
                // Only Ethernet-type interfaces qualify, so a matching name on any other interface
                // type, such as wireless, still yields an empty string.
                if (adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {
                    var ipProps = adapter.GetIPProperties();
                    // Get Uni cast addresses.
                    var uniAdds = ipProps.UnicastAddresses;
                    // Returns the first IPv4 unicast address in the list; IPv6 entries are
                    // skipped.
                    foreach (var add in uniAdds)
                        if (add.Address.AddressFamily == AddressFamily.InterNetwork)
                            return add.Address.ToString();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// 获取ip地址集合
        /// </summary>
        /// <returns></returns>
        public static List<string> GetLocalIpV4List()
        {
            // Returns the shared static list itself, which stays empty until GetIpV4Strs has run.
            return IPV4List;
        }

        public static void GetIpV4Strs()
        {
            // Collects IPv4 unicast addresses from all interfaces with no filter on type or
            // status, so loopback addresses are included.
            var ipAddresses = new List<string>();

            var nics = NetworkInterface.GetAllNetworkInterfaces();
            foreach (var adapter in nics)
            {
                // Get the IP properties.
                var ipProps = adapter.GetIPProperties();
                // Get Uni cast addresses.
                var uniAdds = ipProps.UnicastAddresses;
                foreach (var add in uniAdds)
                    if (add.Address.AddressFamily == AddressFamily.InterNetwork)
                        ipAddresses.Add(add.Address.ToString());
            }

            // Replaces the list instead of clearing it, so a caller still holding the previous
            // list keeps the previous snapshot.
            IPV4List = ipAddresses;
        }

        /// <summary>
        /// 获取唯一用户信息
        /// </summary>
        /// <param name="infoType"></param>
        /// <returns></returns>
        public static string GetUniqueUserInfo(UniqueInfoTypes infoType)
        {
            switch (infoType)
            {
                case UniqueInfoTypes.Mac:

                    return GetMacAddress();
                case UniqueInfoTypes.UUID:

                    return GetUUID();
            }

            // Reached only for values outside the two enum members, such as a cast integer;
            // returns a single space.
            return " ";
        }

        /// <summary>
        /// 获取Mac地址
        /// </summary>
        /// <returns></returns>
        public static string GetMacAddress()
        {
            // Registry path prefix; the adapter Id and \Connection are appended to reach each
            // adapter's connection key under HKEY_LOCAL_MACHINE.
            const string MOTHERBOARD = "SYSTEM\\CurrentControlSet\\Control\\Network\\{4D36E972-E325-11CE-BFC1-08002BE10318}\\";
            var MacAddress = string.Empty;

            try
            {
                var nics = NetworkInterface.GetAllNetworkInterfaces(); //索取计算机一张或多张网络接口卡的对象
                foreach (var adapter in nics)
                {
                    // Skips non-Ethernet interfaces and interfaces with an empty physical address.
                    if (adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet && adapter.GetPhysicalAddress().ToString().Length != 0) //对象是对否以太网类型并且物理地址没有中断（即其版本号是不是空的）
                    {
                        var fRegistryKey = MOTHERBOARD + adapter.Id + "\\Connection";
                        // Opened read-only; a missing key returns null and the adapter is skipped.
                        var rk = Registry.LocalMachine.OpenSubKey(fRegistryKey, false); //添加一个值给对象

                        if (rk != null)
                        {
                            var fPnpInstanceID = rk.GetValue("PnpInstanceID", "").ToString();
                            var fMediaSubType = Convert.ToInt32(rk.GetValue("MediaSubType", 0)); //添加一个值给对象
                            // Only adapters whose PnpInstanceID starts with "PCI" are accepted,
                            // and the first one found ends the search.
                            if (fPnpInstanceID.Length > 3 &&
                                fPnpInstanceID.Substring(0, 3) == "PCI") //字符长度判断  且是否是以“pci”开头
                            {
                                MacAddress = adapter.GetPhysicalAddress().ToString();
                                // PhysicalAddress.ToString gives 12 uppercase hex digits with no
                                // separators; inserting colons at positions 2, 5, 8, 11 and 14
                                // turns "001A2B3C4D5E" into "00:1A:2B:3C:4D:5E".
                                for (var i = 1; i < 6; i++) //装载MAC地址
                                {
                                    MacAddress = MacAddress.Insert(3 * i - 1, ":");
                                }

                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Empty when no adapter qualifies; any exception is swallowed, and the method returns
            // whatever value was set before it.
            return MacAddress;
        }

        /// <summary>
        /// 获取UUID
        /// </summary>
        /// <returns></returns>
        public static string GetUUID()
        {
            string strReturn = null;

            // Each returned object is disposed after reading. With several rows the last UUID
            // wins, and with no rows null is returned.
            var wmiQuery = new SelectQuery("select * from Win32_ComputerSystemProduct");
            using (var searcher = new ManagementObjectSearcher(wmiQuery))
            {
                foreach (ManagementObject mo in searcher.Get())
                    using (mo)
                    {
                        strReturn = mo["UUID"].ToString();
                    }
            }

            return strReturn;
        }

        /// <summary>
        /// Selects which value GetUniqueUserInfo returns.
        /// </summary>
        public enum UniqueInfoTypes
        {
            Mac,
            UUID
        }
    }
}
