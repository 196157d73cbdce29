/*
 * Reads and changes controller hardware state through the device's REST API. Each call builds the
 * base URL from the device's IP, API port and HTTPS flag and sends a request with a JSON content
 * type. When the result code is 0, it parses the response's data field as JSON into a model
 * object. A nonzero code or an exception becomes null or false, and exceptions are logged under
 * Tag, so callers test the return value rather than catch. When the selected equipment is an
 * XCenter, the version check returns true at once and lock requests go to the XCenter service
 * instead of the device.
 */
using System;
using Frame.Utilities.Helper;
using HttpClient;
using Nova.SampleFrameWork.Log;
using SI.ControllerMode.Enum;
using SI.ControllerMode.Equipment;
using SI.ControllerMode.XxController;
using Singleton;
using SI.ControllerNetworkLayer.XCenter;
using System.Collections.Generic;

namespace SI.ControllerNetworkLayer
{
	public class XxControllerHwController : Singleton.AbstractService<XxControllerHwController>
	{
		/// <summary>
		/// Returns the controller's detail info. It returns null for a null device, a missing or
		/// failed HTTP result, or any exception while requesting or parsing.
		/// </summary>
		public ControllerDetailInfo GetHw(XxDeviceInfo deviceInfo)
		{
			try
			{
                if (deviceInfo == null)
                {
                    return null;
                }
			    string baseUrl = CoreHelper.RestHelper.GetBaseUrl(deviceInfo.Ip, deviceInfo.ApiPort, deviceInfo.Https);
			    HttpResult httpResult = HttpRequestAccesser.HttpRequestNew(baseUrl + "/api/v1/device/hw", "", "GET", "application/json");
			    if (httpResult == null || httpResult.code != 0)
			    {
			        return null;
			    }
			    // The data field is turned into its string form and deserialized, so it must hold
			    // JSON for a ControllerDetailInfo.
			    return JsonUtils.ToObject<ControllerDetailInfo>(((object)httpResult.data).ToString());
			}
			catch (Exception e)
			{
				DefaultLogger.Instance.Log(Tag, "GetHw Exception" + e.ToString());
				return null;
			}
		}

	    /// <summary>
	    /// Returns true when the device's protocol version is at least 1.1. GetXxControllerHwInfo
	    /// uses this to decide whether output card info can be requested.
	    /// </summary>
	    public bool GetHwVersion(XxDeviceInfo deviceInfo)
	    {
	        try
	        {
                // With XCenter selected, no request is sent and newer-protocol support is assumed.
                if( NormalSingleton<SelectedEquipmentManager>.Instance.IsXCenter)
                {
                    return true;
                }
	            string baseUrl = CoreHelper.RestHelper.GetBaseUrl(deviceInfo.Ip, deviceInfo.ApiPort, deviceInfo.Https);
	            HttpResult httpResult = HttpRequestAccesser.HttpRequestNew(baseUrl + "/api/protocol/version", "", "GET", "application/json");
	            if (httpResult.code != 0)
	            {
	                return false;
	            }
	            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"V\d+.\d+");
                // Takes the first 'V' followed by digits, any one character and more digits. For
                // example, a response holding "V1.2.0" gives "V1.2", and no match gives an empty
                // value.
                System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(((object)httpResult.data).ToString(), @"V\d+.\d+");
	            string version = match.Value;
	            if (string.IsNullOrWhiteSpace(version))
	            {
	                return false;
	            }

	            double result = 1.0;
	            // The 'V' is dropped and the rest is parsed with the invariant culture, so '.' is
	            // always the decimal point. For example, "V1.2" gives 1.2, which is at least 1.1,
	            // so the result is true. "V1.0" gives false, and text that fails to parse also
	            // gives false.
	            if (double.TryParse(version.Substring(1), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result) && result >= 1.1)
	            {
	                return true;
	            }
	            return false;
	        }
            catch (Exception e)
            {
                DefaultLogger.Instance.Log(Tag, "GetHw Exception" + e.ToString());
                return false;
            }
	    }

        /// <summary>
        /// Returns the output card list, or null on a nonzero code or an exception.
        /// GetXxControllerHwInfo calls it only after GetHwVersion returns true.
        /// </summary>
        public List<ChildCardInfo> GetHwCards(XxDeviceInfo deviceInfo)
        {
            try
            {
                string baseUrl = CoreHelper.RestHelper.GetBaseUrl(deviceInfo.Ip, deviceInfo.ApiPort, deviceInfo.Https);
                HttpResult httpResult = HttpRequestAccesser.HttpRequestNew(baseUrl + "/api/v1/device/outputcard/info", "", "GET", "application/json");
                if (httpResult.code != 0)
                {
                    return null;
                }
                return JsonUtils.ToObject<List<ChildCardInfo>>(((object)httpResult.data).ToString());
            }
            catch (Exception e)
            {
                DefaultLogger.Instance.Log(Tag, "GetHw Exception" + e.ToString());
                return null;
            }
        }

		/// <summary>
		/// Reads or changes the hardware lock. The mode's enum name is sent as the HTTP method, so
		/// HwlockMode.Get sends "Get" to the same endpoint used for changes, with json as the body.
		/// An IP missing from XxDeviceInfoManagerService gives null.
		/// </summary>
		public LockState SetHwLock(string ip, HwlockMode hwlockMode, string json = "")
		{
			try
            {
                if(NormalSingleton<SelectedEquipmentManager>.Instance.IsXCenter)
                {
                    return NormalSingleton<XCenterService>.Instance.SetHwLock(ip, hwlockMode, json);
                }
				XxDeviceInfo deviceInfoContain = NormalSingleton<XxDeviceInfoManagerService>.Instance.GetDeviceInfo(ip);
                if(deviceInfoContain == null)
                {
                    DefaultLogger.Instance.Log(Tag, "GetHwLock failed ip=" + ip + " not exist");
                    return null;
                }
                string baseUrl = CoreHelper.RestHelper.GetBaseUrl(deviceInfoContain.Ip, deviceInfoContain.ApiPort,
                    deviceInfoContain.Https);
                HttpResult httpResult = HttpRequestAccesser.HttpRequestNew(baseUrl + "/api/v1/device/hw/lock", json, hwlockMode.ToString(), "application/json");
			    if (httpResult.code != 0)
			    {
			        return null;
			    }
			    // A success code with no data still yields null, so callers can't tell it from a
			    // failure.
			    if (httpResult.data != null)
			        return JsonUtils.ToObject<LockState>(((object)httpResult.data).ToString());
				return null;
			}
			catch (Exception e)
			{
				DefaultLogger.Instance.Log(Tag, "GetHwLock Exception =" + e.ToString());
				return null;
			}
		}

        /// <summary>
        /// Looks the device up by IP instead of taking device info, and returns null for an unknown
        /// IP, a nonzero code or an exception.
        /// </summary>
        public IpAddressData GetHwIpAddress(string ip)
        {
            try
            {
                XxDeviceInfo deviceInfoContain = NormalSingleton<XxDeviceInfoManagerService>.Instance.GetDeviceInfo(ip);
                if (deviceInfoContain == null)
                {
                    DefaultLogger.Instance.Log(Tag, "GetHwIpAddress failed ip=" + ip + " not exist");
                    return null;
                }
                string baseUrl = CoreHelper.RestHelper.GetBaseUrl(deviceInfoContain.Ip, deviceInfoContain.ApiPort,
                    deviceInfoContain.Https);
                HttpResult httpResult = HttpRequestAccesser.HttpRequestNew(baseUrl + "/api/v1/device/hw/ipaddress", "", "GET", "application/json");
                if (httpResult.code != 0)
                {
                    return null;
                }
                return JsonUtils.ToObject<IpAddressData>(((object)httpResult.data).ToString());
            }
            catch (Exception e)
            {
                DefaultLogger.Instance.Log(Tag, "GetHwIpAddress Exception=" + e.ToString());
                return null;
            }
        } 

		private static string Tag = "XxControllerHwController";
	}
}
