/*
 * Sends REST requests to the cabinet API of a controller. Each call finds the controller by IP
 * through GetClient, which builds a RestClient from the registered device's address, API port and
 * HTTPS flag, with the timeout given in seconds. A call succeeds only when the status is 200 and
 * RestHelper.ProcessResponse accepts the body; its output text is what RequestGet parses into T.
 * Failures and exceptions are logged under Tag and come back as false or default(T), never thrown.
 * The locked variant checks the lock state that EquipmentManagerService holds, then hands over to
 * the unlocked post.
 */
using System;
using System.Collections.Generic;
using System.Net;
using CoreHelper;
using Frame.Utilities.Helper;
using Nova.SampleFrameWork.Log;
using RestSharp;
using SI.ControllerMode;
using SI.ControllerMode.NetWork;
using SI.ControllerMode.XxController;
using Singleton;

namespace SI.ControllerNetworkLayer
{
    /// <summary>
    /// The cabinets (receiving cards) of a controller reached directly, by the controller's IP
    /// as registered in XxDeviceInfoManagerService.
    /// </summary>
    public class XxControllerCabinetController : AbstractService<XxControllerCabinetController>
    {
        private static string Tag = "XxControllerCabinetController";

        /// <summary>
        /// Changes the cabinets' state: 0 activates, 1 exchanges their configuration, 2 refreshes
        /// it after start-up.
        /// </summary>
        public bool MxPostCabinetStateOp(string ip, int op)
        {
            try
            {
                RestClient client = GetClient(ip, 10);
                // No device is registered for ip, and GetClient has already logged that.
                if (client == null)
                {
                    return false;
                }
                var request = new RestRequest("/api/v1/device/cabinet/state", Method.POST);
                // The operation travels as the query parameter op; the POST has no body.
                request.AddQueryParameter("op", op.ToString());
                var response = client.Execute(request);
                string retVal;
                // Short-circuits, so the body of a non-200 reply is never processed.
                return response.StatusCode == HttpStatusCode.OK && RestHelper.ProcessResponse(response.Content, out retVal);
            }
            catch (Exception ex)
            {
                DefaultLogger.Instance.Log(Tag, "MxPostCabinetStateOp Exception=" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// As MxPostCabinetStateOp, refused while another host holds the controller's lock.
        /// </summary>
        public bool MxPostCabinetStateOpWithLock(string ip, int op)
        {
            // The lock state comes from EquipmentManagerService, not from the device table that
            // GetClient reads. A controller unknown there is refused even if it could be reached.
            var info = NormalSingleton<EquipmentManagerService>.Instance.GetControllerInfo(ip);
            if (info == null)
            {
                return false;
            }
            // Refused only when Locked is 1, a holder IP is named and that IP is none of this
            // machine's IPv4 addresses. A null LockState, an unlocked state or a lock this host
            // holds lets the call through.
            if (info.LockState != null && info.LockState.Locked == 1 && !string.IsNullOrEmpty(info.LockState.Ip)
                && !NetWorkOperUtils.GetLocalIpV4List().Contains(info.LockState.Ip))
            {
                DefaultLogger.Instance.Log(Tag, $"MxPostCabinetStateOpWithLock failed ip={ip} locked");
                return false;
            }
            return MxPostCabinetStateOp(ip, op);
        }

        /// <summary>
        /// Like GetCabinet, gives null on failure, because default of a list is null.
        /// </summary>
        public List<JsonCabinetBasicProp> GetCabinetBaseinfo(string ip)
        {
            return RequestGet<List<JsonCabinetBasicProp>>(ip, "/api/v1/device/cabinet/baseinfo", 10);
        }

        public List<JsonCabinetInfo> GetCabinet(string ip)
        {
            return RequestGet<List<JsonCabinetInfo>>(ip, "/api/v1/device/cabinet", 10);
        }

        /// <summary>
        /// GET of path on the controller, its data read as T; default(T) when the controller is
        /// not registered or the request fails. timeout is in seconds.
        /// </summary>
        public T RequestGet<T>(string ip, string path, int timeout)
        {
            try
            {
                RestClient client = GetClient(ip, timeout);
                if (client == null)
                {
                    return default(T);
                }
                var response = client.Execute(new RestRequest(path, Method.GET));
                string retVal;
                if (response.StatusCode != HttpStatusCode.OK || !RestHelper.ProcessResponse(response.Content, out retVal))
                {
                    DefaultLogger.Instance.Log(Tag, $"RequestGet {path} failed StatusCode={response.StatusCode}");
                    return default(T);
                }
                // retVal is the text that ProcessResponse passed back, not the raw response body.
                return JsonUtils.ToObject<T>(retVal);
            }
            catch (Exception ex)
            {
                DefaultLogger.Instance.Log(Tag, $"RequestGet {path} Exception={ex}");
                return default(T);
            }
        }

        private static RestClient GetClient(string ip, int timeout)
        {
            XxDeviceInfo deviceInfo = NormalSingleton<XxDeviceInfoManagerService>.Instance.GetDeviceInfo(ip);
            if (deviceInfo == null)
            {
                DefaultLogger.Instance.Log(Tag, "ip=" + ip + " not exist");
                return null;
            }
            // RestSharp's Timeout is in milliseconds, so a timeout of 10 becomes 10000. A new
            // client is built on every call.
            return new RestClient(RestHelper.GetBaseUrl(deviceInfo.Ip, deviceInfo.ApiPort, deviceInfo.Https)) { Timeout = timeout * 1000 };
        }
    }
}
