using System.Collections.Generic;
using CoreHelper;
using Frame.Utilities.Helper;
using HttpClient;
using ProtocalLibComomon;
using SI.ControllerMode.Equipment;
using SI.ControllerMode.XxController;
using SI.ControllerNetworkLayer;
using Singleton;

namespace ControllerLib
{
    /// <summary>
    /// Settings sent to the selected networked controller as JSON over HTTP.
    /// </summary>
    public class ControlBase : NormalSingleton<ControlBase>
    {
        /// <summary>
        /// PUTs json to url: TransferSuccess when the controller takes it, DeviceError otherwise.
        /// </summary>
        public PackageResult SendURLData(string json, string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return PackageResult.DeviceError;
            }
            HttpResult result = HttpRequestAccesser.HttpRequestNew(url, json, "PUT", "application/json");
            return result.code == 0 ? PackageResult.TransferSuccess : PackageResult.DeviceError;
        }

        /// <summary>
        /// The gamma of the cabinets idList: {"idList":[…],"gamma":2.35,"gammaType":3}.
        /// </summary>
        public string GetGamamJsonStr(List<ulong> idList, float gamma, int gammatype)
        {
            return JsonUtils.ToJson(new Dictionary<string, object> { ["idList"] = idList, ["gamma"] = gamma, ["gammaType"] = gammatype });
        }

        /// <summary>
        /// The gamma endpoint of the first selected controller; null when it is not registered.
        /// </summary>
        public string GetGamamUrl()
        {
            List<AbstractEquipment> selected = NormalSingleton<SelectedEquipmentManager>.Instance.SelectedEquipmentList;
            XxDeviceInfo deviceInfo = selected.Count == 0 ? null
                : NormalSingleton<XxDeviceInfoManagerService>.Instance.GetDeviceInfo(selected[0].IpAddress);
            return deviceInfo == null ? null : RestHelper.GetBaseUrl(deviceInfo.Ip, deviceInfo.ApiPort, deviceInfo.Https) + "/api/v1/device/cabinet/gamma";
        }
    }
}
