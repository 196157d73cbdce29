/*
 * Wraps the local Xcenter HTTP(S) API for screen discovery, bind status, screen binding, file
 * upload, alarm and hardware config pushes, receive-card refresh and device locking, and also
 * picks a local MAC address. The constructor loads a CA certificate into the shared
 * HttpClientHelper before any request is made. It looks in the LCT install path first, then the
 * monitor path, then a resource built into the assembly. Each API method builds its URL with
 * GetUrl from the configured host and port, sends a JSON body and logs the exchange. An empty
 * reply, a thrown exception or a failure Code in the XcenterResult envelope gives false. On
 * success some methods parse the envelope's Data into a model returned through an out parameter.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using SyveTra.GigabitSystem.Log;
using System.IO;
using LCT.Utils.Helpers.HTTP;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Win32;

namespace LCT.DataManager.XcenterBusiness
{
    using LCT.DataManager.XcenterBusiness.Model;
    using Newtonsoft.Json;

    /// <summary>
    /// Xcenter数据访问层
    /// </summary>
    public class XcenterAccessInterface
    {
        /// <summary>
        /// Xcenter地址
        /// </summary>
        private readonly string BASEURL = ConfigurationManager.AppSettings["XcenterHost"] ?? "localhost";
        /// <summary>
        /// Xcenter端口
        /// </summary>
        private readonly string PORT = ConfigurationManager.AppSettings["XcenterPort"] ?? "19180";
        /// <summary>
        /// 绑定
        /// </summary>
        private readonly string API_BIND = "api/v1/xcenter/m3/device/cloud/bind";
        /// <summary>
        /// 文件上传接口
        /// </summary>
        private readonly string API_UPLOADFILE = "api/v1/xcenter/device/cloud/upload";
        /// <summary>
        /// 获取绑定状态
        /// </summary>
        private readonly string API_STATUS = "api/v1/xcenter/m3/device/cloud/status";
        /// <summary>
        /// 启动天幕上下电推送业务
        /// </summary>
        private readonly string API_START = "api/v1/xcenter/device/cloud/start";
        /// <summary>
        /// 启用设备锁
        /// </summary>
        private readonly string API_DEVICELOCK = "api/v1/xcenter/device/hw/lock";
        /// <summary>
        /// 解除设备锁
        /// </summary>
        private readonly string API_DEVICEUNLOCK = "api/v1/xcenter/device/hw/unlock";
        /// <summary>
        /// 告警阈值配置接口
        /// </summary>
        private readonly string API_ALARMCONFIG = "api/v1/xcenter/m3/device/updateThreshold";
        /// <summary>
        /// 查询是否已搜索结束
        /// </summary>
        private readonly string API_ISDANDEND = "api/v1/xcenter/device/isFindEnd";
        /// <summary>
        /// 查询屏体列表
        /// </summary>
        private readonly string API_SCREENINFO = "api/v1/xcenter/screen";
        /// <summary>
        /// 硬件配置
        /// </summary>
        private readonly string API_HWCONFIG = "api/v1/xcenter/m3/device/updateAlarmConfig";
        /// <summary>
        /// 刷新接收卡数据
        /// </summary>
        private readonly string API_REFRESH_RVCARD = "api/v1/xcenter/notify/refresh/rvCard";
        /// <summary>
        /// https请求类
        /// </summary>
        readonly HttpClientHelper _httpClientHelper = new HttpClientHelper();
        /// <summary>
        /// 连接类型：https:true,http:false
        /// </summary>
        readonly bool isHttps = true;
        /// <summary>
        /// 访问Xcenter的ca文件
        /// </summary>
        readonly string _caMpnitorPath = Application.StartupPath + @"\Xcenter\config\crt\ca.crt";
        /// <summary>
        /// 访问Xcenter的ca文件
        /// </summary>
        readonly string _caLCTPath = Application.StartupPath + @"\MonitorManager\Xcenter\config\crt\ca.crt";
        /// <summary>
        /// 构造函数
        /// </summary>
        public XcenterAccessInterface()
        {
            // isHttps is a readonly field set to true and the helper is created inline, so in
            // practice the certificate is always loaded here. If isHttps were false, GetUrl would
            // build plain http URLs and no CA would be set.
            if (_httpClientHelper != null&& isHttps)
            {
                GetCaFile();
            }
        }
        /// <summary>
        /// 获取Ca证书
        /// </summary>
        private void GetCaFile()
        {
            // Only the first location found is used: the LCT path wins even when the monitor path
            // also holds a file.
            if (File.Exists(_caLCTPath))
            {
                SetCerBuffer(_caLCTPath);
            }
            else if (File.Exists(_caMpnitorPath))
            {
                SetCerBuffer(_caMpnitorPath);
            }
            else
            {
                // Neither file exists, so the certificate bytes come from the resource compiled
                // into this assembly under the name below.
                Assembly assembly = Assembly.GetExecutingAssembly();
                string resourceName = "LCT.DataManager.XcenterBusiness.Xcenter.crt";
                using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                {
                    byte[] fileByte = new byte[stream.Length];
                    stream.Read(fileByte, 0, fileByte.Length);
                    _httpClientHelper.SetCert509(fileByte);
                }
            }
        }

        /// <summary>
        /// Reads a CA file into a buffer sized to the file length and hands the bytes to the HTTP
        /// helper. The file is opened read-only and closed when the using block ends.
        /// </summary>
        private void SetCerBuffer(string caFilePath)
        {
            using (Stream stream = new FileStream(caFilePath, FileMode.Open, FileAccess.Read))
            {
                byte[] fileByte = new byte[stream.Length];
                stream.Read(fileByte, 0, fileByte.Length);
                _httpClientHelper.SetCert509(fileByte);
            }
        }

        public bool GetXcenterScreensInfo(out XcenterScreenList screensInfo)
        {
            // The out value is set to an empty list object before the request. Every false return
            // therefore leaves callers a non-null object whose Screens is still null.
            screensInfo = new XcenterScreenList();
            try
            {
                string url = GetUrl(API_SCREENINFO);
                string result = _httpClientHelper.Get(url, "");
                if (string.IsNullOrEmpty(result))
                    return false;
                // All traces in this class go through SystemLogCtrl.Error, whatever their
                // severity; this one writes the whole reply body.
                SystemLogCtrl.Error("XcenterAccessInterface >> GetXcenterScreensInfo >> 获取Xcenter设备发现结果：" + result);
                // The reply is an envelope whose Data holds the payload. Data is turned back into
                // text with ToString and parsed a second time into the specific model.
                XcenterResult xcenterResult = JsonConvert.DeserializeObject<XcenterResult>(result);
                if (xcenterResult.Code != 0)
                    return false;
                screensInfo = JsonConvert.DeserializeObject<XcenterScreenList>(xcenterResult.Data.ToString());
                SystemLogCtrl.Error($"XcenterAccessInterface >> GetXcenterScreensInfo >> screensInfo：{JsonConvert.SerializeObject(screensInfo)}");
                return true;

            }
            catch (Exception ex)
            {
                // The tag text reads GetNode although the method is GetXcenterScreensInfo; other
                // methods reuse such tags too, so search logs by message text.
                SystemLogCtrl.Error("XcenterAccessInterface >> GetNode >> 获取Xcenter设备发现异常：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 子设备查询接口（查询结束状态）
        /// </summary>
        public bool GetFindEnd(out FindEndStatus findEndStatus)
        {
            // findEndStatus stays null on every false return, so callers must check the result
            // before reading IsEnd.
            findEndStatus = null;
            try
            {
                string url = GetUrl(API_ISDANDEND);
                string result = _httpClientHelper.Get(url, "");
                if (string.IsNullOrEmpty(result))
                    return false;
                SystemLogCtrl.Error("XcenterAccessInterface >> GetBindInfoList >> 获取Xcenter设备发现结果：" + result);
                XcenterResult xcenterResult = JsonConvert.DeserializeObject<XcenterResult>(result);
                if (xcenterResult.Code != 0)
                    return false;
                findEndStatus = JsonConvert.DeserializeObject<FindEndStatus>(xcenterResult.Data.ToString());
                return true;

            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("XcenterAccessInterface >> GetNode >> 获取Xcenter设备发现异常：" + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 上云业务启停
        /// </summary>
        public bool BusinessStart(bool isStart)
        {
            try
            {
                string url = GetUrl(API_START);
                // The body is built from isStart by ParameterStart and sent with GetByBody, the
                // same helper call GetBindInfoList uses, not Post.
                ParameterStart parameterStart = new ParameterStart(isStart);
                string sendJson = parameterStart.GetJson();
                SystemLogCtrl.Error("XcenterAccessInterface >> ScreenBind >> Xcenter上云业务启停请求参数：" + sendJson);
                string result = _httpClientHelper.GetByBody(url, sendJson);
                if (string.IsNullOrEmpty(result))
                    return false;
                SystemLogCtrl.Error("XcenterAccessInterface >> GetBindInfoList >> Xcenter上云业务启停结果：" + result);
                XcenterResult xcenterResult = JsonConvert.DeserializeObject<XcenterResult>(result);
                // Only a Code of 0 counts as success; the reply's Data is not read.
                return xcenterResult.Code == 0;

            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("XcenterAccessInterface >> GetNode >> Xcenter上云业务启停异常：" + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 获取绑定信息接口
        /// </summary>
        public bool GetBindInfoList(string node, out ScreenBindInfos screenBindInfos)
        {
            // screenBindInfos stays null on every false return.
            screenBindInfos = null;
            try
            {
                string url = GetUrl(API_STATUS);
                // Node selects which device's bind status is asked for. It is serialized as the
                // JSON field node.
                XRequestParams xRequestParams = new XRequestParams() { Node = node};
                string sendJson = xRequestParams.GetJson();
                SystemLogCtrl.Error("XcenterAccessInterface >> ScreenBind >> Xcenter获取邦屏状态请求参数：" + sendJson);
                string result = _httpClientHelper.GetByBody(url, sendJson);
                if (string.IsNullOrEmpty(result))
                    return false;
                // Only the reply length is logged here, not the body as in the other methods.
                SystemLogCtrl.Error("XcenterAccessInterface >> GetBindInfoList >> Xcenter获取邦屏状态结果长度：" + result.Length);
                XcenterResult xcenterResult = JsonConvert.DeserializeObject<XcenterResult>(result);
                if (xcenterResult.Code != 0)
                    return false;
                screenBindInfos = JsonConvert.DeserializeObject<ScreenBindInfos>(xcenterResult.Data.ToString());
                return true;

            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("XcenterAccessInterface >> GetNode >> Xcenter获取邦屏状态异常：" + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 屏体绑定接口
        /// </summary>
        public bool ScreenBind(ParameterBind parameterBind,out ResultCodeBind resultCodeBind)
        {
            try
            {
                // Fail is the starting value. An empty reply turns it into RequestFail, and a
                // parsed reply overwrites it with the server code.
                resultCodeBind = ResultCodeBind.Fail;
                string url = GetUrl(API_BIND);
                string sendJson = parameterBind.GetJson();
                SystemLogCtrl.Error("XcenterAccessInterface >> ScreenBind >> Xcenter屏体绑定请求参数：" + sendJson);
                SystemLogCtrl.Error("XcenterAccessInterface >> ScreenBind >> Xcenter屏体绑定URL：" + url);
                string result = _httpClientHelper.Post(url, sendJson);
                if (string.IsNullOrEmpty(result))
                {
                    // RequestFail marks an empty reply, which keeps it apart from Fail; Fail is
                    // also what the catch block reports for exceptions.
                    resultCodeBind = ResultCodeBind.RequestFail;
                    return false;
                }
                SystemLogCtrl.Error("XcenterAccessInterface >> ScreenBind >> Xcenter屏体绑定结果：" + result);
                XcenterResult xcenterResult = JsonConvert.DeserializeObject<XcenterResult>(result);
                // The server's numeric Code is cast straight to ResultCodeBind. A code with no
                // named member passes through as that number, and only Success gives true.
                resultCodeBind = (ResultCodeBind)xcenterResult.Code;
                return resultCodeBind == ResultCodeBind.Success;
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("XcenterAccessInterface >> ScreenBind >> Xcenter屏体绑定异常：" + ex.Message);

                resultCodeBind = ResultCodeBind.Fail;
                return false;
            }
        }
        /// <summary>
        /// 绑定异常文件上传（硬件配置文件）
        /// </summary>
        public bool FileUpload(ParameterUploadFile filePaths)
        {
            try
            {
                string url = GetUrl(API_UPLOADFILE);
                // The upload parameters serialize themselves through their own GetJson; success
                // means Code 0.
                string sendJson = filePaths.GetJson();
                SystemLogCtrl.Error("XcenterAccessInterface >> FileUpload >> Xcenter文件上传请求参数：" + sendJson);
                string result = _httpClientHelper.Post(url, sendJson);
                if (string.IsNullOrEmpty(result))
                    return false;
                SystemLogCtrl.Error("XcenterAccessInterface >> FileUpload >> Xcenter文件上传结果：" + result);
                XcenterResult xcenterResult = JsonConvert.DeserializeObject<XcenterResult>(result);
                return xcenterResult.Code == 0;

            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("XcenterAccessInterface >> FileUpload >> Xcenter文件上传异常：" + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 上传告警阈值配置接口
        /// </summary>
        public bool SetAlarmConfig(string config)
        {
            try
            {
                string url = GetUrl(API_ALARMCONFIG);
                // config is posted unchanged, since nothing is serialized here, so the caller
                // supplies the finished body text.
                SystemLogCtrl.Error("XcenterAccessInterface >> ScreenBind >> Xcenter告警阈值推送请求参数：" + config);
                string result = _httpClientHelper.Post(url, config);
                if (string.IsNullOrEmpty(result))
                    return false;
                SystemLogCtrl.Error("XcenterAccessInterface >> ScreenBind >> Xcenter告警阈值推送结果：" + result);
                XcenterResult xcenterResult = JsonConvert.DeserializeObject<XcenterResult>(result);
                return xcenterResult.Code == 0;

            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("XcenterAccessInterface >> ScreenBind >> Xcenter告警阈值推送异常：" + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 上传告警硬件配置接口
        /// </summary>
        public bool SetHWConfig(string config)
        {
            try
            {
                // Same flow as SetAlarmConfig; only the endpoint differs.
                string url = GetUrl(API_HWCONFIG);
                SystemLogCtrl.Error("XcenterAccessInterface >> ScreenBind >> Xcenter告警硬件配置推送请求参数：" + config);
                string result = _httpClientHelper.Post(url, config);
                if (string.IsNullOrEmpty(result))
                    return false;
                SystemLogCtrl.Error("XcenterAccessInterface >> ScreenBind >> Xcenter告警硬件配置推送结果：" + result);
                XcenterResult xcenterResult = JsonConvert.DeserializeObject<XcenterResult>(result);
                return xcenterResult.Code == 0;
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("XcenterAccessInterface >> ScreenBind >> Xcenter告警硬件配置推送异常：" + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 刷新接收卡数据
        /// </summary>
        public bool RefreshRvCard(string port)
        {
            try
            {
                string url = GetUrl(API_REFRESH_RVCARD);
                // The anonymous object gives a body with one field named port, e.g. port "3"
                // becomes {"port":"3"}.
                string sendJson = JsonConvert.SerializeObject(new { port });
                SystemLogCtrl.Error("XcenterAccessInterface >> RefreshRvCard >> Xcenter刷新接收卡请求参数：" + sendJson);
                SystemLogCtrl.Error("XcenterAccessInterface >> RefreshRvCard >> Xcenter刷新接收卡URL：" + url);
                string result = _httpClientHelper.Post(url, sendJson);
                if (string.IsNullOrEmpty(result))
                    return false;
                SystemLogCtrl.Error("XcenterAccessInterface >> RefreshRvCard >> Xcenter刷新接收卡结果：" + result);
                XcenterResult xcenterResult = JsonConvert.DeserializeObject<XcenterResult>(result);
                return xcenterResult.Code == 0;

            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("XcenterAccessInterface >> RefreshRvCard >> Xcenter刷新接收卡异常：" + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 设置设备锁
        /// </summary>
        public bool SetXcenterLock(out string token)
        {
            // token is empty, not null, on every false return.
            token = "";
            try
            {
                // Asks for a 300000 ms (five minute) lock with a fixed reason text.
                string sendJson = JsonConvert.SerializeObject(new DeviceLock() { TimeoutMs = 300000, Reason = "LCT启用设备锁" });
                string url = GetUrl(API_DEVICELOCK);
                // Unlike the other calls, this one uses PostAddHeaders rather than Post.
                string result = _httpClientHelper.PostAddHeaders(url, sendJson);
                if (string.IsNullOrEmpty(result))
                    return false;
                XcenterResult xcenterResult = JsonConvert.DeserializeObject<XcenterResult>(result);
                // Success is judged through ResultCodeBind.Success here, while SetXcenterUnLock
                // compares Code with 0.
                ResultCodeBind resultCode = (ResultCodeBind)xcenterResult.Code;
                if (resultCode != ResultCodeBind.Success)
                    return false;
                // If Data parses to null, true is still returned but the token stays empty.
                LockResult lockResult = JsonConvert.DeserializeObject<LockResult>(xcenterResult.Data.ToString());
                if (lockResult != null)
                    token = lockResult.LockToken;
                return resultCode == ResultCodeBind.Success;

            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("XcenterAccessInterface >> SetXcenterState >> 设备锁异常：" + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 解除设备锁
        /// </summary>
        public bool SetXcenterUnLock(string token)
        {
            try
            {
                // Sends back the token obtained from SetXcenterLock as the field lockToken; an
                // unlock goes through plain Post.
                string sendJson = JsonConvert.SerializeObject(new UnLock() { LockToken = token });
                string url = GetUrl(API_DEVICEUNLOCK);
                string result = _httpClientHelper.Post(url, sendJson);
                if (string.IsNullOrEmpty(result))
                    return false;
                XcenterResult xcenterResult = JsonConvert.DeserializeObject<XcenterResult>(result);
                return xcenterResult.Code == 0;
            }
            catch (Exception ex)
            {
                SystemLogCtrl.Error("XcenterAccessInterface >> SetXcenterState >> 设备锁异常：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 返回Url
        /// </summary>
        private string GetUrl(string repertory)
        {
            // Joins the scheme, the configured host and port, and the relative path. The path
            // constants carry no leading slash because one is inserted here.
            if (isHttps)
                return $"https://{BASEURL}:{PORT}/{repertory}";
            return $"http://{BASEURL}:{PORT}/{repertory}";
        }

        /// <summary>
        /// Returns mac unchanged if a local adapter has exactly that address. Otherwise it returns
        /// the first address in sort order from PCI Ethernet adapters, then from wireless adapters,
        /// then from any adapter with a nonempty address. If there is none at all, it returns an
        /// empty string.
        /// </summary>
        public string GetMACAddress(string mac)
        {
            NetworkInterface[] nicList = NetworkInterface.GetAllNetworkInterfaces();

            // The match is exact and case-sensitive against uppercase hex with no separators. So
            // mac must look like 001A2B3C4D5E; 00-1a-2b-3c-4d-5e never matches.
            if (nicList.Any(n => !string.IsNullOrEmpty(AddressBytesToString(n.GetPhysicalAddress().GetAddressBytes()))&&AddressBytesToString(n.GetPhysicalAddress().GetAddressBytes()).Equals(mac)))
            {
                return mac;
            }

            // An Ethernet adapter counts only when IsEthernet finds a PCI registry entry for it.
            IEnumerable<string> lanList = nicList.Where(e => IsEthernet(e)).Select(e => AddressBytesToString(e.GetPhysicalAddress().GetAddressBytes()));

            // With no qualifying Ethernet adapter, the choice moves to wireless adapters and then
            // to any adapter.
            if (lanList == null || !lanList.Any())
            {
                IEnumerable<string> wirelessList = nicList.Where(w => IsWireless(w)).Select(w => AddressBytesToString(w.GetPhysicalAddress().GetAddressBytes()));
                return ParameterAssembly(nicList, wirelessList);
            }
            else
                return lanList.OrderBy(a => a).ElementAt(0);
        }

        /// <summary>
        /// Holds the second and third fallback tiers. When wireless addresses exist, the first in
        /// sort order wins, e.g. 0A11 before 1B22.
        /// </summary>
        private string ParameterAssembly(NetworkInterface[] nicList, IEnumerable<string> wirelessList)
        {
            if (wirelessList == null || !wirelessList.Any())
            {
                // Last tier: adapters of any type, as long as their formatted address is nonempty.
                IEnumerable<string> active = nicList
                    .Where(a => !string.IsNullOrEmpty(AddressBytesToString(a.GetPhysicalAddress().GetAddressBytes())))
                    .Select(a => AddressBytesToString(a.GetPhysicalAddress().GetAddressBytes()));
                if (active == null || !active.Any())
                {
                    // No adapter reports a physical address at all.
                    return string.Empty;
                }
                else
                    return active.OrderBy(a => a).ElementAt(0);
            }
            else
                return wirelessList.OrderBy(a => a).ElementAt(0);
        }

        /// <summary>
        /// Formats each byte as two uppercase hex digits and joins them without separators, e.g.
        /// bytes 00, 1A, FF give 001AFF. An empty array gives an empty string.
        /// </summary>
        private string AddressBytesToString(byte[] addressBytes)
        {
            return string.Join("", addressBytes.Select(b => b.ToString("X2")).ToArray());
        }

        private static bool IsEthernet(NetworkInterface nic)
        {

            // Only adapters whose reported type is Ethernet are considered.
            if (nic.NetworkInterfaceType != NetworkInterfaceType.Ethernet)
                return false;
            string baseRegistryKey = "SYSTEM\\CurrentControlSet\\Control\\Network\\{4D36E972-E325-11CE-BFC1-08002BE10318}\\";

            // Adapters with no physical address are rejected before any registry read.
            if (nic.GetPhysicalAddress().ToString().Length != 0)
            {
                // Opens, read-only, the adapter's Connection subkey under the network class key in
                // HKLM, keyed by the interface Id. A missing key leaves rk null and the adapter is
                // rejected.
                string connectionRegistryKey = baseRegistryKey + nic.Id + @"\Connection";

                RegistryKey rk = Registry.LocalMachine.OpenSubKey(connectionRegistryKey, false);
                if (rk != null)
                {
                    string PnpInstanceID = rk.GetValue("PnpInstanceID", "").ToString();
                    // The adapter qualifies only if its PnpInstanceID is longer than three
                    // characters and starts with PCI. A missing value reads as an empty string and
                    // fails.
                    if (PnpInstanceID.Length > 3 && PnpInstanceID.Substring(0, 3) == "PCI")
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        private static bool IsWireless(NetworkInterface nic)
        {
            // Only the Wireless80211 interface type counts as wireless.
            if (nic.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
            {
                return true;
            }
            return false;
        }
    }
}
