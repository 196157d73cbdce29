/*
 * Wraps the HTTP service reached through RestHelper.GetXCenterBaseUrl, which sits in front of LED
 * controllers. The calls read device lists, hardware, card, IP, lock and cabinet data, and push
 * writes such as receiving-card bins, solid-state changes, reboots, firmware and raw card reads
 * and writes. Requests take one of two paths: HttpRequestAccesser helpers that return an object
 * with a numeric code and a data payload, or a RestSharp RestClient whose body is unwrapped by
 * RestHelper.ProcessResponse. Per-device requests carry a "device-key" header built by GetHeder or
 * SetHeader. Most writes first check the cached controller's lock owner against this machine's
 * IPv4 addresses. Most failures are logged and returned as null, "", an empty list or false.
 */
using CoreHelper;
using Frame.Utilities.Helper;
using HttpClient;
using Nova.SampleFrameWork.Log;
using RestSharp;
using SI.ControllerMode;
using SI.ControllerMode.Enum;
using SI.ControllerMode.NetWork;
using SI.ControllerMode.XxController;
using SI.ControllerMode.XxController.XCenter;
using Singleton;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Common.Log;

namespace SI.ControllerNetworkLayer.XCenter
{
    /// <summary>
    /// Declares no instance fields of its own. Each method builds a fresh URL, client and request,
    /// so calls share no connection state and differ only in the controller passed in.
    /// </summary>
    public class XCenterAPI : AbstractService<XCenterAPI>
    {
        /// <summary>
        /// Category string passed to DefaultLogger for the entries written by this class; LogHelper
        /// calls do not use it.
        /// </summary>
        private static string Tag = "XCenterAPI";

        /// <summary>
        /// 获取控制器列表
        /// </summary>
        /// <returns></returns>
        public List<ControllerXCenter> GetControllerList()
        {
            // Every failure path returns null: a missing response, a non-zero code, an empty list,
            // or an exception. An empty device list therefore looks the same to callers as a
            // failed call.
            try
            {
                // The path is appended to the base URL by RestHelper, so only the resource part is
                // given here.
                var requestUri = RestHelper.GetXCenterBaseUrl("/api/v1/xcenter/device/device-list");
                // Unlike the per-device calls, no header from GetHeder is passed here; the request
                // is a GET with an empty body and a timeout argument of 500.
                var res = HttpRequestAccesser.HttpRequestNew(requestUri, "", "GET", "application/json", null, 500, "");
                if (res == null)
                {
                    return null;
                }
                // A code other than 0 is the service reporting failure even though the HTTP
                // exchange itself succeeded.
                if (res.code != 0)
                {
                    return null;
                }
                // data is expected to be a JSON object with a single property that holds the list.
                // GetJsonObjVal pulls that value out so it can be deserialized a second time, for
                // example an object {"list":[...]} yields the list part. More than one property
                // makes SingleOrDefault throw, and the catch then returns null.
                var infoList = JsonUtils.ToObject<List<ControllerXCenter>>(GetJsonObjVal(res.data.ToString()));
                if (infoList == null || infoList.Count == 0)
                {
                    return null;
                }
                return infoList;
            }
            catch (Exception ex)
            {
                // Logs the full exception text, stack included, under Tag.
                DefaultLogger.Instance.Log(Tag, "设备发现XCenter,控制器列表" + ex.ToString());
                return null;
            }
            
        }

        /// <summary>
        /// 获取控制器详情
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <returns></returns>
        public ControllerDetailInfo GetDetail(ControllerXCenter deviceInfo)
        {
            try
            {
                // The null guard comes before GetHeder. GetHeder would return null for a null
                // device, and the request would then go out without a device-key.
                if (deviceInfo == null)
                {
                    return null;
                }
                var requestUri = RestHelper.GetXCenterBaseUrl("/api/v1/device/hw");
                // Uses a timeout argument of 5000, ten times the value used by the list and card
                // queries.
                var res = HttpRequestAccesser.HttpRequestWithHeader(requestUri, "", "GET", "application/json", 5000, GetHeder(deviceInfo));
                // A missing response and a non-zero code are both turned into null, so callers
                // only learn that the details are unavailable.
                if (res == null || res.code != 0)
                {
                    return null;
                }
                // The payload is deserialized directly, with no single-property unwrapping, unlike
                // GetControllerList.
                var hwInfo = JsonUtils.ToObject<ControllerDetailInfo>(res?.data?.ToString());
                return hwInfo;
            }
            catch (Exception ex)
            {
                DefaultLogger.Instance.Log(Tag, "GetHw Exception" + ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// 获取子卡信息
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <returns></returns>
        public List<ChildCardInfo> GetHwCards(ControllerXCenter deviceInfo)
        {
            try
            {
                // Cards are addressed through the device-key header, not through the URL, so the
                // path is the same for every controller.
                var requestUri = RestHelper.GetXCenterBaseUrl("/api/v1/device/outputcard/info");
                var res = HttpRequestAccesser.HttpRequestWithHeader(requestUri, "", "GET", "application/json", 500, GetHeder(deviceInfo));
                // With a null response, res?.code evaluates to null, and null != 0 is true. So a
                // missing response and a non-zero code both return null here.
                if (res?.code != 0)
                {
                    return null;
                }
                // If data is null, ToString throws, and the catch below logs the error and returns
                // null.
                var cardInfo = JsonUtils.ToObject<List<ChildCardInfo>>(res?.data.ToString());
                
                return cardInfo;
            }
            catch (Exception ex)
            {
                DefaultLogger.Instance.Log(Tag, "GetHw Exception" + ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// 获取协议版本
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <returns></returns>
        public bool GetHwVersion(ControllerXCenter deviceInfo)
        {
            try
            {
                // The version endpoint is asked before deciding which protocol level the
                // controller speaks; a true result means version 1.1 or later, or no answer at
                // all.
                var requestUri = RestHelper.GetXCenterBaseUrl("/api/protocol/version");
                var res = HttpRequestAccesser.HttpRequestWithHeader(requestUri, "", "GET", "application/json", 5000, GetHeder(deviceInfo));
                // Note the asymmetry: a missing response or a non-zero code yields true, while a
                // payload without a recognisable version yields false.
                if (res?.code != 0)
                {
                    //正式版本以后，XC协议版本为V1.1协议版本，基于此进行支持
                    return true;
                }
                // Takes the first match in the payload text. A payload of "XC V1.2 build" gives
                // "V1.2". A null data value makes ToString throw, and the catch returns false.
                var matchResult = Regex.Match(res?.data.ToString(), @"V\d+.\d+");
                // Value is an empty string when nothing matched, which the next check treats as
                // "no version found".
                string val = matchResult.Value;
                if (string.IsNullOrWhiteSpace(val))
                {
                    return false;
                }

                // The initial value is overwritten by TryParse, which sets it to 0 when parsing
                // fails, so the 1.1 comparison never sees the 1.0 default.
                var version = 1.0;
                // Parsed with the invariant culture, so the dot is the decimal mark whatever
                // the locale.
                if (double.TryParse(val.Substring(1), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out version) && version >= 1.1)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                DefaultLogger.Instance.Log(Tag, "GetHw Exception" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 获取IP参数
        /// </summary>
        /// <param name="deviceinfo"></param>
        /// <returns></returns>
        public IpAddressData GetHwIpAddress(ControllerXCenter deviceinfo)
        {
            try
            {
                // Same header and timeout pattern as GetDetail, only the resource path and result
                // type differ.
                var requestUri = RestHelper.GetXCenterBaseUrl("/api/v1/device/hw/ipaddress");
                var res = HttpRequestAccesser.HttpRequestWithHeader(requestUri, "", "GET", "application/json", 5000, GetHeder(deviceinfo));
                // Both a missing response and a non-zero code return null before the payload is
                // read.
                if (res == null || res.code != 0)
                {
                    return null;
                }
                // If data is null, ToString throws and the catch returns null.
                var hwIpAddress = JsonUtils.ToObject<IpAddressData>(res?.data.ToString());
                return hwIpAddress;
            }
            catch (Exception ex)
            {
                DefaultLogger.Instance.Log(Tag, "GetHwIpAddress Exception=" + ex.ToString());
                return null;
            }
        }
        #region 接收卡锁定相关操作
        #region 接收卡锁定 
        /// <summary>
        /// 接收卡锁定
        /// </summary>
        /// <param name="info"></param>
        /// <param name="hwlockMode"></param>
        public LockState SetHwLock(ControllerXCenter info, HwlockMode hwlockMode, string json = "")
        {
            // json defaults to an empty body, so a call without it sends no payload.
            try
            {
                // The same lock endpoint serves reading and changing the lock; the HTTP method
                // picks the action.
                var requestUri = RestHelper.GetXCenterBaseUrl("/api/v1/device/hw/lock");
                // hwlockMode.ToString() becomes the HTTP method, so the names of the HwlockMode
                // members are sent verbatim as verbs to HttpRequestWithHeader.
                var res = HttpRequestAccesser.HttpRequestWithHeader(requestUri, json, hwlockMode.ToString(), "application/json", 5000, GetHeder(info));
                if (res == null || res.code != 0)
                {
                    return null;
                }
                // A successful code with no data still returns null, which keeps the ToString
                // below from throwing.
                if (res.data == null)
                {
                    return null;
                }
                // The returned LockState is what the service reports after the call, not the value
                // cached in EquipmentManagerService.
                var lockInfo = JsonUtils.ToObject<LockState>(res.data.ToString());
                return lockInfo;
            }
            catch (Exception ex)
            {
                DefaultLogger.Instance.Log(Tag, "GetHwLock Exception =" + ex.ToString());
                return null;
            }
        }
        #endregion

        #region 设置接收卡锁定状态 并让控制器上播放用户身份验证弹出界面
        public bool MxPostCabinetStateOp(ControllerXCenter info, int op)
        {
            try
            {
                // Reads the locally cached controller record by Ip. The lock check below uses that
                // cache rather than asking the device.
                var xxControllerInfo = NormalSingleton<EquipmentManagerService>.Instance.GetControllerInfo(info.Ip);
                if (xxControllerInfo == null)
                {
                    LogHelper.WriteLog(new MsgInfo{ Content = "刷新接收卡状态异常controllerInfo == null" } );
                    return false;
                }
                // Lock gate used by most write methods: the call proceeds when there is no lock
                // record, when Locked is not 1, or when the lock names no IP. When a lock owner IP
                // is named, it must appear in this machine's IPv4 list; otherwise the call returns
                // false without contacting the service.
                if (xxControllerInfo.LockState != null && xxControllerInfo.LockState.Locked == 1)
                {
                    if (!string.IsNullOrEmpty(xxControllerInfo.LockState.Ip))
                    {
                        if (!NetWorkOperUtils.GetLocalIpV4List().Contains(xxControllerInfo.LockState.Ip))
                        {
                            return false;
                        }
                    }
                }


                // Passing an empty path gives the bare base URL for RestClient. The resource path
                // is then set on the RestRequest.
                var url = RestHelper.GetXCenterBaseUrl("");
                var client = new RestClient(url);
                // The op value goes into the query string as op.
                var requestPost = new RestRequest("/api/v1/device/cabinet/state", Method.POST);
                // Adds the device-key header that selects which controller the service forwards
                // to.
                SetHeader(info, requestPost);
                requestPost.AddQueryParameter("op", op.ToString());
                var responsePost = client.Execute(requestPost);
                // Only HTTP 200 counts as success; any other status is logged and ends the call
                // before the body is read.
                if (responsePost.StatusCode != HttpStatusCode.OK)
                {
                    LogHelper.WriteLog(new MsgInfo { Content = $"刷新接收卡状态异常{responsePost?.StatusCode}" });
                    return false;
                }
                var contentPost = responsePost.Content;
                string retVal;
                // ProcessResponse decides success from the body itself; retVal is not needed
                // because this call returns no data.
                if (!RestHelper.ProcessResponse(contentPost, out retVal))
                {
                    LogHelper.WriteLog(new MsgInfo { Content = $"刷新接收卡状态异常ProcessResponse解析异常"});
                    return false;
                }  
                return true;
            }
            catch (Exception ex)
            {
                // Serialises the whole exception with ToJson into the log message.
                LogHelper.WriteLog(new MsgInfo { Content = $"刷新接收卡状态异常MxPostCabinetStateOp{ex.ToJson()}" });
                return false;
            }
        }
        #endregion 设置接收卡锁定状态 并让控制器上播放用户身份验证弹出界面
        #endregion

        #region 重置箱体位置
        public bool MxPostCabinetLocation(ControllerXCenter info, ulong cabinetId, bool isInitial)
        {
            try
            {
                // Same cached-controller lookup as MxPostCabinetStateOp, but a missing record
                // returns false without logging.
                var xxControllerInfo = NormalSingleton<EquipmentManagerService>.Instance.GetControllerInfo(info.Ip);
                if (xxControllerInfo == null)
                {
                    return false;
                }
                // Same lock gate as MxPostCabinetStateOp: refuse only when locked by an IP that is
                // not local.
                if (xxControllerInfo.LockState != null && xxControllerInfo.LockState.Locked == 1)
                {
                    if (!string.IsNullOrEmpty(xxControllerInfo.LockState.Ip))
                    {
                        if (!NetWorkOperUtils.GetLocalIpV4List().Contains(xxControllerInfo.LockState.Ip))
                        {
                            return false;
                        }
                    }
                }
                // Base URL only; the resource path is supplied to RestRequest below.
                var url = RestHelper.GetXCenterBaseUrl("");
                var client = new RestClient(url);
                var requestPost = new RestRequest("/api/v1/screen/cabinet/resetPosition", Method.POST);
                SetHeader(info, requestPost);
                // The JSON body is built by concatenation. isInitial is lowercased so it becomes a
                // JSON boolean; for example, cabinetId 7 with isInitial true gives {"cabinet":
                // 7,"isInitial": true}.
                requestPost.AddParameter(
                    "undefined",
                    "{\"cabinet\": " + cabinetId + ",\"isInitial\": " + (isInitial.ToString().ToLower()) + "}", ParameterType.RequestBody);
                // Executed synchronously; transport failures show up as a non-200 status rather
                // than an exception.
                var responsePost = client.Execute(requestPost);
                if (responsePost.StatusCode != HttpStatusCode.OK)
                {
                    return false;
                }
                var contentPost = responsePost.Content;
                string retVal;
                // The body must pass ProcessResponse as well as the status check for the method to
                // return true.
                if (!RestHelper.ProcessResponse(contentPost, out retVal))
                {
                    return false;
                }
                return true;
            }
            catch
            {
                // Any exception is swallowed without logging and reported as false.
                return false;
            }
        }
        #endregion
        #region 箱体相关信息接口 备忘录模式
        /// <summary>
        /// 获取箱体列表
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public List<JsonCabinetInfo> GetCabinet(ControllerXCenter info)
        {
            // Reads cabinets without the lock gate; only writes check the lock.
            try
            {
                var url = RestHelper.GetXCenterBaseUrl("");
                var client = new RestClient(url);
                // GET with only the device-key header and no body.
                var requestPost = new RestRequest("/api/v1/device/cabinet", Method.GET);
                SetHeader(info, requestPost);
                var responsePost = client.Execute(requestPost);
                // A non-200 status and a rejected body both return an empty list, but an exception
                // returns null, so callers must handle both forms of "nothing".
                if (responsePost.StatusCode != HttpStatusCode.OK)
                {
                    return new List<JsonCabinetInfo>();
                }

                var contentPost = responsePost.Content;
                string retVal;
                if (!RestHelper.ProcessResponse(contentPost, out retVal))
                {
                    return new List<JsonCabinetInfo>();
                }

                // retVal is the payload that ProcessResponse pulled out of the response envelope.
                // It is deserialized as the cabinet list and may itself be null if it does not
                // parse.
                var infoList = JsonUtils.ToObject<List<JsonCabinetInfo>>(retVal);
                return infoList;
            }
            catch
            {
                return null;
            }
        }
        public List<IrregularCabinetReadInfo> GetCabinetBinRcfgx2(ControllerXCenter info, List<ulong> idList)
        {
            // Ids go in a POST body rather than the URL, so any number of cabinets can be
            // requested in one call.
            try
            {
                // Here the full path is part of the base URL, and the RestRequest below carries no
                // resource of its own.
                var url = RestHelper.GetXCenterBaseUrl("/api/v1/device/cabinet/irregular/param/obtain");
                var client = new RestClient(url);
                var requestPost = new RestRequest(Method.POST);
                SetHeader(info, requestPost);
                // The Content-Type header is set explicitly alongside a request-body parameter
                // named after the same type.
                requestPost.AddHeader("Content-Type", "application/json");
                // A per-request timeout of 100000, much longer than the defaults used by the other
                // RestSharp calls here.
                requestPost.Timeout = 100000;
                // The body wraps the id list under "ids"; ids 1 and 2 serialise as {"ids":[1,2]}.
                var param = new Dictionary<string, List<ulong>> { { "ids", idList } };
                var paramStr = Frame.Utilities.Helper.JsonUtils.ToJson(param);
                requestPost.AddParameter("application/json", paramStr, ParameterType.RequestBody);
                var responsePost = client.Execute(requestPost);
                if (responsePost.StatusCode != HttpStatusCode.OK)
                {
                    // The whole response object is serialised into the error log to aid diagnosis.
                    LogHelper.WriteLog("异形箱体回读接口响应状态失败：", responsePost.ToJson(), ErrLevel.Error);
                    // Status failures return an empty list; only exceptions return null.
                    return new List<IrregularCabinetReadInfo>();
                }

                var contentPost = responsePost.Content;
                string retVal;
                if (!RestHelper.ProcessResponse(contentPost, out retVal))
                {
                    // ProcessResponse rejected the body even though HTTP returned 200.
                    LogHelper.WriteLog("异形箱体回读接口GetCabinetBinRcfgx2,响应失败：", responsePost.ToJson(), ErrLevel.Error);
                    return new List<IrregularCabinetReadInfo>();
                }

                // retVal is deserialized as the list of read-back cabinet records.
                var infoList = JsonUtils.ToObject<List<IrregularCabinetReadInfo>>(retVal);
                return infoList;
            }
            catch (Exception ex)
            {
                // Exceptions are logged with the Json path category and turned into null.
                LogHelper.WriteLog("异形箱体回读接口GetCabinetBinRcfgx2", ex, ErrLevel.Error, PathEnum.Json);
                return null;
            }
        }

        /// <summary>
        /// Builds no device-key header, so this request is not bound to a particular controller. It
        /// sends the json text and returns decoded bytes.
        /// </summary>
        public byte[] GetRunlineTable(string json)
        {

            // The URL and client are created before the try, so an exception from either reaches
            // the caller instead of being logged.
            string url = RestHelper.GetXCenterBaseUrl("/api/v1/device/cabinet/get/scanBoardRunLineTable");
            RestClient client = new RestClient(url);
            try
            {
                RestRequest requestPost = new RestRequest(Method.POST);
                requestPost.AddHeader("Content-Type", "application/json");
                // The caller's json is put as a string value under "rcfgx2". It is therefore
                // escaped inside the outer JSON rather than embedded as an object.
                Dictionary<string, string> param = new Dictionary<string, string>();
                param["rcfgx2"] = json;
                string paramStr = Frame.Utilities.Helper.JsonUtils.ToJson(param);
                requestPost.AddParameter("application/json", paramStr, ParameterType.RequestBody);
                var responsePost = client.Execute(requestPost);
                if (responsePost.StatusCode != HttpStatusCode.OK)
                {
                    // The log entry repeats the endpoint path with the status code and the raw
                    // body.
                    LogHelper.WriteLog(new MsgInfo
                    {
                        Content =
                      $"{ "/api/v1/device/cabinet/get/scanBoardRunLineTable"}接口响应状态失败：code={responsePost.StatusCode},{responsePost.Content}",
                        ErrLevel = ErrLevel.Error
                    });
                    return null;
                }

                var contentPost = responsePost.Content;
                // A 200 status alone is not enough; the body envelope must also pass
                // ProcessResponse.
                if (!RestHelper.ProcessResponse(contentPost, out string retVal))
                {
                    LogHelper.WriteLog(new MsgInfo
                    {
                        Content =
                        $"{"/api/v1/device/cabinet/get/scanBoardRunLineTable"}接口响应状态失败：code={responsePost.StatusCode},{responsePost.Content},ProcessResponse",
                        ErrLevel = ErrLevel.Error
                    });
                    return null;
                }

                // The payload is expected to be an object holding exactly one property.
                var dic = JsonUtils.ToObject<System.Collections.Generic.Dictionary<string, object>>(retVal);
                // A null or empty object returns null, the same result the failure paths give.
                if (dic == null || dic.Count == 0)
                {
                    return null;
                }
                // The single property value is read as Base64 text and decoded. More than one
                // property makes SingleOrDefault throw, and invalid Base64 makes FromBase64String
                // throw; either way the catch returns null.
                return System.Convert.FromBase64String(dic.SingleOrDefault().Value.ToString());
            }
            catch (Exception ex)
            {
                // Only the exception message is logged here, not the stack.
                LogHelper.WriteLog(new MsgInfo
                {
                    Content =
                    $"GetRunlineTable失败：{ex.Message}",
                    ErrLevel = ErrLevel.Error
                });
                return null;
            }
        }


        /// <summary>
        /// Sends two byte arrays and gets back the string stored under "rcfgx2", the same key that
        /// GetRunlineTable sends. Like that method it sets no device-key header.
        /// </summary>
        public string ParseRunlineTable(byte[] bin, byte[] runlinBin)
        {

            // Created outside the try, so failures here propagate to the caller.
            string url = RestHelper.GetXCenterBaseUrl("/api/v1/device/cabinet/parse/scanBoardRunLineTable");
            RestClient client = new RestClient(url);
            try
            {
                RestRequest requestPost = new RestRequest(Method.POST);
                requestPost.AddHeader("Content-Type", "application/json");
                Dictionary<string, string> param = new Dictionary<string, string>();
                // Both arrays travel as Base64 strings in the JSON body. A null array makes
                // ToBase64String throw, which the catch turns into null.
                param["bin"] = System.Convert.ToBase64String(bin);
                // The second array goes under its own key, next to "bin".
                param["scanBoardRunLineTable"] = System.Convert.ToBase64String(runlinBin);
                string paramStr = Frame.Utilities.Helper.JsonUtils.ToJson(param);
                requestPost.AddParameter("application/json", paramStr, ParameterType.RequestBody);
                var responsePost = client.Execute(requestPost);
                if (responsePost.StatusCode != HttpStatusCode.OK)
                {
                    LogHelper.WriteLog(new MsgInfo
                    {
                        Content =
                      $"{ "/api/v1/device/cabinet/parse/scanBoardRunLineTable"}接口响应状态失败：code={responsePost.StatusCode},{responsePost.Content}",
                        ErrLevel = ErrLevel.Error
                    });
                    return null;
                }

                var contentPost = responsePost.Content;
                // The status was 200, but the body must still pass ProcessResponse before any
                // value is read.
                if (!RestHelper.ProcessResponse(contentPost, out string retVal))
                {
                    LogHelper.WriteLog(new MsgInfo
                    {
                        Content =
                        $"{"/api/v1/device/cabinet/parse/scanBoardRunLineTable"}接口响应状态失败：code={responsePost.StatusCode},{responsePost.Content},ProcessResponse",
                        ErrLevel = ErrLevel.Error
                    });
                    return null;
                }

                // The unwrapped payload is read as a dictionary of named values.
                var dic = JsonUtils.ToObject<System.Collections.Generic.Dictionary<string, object>>(retVal);
                if (dic == null || dic.Count == 0)
                {
                    return null;
                }
                // Only the "rcfgx2" entry is read. If it is missing, the indexer throws
                // KeyNotFoundException and the catch returns null; if its value is null, ToString
                // throws and the result is also null.
                return dic["rcfgx2"].ToString();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(new MsgInfo
                {
                    Content =
                    $"ParseRunlineTable失败：/api/v1/device/cabinet/parse/scanBoardRunLineTable，{ex.Message}",
                    ErrLevel = ErrLevel.Error
                });
                return null;
            }
        }

        /// <summary>
        /// 箱体基本属性
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public List<JsonCabinetBasicProp> GetCabinetBaseinfo(ControllerXCenter info)
        {
            // Unlike GetCabinet, a non-200 status here returns null while a rejected body returns
            // an empty list. The two results therefore tell apart transport and envelope failures.
            try
            {
                var url = RestHelper.GetXCenterBaseUrl("");
                var client = new RestClient(url);
                // GET against the base-info resource with the device-key header only.
                var requestPost = new RestRequest("/api/v1/device/cabinet/baseinfo", Method.GET);
                SetHeader(info, requestPost);
                var responsePost = client.Execute(requestPost);
                if (responsePost.StatusCode != HttpStatusCode.OK)
                {
                    return null;
                }

                var contentPost = responsePost.Content;
                string retVal;
                if (!RestHelper.ProcessResponse(contentPost, out retVal))
                {
                    return new List<JsonCabinetBasicProp>();
                }

                // Deserializes the basic properties of each cabinet from the unwrapped payload.
                var infoList = JsonUtils.ToObject<List<JsonCabinetBasicProp>>(retVal);
                return infoList;
            }
            catch
            {
                // Exceptions are swallowed silently and reported as null.
                return null;
            }
        }

        /// <summary>
        /// 获取XServer显示参数
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public List<XServerDisplayParams> GetXServerDisplayParams(ControllerXCenter info)
        {
            // Same pattern as GetCabinetBaseinfo: null on non-200 or exception, empty list when
            // ProcessResponse rejects the body.
            try
            {
                var url = RestHelper.GetXCenterBaseUrl("");
                var client = new RestClient(url);
                // Display parameters are read per cabinet from the device chosen by the header.
                var requestPost = new RestRequest("/api/v1/device/cabinet/displayparams", Method.GET);
                SetHeader(info, requestPost);
                var responsePost = client.Execute(requestPost);
                if (responsePost.StatusCode != HttpStatusCode.OK)
                {
                    return null;
                }

                var contentPost = responsePost.Content;
                string retVal;
                if (!RestHelper.ProcessResponse(contentPost, out retVal))
                {
                    return new List<XServerDisplayParams>();
                }

                // The list comes straight from retVal without further checks.
                var infoList = JsonUtils.ToObject<List<XServerDisplayParams>>(retVal);
                return infoList;
            }
            catch
            {
                return null;
            }
        }
        #endregion
        #region 向高预留红色绿蓝位置BIN

        /// <summary>
        /// 向高预留红色绿蓝位置BIN
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <param name="idList"></param>
        /// <param name="bin"></param>
        /// <returns></returns>
        public bool MxPutCabinetRvCardBinAsyncXCenter(ControllerXCenter deviceInfo, List<ulong> idList, string bin, bool isRefreshCard = true)
        {
            // Captured by the closure below and written by the worker thread. It is read only
            // after WaitAll returns, which gives the ordering needed to see the final value.
            bool res = false;
            // Run starts a dedicated background thread, and WaitAll blocks the caller until it
            // finishes, so this method returns only after the upload completes. The lambda catches
            // every exception itself, so the task does not fault and WaitAll does not throw from
            // it.
            Task.WaitAll(Run(() =>
            {
                try
                {
                    // A null deviceInfo throws here, inside the worker's try, and ends as false.
                    var info = NormalSingleton<EquipmentManagerService>.Instance.GetControllerInfo(deviceInfo.Ip);
                    if (info == null)
                    {
                        DefaultLogger.Instance.Log(Tag, $"MxPutCabinetRvCardBinAsync failed ip={deviceInfo.Ip} XxControllerInfo not exist");
                        res = false;
                        return;
                    }

                    // The call is rejected whenever XxControllerInfoManagerService.Check returns
                    // false for this Ip and id list.
                    if (!NormalSingleton<XxControllerInfoManagerService>.Instance.Check(deviceInfo.Ip, idList))
                    {
                        DefaultLogger.Instance.Log(Tag, $"MxPutCabinetRvCardBinAsync failed idList={idList.ToString()} not exist");
                        res = false;
                        return;
                    }

                    if (info != null)
                    {
                        // LockState is dereferenced without a null check, so a missing lock record
                        // throws, and the catch reports false.
                        if (info.LockState.Locked == 1)
                        {
                            if (!string.IsNullOrEmpty(info.LockState.Ip))
                            {
                                if (!NetWorkOperUtils.GetLocalIpV4List().Contains(info.LockState.Ip))
                                {
                                    DefaultLogger.Instance.Log(Tag, $"MxPutCabinetRvCardBinAsync failed ip={deviceInfo.Ip} locked");
                                    res = false;
                                    return;
                                }
                            }
                        }
                    }

                    // Uses HttpRequestAccesser rather than RestSharp, so success is decided by
                    // response.code instead of an HTTP status.
                    var requestUri = RestHelper.GetXCenterBaseUrl("/api/v1/device/cabinet/rvcardbin");
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    // The body carries the cabinet ids, the bin text and the refresh flag together
                    // as one JSON object.
                    param["idList"] = idList;
                    param["bin"] = bin;
                    // The value sent under "notRefreshCard" is the inverse of isRefreshCard; with
                    // the default of true the body carries notRefreshCard: false.
                    param["notRefreshCard"] = !isRefreshCard;
                    string paramStr = Frame.Utilities.Helper.JsonUtils.ToJson(param);

                    // A timeout argument of 600000, the largest used here, for a potentially large
                    // bin upload. A null response throws on .code, and the catch sets false.
                    var response = HttpRequestAccesser.HttpRequestWithHeader(requestUri, paramStr, "PUT", "application/json", 600000, GetHeder(deviceInfo));
                    if (response.code != 0)
                    {
                        res = false;
                    }
                    else
                    {
                        res = true;
                    }
                }
                catch (Exception ex)
                {
                    DefaultLogger.Instance.Log(Tag, "MxPutCabinetRvCardBinAsync Exception =" + ex.ToString());
                    res = false;
                }
            }));

            return res;
        }

        #endregion

        #region 写消息
        /// <summary>
        /// clientTimeout is passed straight to the request, so callers can shorten or extend the
        /// default 30000.
        /// </summary>
        public bool Write(ControllerXCenter deviceInfo, SelfTestWriteRequestCard request, int clientTimeout = 30000)
        {
            try
            {
                // Cached controller lookup; a missing record returns false before any request is
                // made.
                var info = NormalSingleton<EquipmentManagerService>.Instance.GetControllerInfo(deviceInfo.Ip);
                if (info == null)
                {
                    return false;
                }
                // LockState is read without a null check; a null record throws and ends in the
                // catch with false.
                if (info.LockState.Locked == 1)
                {
                    if (!string.IsNullOrEmpty(info.LockState.Ip))
                    {
                        if (!NetWorkOperUtils.GetLocalIpV4List().Contains(info.LockState.Ip))
                        {
                            return false;
                        }
                    }
                }
                var requestUri = RestHelper.GetXCenterBaseUrl("/api/v1/device/tool/write/rvcard/data");
                // The whole request object is serialised as the body, so its property names form
                // the service contract.
                var param = JsonUtils.ToJson(request);
                var response = HttpRequestAccesser.HttpRequestWithHeader(requestUri, param, "PUT", "application/json", clientTimeout, GetHeder(deviceInfo));
                // A null response would throw on .code here and be reported as false by the catch.
                if (response.code != 0)
                {
                    return false;
                }
                return true;

            }
            catch (Exception ex)
            {
                // request.ToString() is appended to the log line alongside the exception.
                DefaultLogger.Instance.Log(Tag, "WriteV1 Exception=" + ex.ToString() + " request=" + request.ToString());
                return false;
            }
        }
        #endregion

        #region 读消息

        /// <summary>
        /// Returns the response data as text, or "" for every failure, so an empty string can mean
        /// either a failure or an empty result.
        /// </summary>
        public string Read(ControllerXCenter deviceInfo, SelfTestReadRequestCard requestV1, int? clientTimeout = null)
        {
            try
            {
                var info = NormalSingleton<EquipmentManagerService>.Instance.GetControllerInfo(deviceInfo.Ip);
                if (info == null)
                {
                    return "";
                }

                if (info.LockState.Locked == 1)
                {
                    if (!string.IsNullOrEmpty(info.LockState.Ip))
                    {
                        if (!NetWorkOperUtils.GetLocalIpV4List().Contains(info.LockState.Ip))
                        {
                            return "";
                        }
                    }
                }

                // Only controllers cached with the MxInternet connection mode get the address
                // offset; other modes send Address unchanged.
                if (info.ConnectionMode == EquipmentConnectionMode.MxInternet)
                {
                    //计算整型值包含下标的最大数,然后加1
                    const uint largestnumber = 2147483648;
                    // Adds 2147483648 (2^31) to Address before serialising. For example, an
                    // address of 16 is sent as 2147483664, which is 0x80000010 with the top bit of
                    // a 32-bit value set.
                    requestV1.Address += largestnumber;
                }

                var requestUri = RestHelper.GetXCenterBaseUrl("/api/v1/device/tool/read/rvcard/data");
                var param = JsonUtils.ToJson(requestV1);
                // The request uses a fixed timeout argument of 600000.
                var response = HttpRequestAccesser.HttpRequestWithHeader(requestUri, param, "PUT", "application/json", 600000, GetHeder(deviceInfo));
                // Unlike Write, a null response is checked here and returned as "".
                if (response == null || response.code != 0)
                {
                    return "";
                }
                // If data is null, ToString throws and the catch returns "".
                return response.data.ToString();
            }
            catch (Exception ex)
            {
                DefaultLogger.Instance.Log(Tag, "GetV1 Exception=" + ex.ToString() + " requestV1=" + requestV1.ToString());
                return "";
            }
        }
        #endregion

        #region 发送卡通用
        /// <summary>
        /// 向高亮显示一恢复0x4B【预留】
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <param name="request"></param>
        /// <param name="clientTimeout"></param>
        /// <returns></returns>
        public bool WriteSendcard(ControllerXCenter deviceInfo, SelfTestWriteRequestCard request, int clientTimeout = 30000)
        {
            // Same flow as Write, including the lock gate, but it targets the sending-card write
            // endpoint.
            try
            {
                var info = NormalSingleton<EquipmentManagerService>.Instance.GetControllerInfo(deviceInfo.Ip);
                if (info == null)
                {
                    return false;
                }
                // A null LockState throws here; the catch turns it into false.
                if (info.LockState.Locked == 1)
                {
                    if (!string.IsNullOrEmpty(info.LockState.Ip))
                    {
                        if (!NetWorkOperUtils.GetLocalIpV4List().Contains(info.LockState.Ip))
                        {
                            return false;
                        }
                    }
                }
                var requestUri = RestHelper.GetXCenterBaseUrl("/api/v1/device/tool/write/sendcard/data");
                var param = JsonUtils.ToJson(request);
                // clientTimeout is passed through here, as in Write.
                var response = HttpRequestAccesser.HttpRequestWithHeader(requestUri, param, "PUT", "application/json", clientTimeout, GetHeder(deviceInfo));
                if (response.code != 0)
                {
                    return false;
                }
                return true;

            }
            catch (Exception ex)
            {
                DefaultLogger.Instance.Log(Tag, "WriteV1 Exception=" + ex.ToString() + " request=" + request.ToString());
                return false;
            }
        }
        /// <summary>
        /// Sending-card counterpart of Read. It applies no address offset for any connection mode.
        /// </summary>
        public string ReadSendcard(ControllerXCenter deviceInfo, SelfTestReadRequestCard requestV1, int? clientTimeout = null)
        {
            try
            {
                var info = NormalSingleton<EquipmentManagerService>.Instance.GetControllerInfo(deviceInfo.Ip);
                if (info == null)
                {
                    return "";
                }

                // The null-conditional treats a missing LockState as unlocked, which Read, Write
                // and WriteSendcard do not.
                if (info.LockState?.Locked == 1)
                {
                    if (!string.IsNullOrEmpty(info.LockState.Ip))
                    {
                        if (!NetWorkOperUtils.GetLocalIpV4List().Contains(info.LockState.Ip))
                        {
                            return "";
                        }
                    }
                }

                var requestUri = RestHelper.GetXCenterBaseUrl("/api/v1/device/tool/read/sendcard/data");
                var param = JsonUtils.ToJson(requestV1);
                // Fixed timeout argument of 600000, as in Read.
                var response = HttpRequestAccesser.HttpRequestWithHeader(requestUri, param, "PUT", "application/json", 600000, GetHeder(deviceInfo));
                // A null response throws on .code and is reported as "" by the catch.
                if (response.code != 0)
                {
                    return "";
                }
                // Returns data as text; a null data value throws and yields "".
                return response.data.ToString();
            }
            catch (Exception ex)
            {
                DefaultLogger.Instance.Log(Tag, "GetV1 Exception=" + ex.ToString() + " requestV1=" + requestV1.ToString());
                return "";
            }
        }
        #endregion

        #region 转固定操作
        /// <summary>
        /// 转固定操作
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <param name="idList"></param>
        /// <returns></returns>
        public bool MxPutSolidXCenter(ControllerXCenter deviceInfo, List<ulong> idList)
        {
            // Runs the same three checks as the other cabinet writes, in the same order: the
            // cached record exists, Check passes for the ids, and the lock gate allows the call.
            try
            {
                var info = NormalSingleton<EquipmentManagerService>.Instance.GetControllerInfo(deviceInfo.Ip);
                if (info == null)
                {
                    DefaultLogger.Instance.Log(Tag, $"PutSolid failed ip={deviceInfo.Ip} XxControllerInfo not esixt");
                    return false;
                }

                // Check must accept this Ip and id list before anything is sent.
                if (!NormalSingleton<XxControllerInfoManagerService>.Instance.Check(deviceInfo.Ip, idList))
                {
                    DefaultLogger.Instance.Log(Tag, $"PutSolid failed idList={idList.ToString()} check failed");
                    return false;
                }

                // LockState is dereferenced directly; a null record ends in the catch with false.
                if (info.LockState.Locked == 1)
                {
                    if (!string.IsNullOrEmpty(info.LockState.Ip))
                    {
                        if (!NetWorkOperUtils.GetLocalIpV4List().Contains(info.LockState.Ip))
                        {
                            DefaultLogger.Instance.Log(Tag, $"PutSolid failed ip={deviceInfo.Ip} locked");
                            return false;
                        }
                    }
                }

                var requestUri = RestHelper.GetXCenterBaseUrl("/api/v1/device/cabinet/solid");
                Dictionary<string, object> param = new Dictionary<string, object>();
                param["idList"] = idList;
                // type is always 1, so the body for ids 3 and 5 is {"idList":[3,5],"type":1}.
                param["type"] = 1;
                string paramStr = Frame.Utilities.Helper.JsonUtils.ToJson(param);
                // Timeout argument of 25000, shorter than the reboot and bin calls.
                var responsePost = HttpRequestAccesser.HttpRequestWithHeader(requestUri, paramStr, "PUT", "application/json", 25000, GetHeder(deviceInfo));
                if (responsePost.code != 0)
                {
                    // Logs the service's result code, not an HTTP status.
                    DefaultLogger.Instance.Log(Tag, $"PutSolid ProcessResponse failed StatusCode={responsePost.code}");
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                DefaultLogger.Instance.Log(Tag, "PutSolid Exception=" + ex.ToString());
                return false;
            }
        }

        #endregion
        #region 重启箱体

        /// <summary>
        /// 重启箱体
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <param name="idList"></param>
        /// <returns></returns>
        public bool MxPutRestartXCenter(ControllerXCenter deviceInfo, List<ulong> idList)
        {
            // Same checks as MxPutSolidXCenter; only the endpoint, body and timeout differ.
            try
            {
                var info = NormalSingleton<EquipmentManagerService>.Instance.GetControllerInfo(deviceInfo.Ip);
                if (info == null)
                {
                    DefaultLogger.Instance.Log(Tag, $"PutReboot failed ip={deviceInfo.Ip} XxControllerInfo not esixt");
                    return false;
                }

                // Reboot is refused when Check rejects the id list for this Ip.
                if (!NormalSingleton<XxControllerInfoManagerService>.Instance.Check(deviceInfo.Ip, idList))
                {
                    DefaultLogger.Instance.Log(Tag, $"PutReboot failed idList={idList.ToString()} check failed");
                    return false;
                }

                // A null LockState throws here and is reported as false.
                if (info.LockState.Locked == 1)
                {
                    if (!string.IsNullOrEmpty(info.LockState.Ip))
                    {
                        if (!NetWorkOperUtils.GetLocalIpV4List().Contains(info.LockState.Ip))
                        {
                            DefaultLogger.Instance.Log(Tag, $"PutReboot failed ip={deviceInfo.Ip} locked");
                            return false;
                        }
                    }
                }

                var requestUri = RestHelper.GetXCenterBaseUrl("/api/v1/device/cabinet/reboot");
                Dictionary<string, object> param = new Dictionary<string, object>();
                // The body holds only the id list, for example {"idList":[3,5]}.
                param["idList"] = idList;
                string paramStr = Frame.Utilities.Helper.JsonUtils.ToJson(param);
                // Timeout argument of 600000. A null response throws on .code and ends in the
                // catch.
                var responsePost = HttpRequestAccesser.HttpRequestWithHeader(requestUri, paramStr, "PUT", "application/json", 600000, GetHeder(deviceInfo));
                if (responsePost.code != 0)
                {
                    DefaultLogger.Instance.Log(Tag, $"PutReboot ProcessResponse failed StatusCode={responsePost.code}");
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                DefaultLogger.Instance.Log(Tag, "PutReboot Exception =" + ex.ToString());
                return false;
            }
        }
        #endregion

        #region 更新接收卡模组版本
        /// <summary>
        /// 更新接收卡模组版本
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <param name="idList"></param>
        /// <param name="moduleID"></param>
        /// <param name="fileBytes"></param>
        /// <returns></returns>
        public bool PutReceiverCardUpdateXCenter(
            ControllerXCenter deviceInfo, List<ulong> idList, ushort moduleID, byte[] fileBytes)
        {
            // Same guard sequence as the other cabinet writes, then an upload through RestSharp
            // instead of HttpRequestAccesser.
            try
            {
                var info = NormalSingleton<EquipmentManagerService>.Instance.GetControllerInfo(deviceInfo.Ip);
                if (info == null)
                {
                    DefaultLogger.Instance.Log(Tag, $"PutCabinetRvUpdate failed ip={deviceInfo.Ip} XxControllerInfo not esixt");
                    return false;
                }

                if (!NormalSingleton<XxControllerInfoManagerService>.Instance.Check(deviceInfo.Ip, idList))
                {
                    DefaultLogger.Instance.Log(Tag, $"PutCabinetRvUpdate failed idList={idList.ToString()} check failed");
                    return false;
                }

                if (info.LockState.Locked == 1)
                {
                    if (!string.IsNullOrEmpty(info.LockState.Ip))
                    {
                        if (!NetWorkOperUtils.GetLocalIpV4List().Contains(info.LockState.Ip))
                        {
                            DefaultLogger.Instance.Log(Tag, $"PutReceiverCardUpdate failed ip={deviceInfo.Ip} locked");
                            return false;
                        }
                    }
                }

                var url = RestHelper.GetXCenterBaseUrl("");
                var client = new RestClient(url);
                // The client-wide timeout is raised to 600000 for the firmware upload.
                client.Timeout = 600000;
                var requestPost = new RestRequest("/api/v1/device/cabinet/rvupdate", Method.PUT);
                // Ids are joined into one comma-separated query value; ids 3 and 5 become id=3,5.
                var ids = string.Join(",", idList);
                requestPost.AddQueryParameter("id", ids);
                // moduleID is sent as its decimal text in the query string.
                requestPost.AddQueryParameter("moduleID", moduleID.ToString());
                // The raw file bytes form the body, sent as application/octet-stream with no
                // encoding.
                requestPost.AddParameter("application/octet-stream", (object)fileBytes, ParameterType.RequestBody);
                // The header is added after the body; RestSharp applies all parameters at Execute,
                // so this order has no effect.
                SetHeader(deviceInfo, requestPost);
                var responsePost = client.Execute(requestPost);
                // A non-200 status is logged with the status and treated as failure.
                if (responsePost.StatusCode != HttpStatusCode.OK)
                {
                    DefaultLogger.Instance.Log(Tag, $"PutReceiverCardUpdate ProcessResponse failed StatusCode={responsePost.StatusCode}");
                    return false;
                }
                var contentPost = responsePost.Content;
                string retVal;
                // The body must also pass ProcessResponse; otherwise the raw content is logged.
                if (!RestHelper.ProcessResponse(contentPost, out retVal))
                {
                    DefaultLogger.Instance.Log(Tag, "PutCabinetRvUpdate ProcessResponse failed contentPost=" + contentPost);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                DefaultLogger.Instance.Log(Tag, "PutCabinetRvUpdate Exception=" + ex.ToString());
                return false;
            }
        }

        #endregion
        #region PUT接口汇总
        /// <summary>
        /// 接口调用调度
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <param name="jsonStr"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        public bool MxPUT(ControllerXCenter deviceInfo, string jsonStr, string url)
        {
            // Generic PUT of caller-supplied JSON to a caller-supplied path, behind the same
            // lookup and lock gate. Its log lines reuse the MxPutCabinetRvCardBinAsync text.
            try
            {
                var info = NormalSingleton<EquipmentManagerService>.Instance.GetControllerInfo(deviceInfo.Ip);
                if (info == null)
                {
                    DefaultLogger.Instance.Log(Tag, $"MxPutCabinetRvCardBinAsync failed ip={deviceInfo.Ip} XxControllerInfo not exist");
                    return false;
                }

                // A null LockState throws and is reported as false.
                if (info.LockState.Locked == 1)
                {
                    if (!string.IsNullOrEmpty(info.LockState.Ip))
                    {
                        if (!NetWorkOperUtils.GetLocalIpV4List().Contains(info.LockState.Ip))
                        {
                            DefaultLogger.Instance.Log(Tag, $"MxPutCabinetRvCardBinAsync failed ip={deviceInfo.Ip} locked");
                            return false;
                        }
                    }
                }

                var reqUrl = RestHelper.GetXCenterBaseUrl("");
                var client = new RestClient(reqUrl);
                // url is a resource path relative to the base URL, not a full address.
                var requestPost = new RestRequest(url, Method.PUT);
                SetHeader(deviceInfo, requestPost);
                // jsonStr is sent as given; nothing here checks it or builds it.
                requestPost.AddParameter("application/json", jsonStr, ParameterType.RequestBody);
                var responsePost = client.Execute(requestPost);
                if (responsePost.StatusCode != HttpStatusCode.OK)
                {
                    DefaultLogger.Instance.Log(Tag, $"MxPutCabinetRvCardBinAsync ProcessResponse failed StatusCode={responsePost.StatusCode}");
                    return false;
                }

                var contentPost = responsePost.Content;
                string retVal;
                // Success needs both HTTP 200 and an envelope accepted by ProcessResponse; retVal
                // is discarded.
                if (!RestHelper.ProcessResponse(contentPost, out retVal))
                {
                    DefaultLogger.Instance.Log(Tag, $"MxPutCabinetRvCardBinAsync ProcessResponse failed contentPost={contentPost}");
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                DefaultLogger.Instance.Log(Tag, $"MxPutCabinetRvCardBinAsync Exception ={ex.ToString()}");
                return false;
            }
        }
        #endregion

        #region Json解析
        /// <summary>
        /// Unwraps a JSON object with one property and returns that property's value as text.
        /// GetControllerList relies on it for the device list.
        /// </summary>
        public string GetJsonObjVal(string val)
        {
            // A null or empty result from ToObject returns null, which the caller then
            // deserializes as no list.
            var infoList = JsonUtils.ToObject<System.Collections.Generic.Dictionary<string, object>>(val);
            if (infoList == null || infoList.Count == 0)
            {
                return null;
            }
            // SingleOrDefault throws when the object has more than one property. This method has
            // no catch, so the exception reaches the caller; GetControllerList catches it and
            // returns null.
            return infoList.SingleOrDefault().Value.ToString();
        }
        #endregion
        #region 设置Header信息
        /// <summary>
        /// Builds the header dictionary for HttpRequestAccesser calls and must stay in step with
        /// SetHeader, which builds the same header for RestSharp requests.
        /// </summary>
        public Dictionary<string, string> GetHeder(ControllerXCenter deviceInfo)
        {
            // A null device yields a null dictionary rather than an empty one.
            if (deviceInfo == null)
            {
                return null;
            }
            // For an M3 device the Ip is used as is, so "M3/x" becomes the key "M3/x". Otherwise
            // the port is appended, so Ip "x" with ApiPort 8080 becomes "x:8080".
            if (IsM3(deviceInfo))
            {
                return new Dictionary<string, string> { { "device-key", deviceInfo.Ip ?? "" } };
            }
            else
            {
                return new Dictionary<string, string> { { "device-key", deviceInfo.Ip + ":" + deviceInfo.ApiPort } };
            }
        }
        /// <summary>
        /// A null device is not M3; a device with a null Ip makes StartsWith throw, and this method
        /// does not catch it.
        /// </summary>
        public bool IsM3(ControllerXCenter deviceInfo)
        {
            if (deviceInfo == null)
            {
                return false;
            }
            // The check is a prefix test on the Ip text.
            return deviceInfo.Ip.StartsWith("M3/");
        }
        /// <summary>
        /// 设置header
        /// </summary>
        /// <param name="info"></param>
        /// <param name="requestPost"></param>
        private void SetHeader(ControllerXCenter info, RestRequest requestPost)
        {
            // A null info adds no header, so the request goes out without a device-key.
            if (info == null)
            {
                return;
            }
            // Same branch as GetHeder: M3 Ips are sent as is, other Ips get ":" and ApiPort
            // appended.
            if (IsM3(info))
            {
                requestPost.AddHeader("device-key", info.Ip ?? "");
            }
            else
            {
                requestPost.AddHeader("device-key", info.Ip + ":" + info.ApiPort);
            }
            return;
        }
        #endregion
        #region 开启线程执行任务
 
        /// <summary>
        /// 开启线程执行任务
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public static Task Run(Action action)
        {
            // The TaskCompletionSource turns the thread's result into a Task that callers can wait
            // on.
            var tcs = new TaskCompletionSource<object>();
            // A dedicated thread, not a thread-pool task. IsBackground lets the process exit even
            // while the action is still running.
            new Thread(() =>
            {
                try
                {
                    action();
                    // Marks the task complete once the action returns normally.
                    tcs.SetResult(null);
                }
                catch (Exception ex)
                {
                    // A thrown exception faults the task, so Task.WaitAll would then rethrow it
                    // wrapped in an AggregateException.
                    tcs.SetException(ex);
                }
            })
            { IsBackground = true }.Start();

            // The task is returned at once; completion depends on the thread started above.
            return tcs.Task;
        }
        #endregion
    }
}
