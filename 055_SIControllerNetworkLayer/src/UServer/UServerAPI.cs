/*
 * Wraps the HTTP API of controllers reached through a UServer. It fetches the controller list from
 * the UServer, logs in to each controller to get a token, and then reads detail, sub-card and
 * cabinet data. It also sends cabinet commands, upgrade files, data transfers and screen settings.
 * Every per-device call builds its base URL from the device ip and the port of the first protocol
 * whose linkType is "http", and sends the Token stored on the ControllerUServer, so
 * GetControllerList or GetToken must fill Token before the other calls can succeed. Most methods
 * catch exceptions, log them under Tag and return null, false or an empty string, while
 * GetStatesProgress blocks while polling and has no handler of its own.
 */
using Frame.Utilities.Helper;
using HttpClient;
using Nova.SampleFrameWork.Log;
using RestSharp;
using RestSharp.Authenticators;
using SI.ControllerMode.Equipment;
using SI.ControllerMode.XxController;
using SI.ControllerMode.XxController.UServer;
using Singleton;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Threading;

namespace SI.ControllerNetworkLayer.UServer
{
    /// <summary>
    /// Inherits AbstractService&lt;UServerAPI&gt; and keeps no per-device state of its own; every
    /// device call takes a ControllerUServer that carries ip, protocols and Token.
    /// </summary>
    public class UServerAPI : AbstractService<UServerAPI>
    {
        /// <summary>
        /// Category passed to DefaultLogger with every error these methods log.
        /// </summary>
        private static string Tag = "UServerAPI";
        /// <summary>
        /// Returns null, not an empty list, both when the request fails and when the list comes
        /// back empty, so callers need only one null check. Each returned device already carries a
        /// Token, or null where its login failed.
        /// </summary>
        public List<ControllerUServer> GetControllerList()
        {
            try
            {
                //构造发现协议// 设置发现端口
                string url = CoreHelper.RestHelper.GetUServerBaseUrl("/unico/v1/ucenter/device-list?clientType=10");
                // A null result makes httpRequest?.code null, which is unequal to 0, so the method
                // returns null just as it does for a nonzero code.
                HttpClient.HttpResult httpRequest = HttpRequestAccesser.HttpRequestNew_Userver(url, "", "GET", "application/json", null, 500, "");

                if (httpRequest?.code != 0)
                {
                    return null;
                }

                // data is unwrapped by GetJsonObjVal, which takes the single value inside it as a
                // string, and that string is parsed again as the controller list.
                List<ControllerUServer> FindControllerList = JsonUtils.ToObject<List<ControllerUServer>>(GetJsonObjVal(httpRequest.data.ToString()));
                if (FindControllerList == null || FindControllerList.Count == 0) return null;

                // Logs in to the controllers one after another, each login a separate blocking
                // POST; a failed login stores null, which later makes GetDetail, GetCardsInfo and
                // GetCards stop before sending anything.
                foreach (ControllerUServer device in FindControllerList)
                {
                    device.Token = GetToken(device);
                }

                return FindControllerList;
            }
            catch (Exception ex)
            {
                //错误
                DefaultLogger.Instance.Log(Tag, "设备发现UServer,控制器列表" + ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// Logs in to one controller directly at its own http port and returns the token that later
        /// calls send as deviceInfo.Token. Returns null on a failed request or any exception,
        /// including a device with no "http" protocol, since FirstOrDefault then yields null and
        /// reading port throws inside the try.
        /// </summary>
        public string GetToken(ControllerUServer deviceInfo)
        {
            string token = null;
            try
            {
                string url = CoreHelper.RestHelper.GetBaseUrl(deviceInfo.ip, deviceInfo.protocols.FirstOrDefault(r => r.linkType == "http").port);
                // The login body carries fixed username, password and captcha fields; whether they
                // are accepted is decided by the controller's reply.
                Dictionary<string, object> PutBody = new Dictionary<string, object>();
                PutBody["username"] = "admin";
                PutBody["password"] = "PASSWORD_PLACEHOLDER";
                PutBody["captcha"] = "captcha";
                PutBody["captchaId"] = "captchaId";
                var json = JsonUtils.ToJson(PutBody);
                HttpClient.HttpResult zkHttpRequest = HttpRequestAccesser.HttpRequestNew_Userver(url + "/unico/v1/system/auth/login", json, "POST", "application/json", null, 500, "");

                // Unlike GetControllerList, a null result is checked explicitly before code is
                // read.
                if (zkHttpRequest == null || zkHttpRequest.code != 0) return null;

                // The token is the single value inside data; a data object with more than one key
                // makes SingleOrDefault throw, which the catch turns into a null return.
                return GetJsonObjVal(zkHttpRequest.data.ToString());
            }
            catch (Exception ex)
            {
                DefaultLogger.Instance.Log(Tag, "GetToken" + ex.ToString());
            }
            return token;
        }

        /// <summary>
        /// Builds a ControllerDetailInfo from the node-detail endpoint plus, through GetCardsInfo,
        /// a second request for the sub-cards, both with the same token. Returns null without any
        /// request when Token is blank, and null on a failed request or any exception.
        /// </summary>
        public ControllerDetailInfo GetDetail(ControllerUServer deviceInfo)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(deviceInfo.Token))
                {
                    DefaultLogger.Instance.Log(Tag, "token为空");
                    return null;
                }
                string url = CoreHelper.RestHelper.GetBaseUrl(deviceInfo.ip, deviceInfo.protocols.FirstOrDefault(r => r.linkType == "http").port);
                // nodeId=1 is sent as given here and in the sub-card request.
                url = url + "/unico/v1/node/detail?nodeId=1";
                HttpClient.HttpResult httpRequest = HttpRequestAccesser.HttpRequestNew_Userver(url, "", "GET", "application/json", null, 500, deviceInfo.Token);

                if (httpRequest == null || httpRequest.code != 0)
                {
                    return null;
                }



                ControllerDetailInfo retInfo = new ControllerDetailInfo();
                // Unlike the list and token calls, data is parsed directly as a ControllerInfo
                // without unwrapping.
                ControllerInfo info = JsonUtils.ToObject<ControllerInfo>(httpRequest.data.ToString());
                retInfo.CustomName = info.general.name;
                // The cast keeps only the low 16 bits, so a modelId above 65535 wraps; 65537
                // becomes 1.
                retInfo.ModelID = (ushort)info.modelId;
                retInfo.Sn = info.sn;
                retInfo.HwVersion = info.version;
                // The reported deviceType is stored one lower; a deviceType of 2 becomes
                // DeviceType 1.
                retInfo.Capability = new DeviceCapability() { DeviceType = info.deviceType - 1 };
                // If GetCardsInfo fails, CardsInfo is null while the other fields stay filled, and
                // the detail is still returned.
                retInfo.CardsInfo = GetCardsInfo(deviceInfo);
                return retInfo;
            }
            catch (Exception ex)
            {
                //错误
                DefaultLogger.Instance.Log(Tag, "设备发现UServer,GetDetail" + ex.ToString());
            }
            return null;
        }


        /// <summary>
        /// Reads the controller's sub-cards and returns one ChildCardInfo per entry, copying only
        /// ModelId and SlotId. The blank-token check sits before the try, so it logs and returns
        /// null without a request.
        /// </summary>
        public List<ChildCardInfo> GetCardsInfo(ControllerUServer deviceInfo)
        {
            if (string.IsNullOrWhiteSpace(deviceInfo.Token))
            {
                DefaultLogger.Instance.Log(Tag, "token为空");
                return null;
            }

            try
            {
                string url = CoreHelper.RestHelper.GetBaseUrl(deviceInfo.ip, deviceInfo.protocols.FirstOrDefault(r => r.linkType == "http").port);
                url = url + "/unico/v1/node/subcards?nodeId=1";
                HttpClient.HttpResult httpRequest = HttpRequestAccesser.HttpRequestNew_Userver(url, "", "GET", "application/json", null, 500, deviceInfo.Token);

                if (httpRequest == null || httpRequest.code != 0)
                {
                    return null;
                }

                SubCards cardsInfo = JsonUtils.ToObject<SubCards>(httpRequest.data.ToString());
                // A null parse result falls through to the final return null, while an empty
                // subcards array yields an empty list.
                if (cardsInfo != null)
                {
                    List<ChildCardInfo> retInfo = new List<ChildCardInfo>();
                    foreach (var item in cardsInfo.subcards)
                    {
                        ChildCardInfo info = new ChildCardInfo();
                        info.ModelId = item.modelId;
                        info.SlotId = item.slotId;
                        retInfo.Add(info);
                    }
                    return retInfo;
                }
            }
            catch (Exception ex)
            {
                //错误
                DefaultLogger.Instance.Log(Tag, "设备发现UServer,GetCardsInfo" + ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// Fills controllerInfo with the controller's cabinets instead of returning them. Each
        /// cabinet entry yields two records, a JsonCabinetBasicProp and a JsonCabinetInfo, kept in
        /// separate lists that are both sorted by cabinet ID and cut to the authorized count.
        /// controllerInfo is written only in the last four assignments, so a blank token, failed
        /// request, empty result or any exception leaves its previous lists untouched.
        /// </summary>
        public void GetCards(ControllerUServer deviceInfo, XxControllerInfo controllerInfo)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(deviceInfo.Token))
                {
                    DefaultLogger.Instance.Log(Tag, "token为空");
                    return;
                }

                List<JsonCabinetBasicProp> jsonCabinetBasicPropList = new List<JsonCabinetBasicProp>();
                string url = CoreHelper.RestHelper.GetBaseUrl(deviceInfo.ip, deviceInfo.protocols.FirstOrDefault(r => r.linkType == "http").port);
                url = url + "/unico/v1/cabinet/info-v2";

                HttpClient.HttpResult httpRequest = HttpRequestAccesser.HttpRequestNew_Userver(url, "", "GET", "application/json", null, 500, deviceInfo.Token);

                if (httpRequest == null || httpRequest.code != 0)
                {
                    return;
                }

                List <JsonCabinetBasicProp> jsonCabinetBasicPropListTmp = new List<JsonCabinetBasicProp>();
                List <JsonCabinetInfo> jsonCabinetInfoList = new List<JsonCabinetInfo>();
                // Parsed directly from data without unwrapping; a null parse result makes the
                // foreach throw, which the catch logs.
                List<CardInfoUserver> infolist = JsonUtils.ToObject<List<CardInfoUserver>>(httpRequest.data.ToString());
                foreach (var item in infolist)
                {
                    JsonCabinetBasicProp jsonCabinetBasicProp = new JsonCabinetBasicProp();
                    // cabinetID arrives as a string and is parsed as ulong for both records; a
                    // non-numeric ID throws FormatException and aborts the whole call through the
                    // catch.
                    jsonCabinetBasicProp.Id = ulong.Parse(item.cabinetID);
                    jsonCabinetBasicProp.MacAddr = item.cabinetBaseInfo.macAddr;
                    jsonCabinetBasicProp.ModelId = (ushort)item.cabinetBaseInfo.modelId;
                    jsonCabinetBasicProp.UserVer = item.cabinetBaseInfo.workVer;
                    jsonCabinetBasicPropListTmp.Add(jsonCabinetBasicProp);

                    JsonCabinetInfo jsonCabinetInfo = new JsonCabinetInfo();
                    jsonCabinetInfo.OutputCardID = item.cabinetIdObj.slotId;
                    jsonCabinetInfo.RvCardName = item.cabinetBaseInfo.modelName;
                    jsonCabinetInfo.OutputId = (short)item.cabinetIdObj.connectorId;
                    jsonCabinetInfo.Index = (uint)item.cabinetIndex;
                    jsonCabinetInfo.ID = ulong.Parse(item.cabinetID);
                    jsonCabinetInfo.CabType = item.cabinetBaseInfo.cabType;
                    jsonCabinetInfo.Manufacture = item.cabinetPhysicalInfo.manuFacture;
                    jsonCabinetInfoList.Add(jsonCabinetInfo);
                }

                // With no cabinets the method returns here, so controllerInfo keeps the lists it
                // held before instead of being emptied.
                if (jsonCabinetBasicPropListTmp.Count == 0)
                {
                    return;
                }

                // 获取下发指令访问的箱体，根据箱体ID排序
                jsonCabinetBasicPropListTmp.Sort(delegate (JsonCabinetBasicProp basicProp1, JsonCabinetBasicProp basicProp2)
                {
                    return basicProp1.Id.CompareTo(basicProp2.Id);
                });

                var targetCabinetBasicInfoList = new List<JsonCabinetBasicProp>();

                // HadAuthorizeCount of -1 means no limit; the target list is then the same
                // instance as the full list, not a copy.
                if (EquipmentAuthorizingService.Instance.HadAuthorizeCount == -1)
                {
                    targetCabinetBasicInfoList = jsonCabinetBasicPropListTmp;
                }
                else
                {
                    // The limit is the smaller of the cabinet count and HadAuthorizeCount; with 5
                    // cabinets and a count of 3, the three lowest IDs are kept, and a count of 0
                    // leaves the target list empty.
                    var maxIndex = jsonCabinetBasicPropListTmp.Count;
                    if (maxIndex > EquipmentAuthorizingService.Instance.HadAuthorizeCount)
                    {
                        maxIndex = EquipmentAuthorizingService.Instance.HadAuthorizeCount;
                    }

                    for (int i = 0; i < maxIndex; ++i)
                    {
                        targetCabinetBasicInfoList.Add(jsonCabinetBasicPropListTmp[i]);
                    }
                }

                // 获取下发指令访问的箱体，根据箱体ID排序
                jsonCabinetInfoList.Sort(delegate (JsonCabinetInfo cabinetInfo1, JsonCabinetInfo cabinetInfo2)
                {
                    return cabinetInfo1.ID.CompareTo(cabinetInfo2.ID);
                });

                var targetCabinetInfoList = new List<JsonCabinetInfo>();

                if (EquipmentAuthorizingService.Instance.HadAuthorizeCount == -1)
                {
                    targetCabinetInfoList = jsonCabinetInfoList;
                }
                else
                {
                    var maxIndex = jsonCabinetInfoList.Count;
                    if (maxIndex > EquipmentAuthorizingService.Instance.HadAuthorizeCount)
                    {
                        maxIndex = EquipmentAuthorizingService.Instance.HadAuthorizeCount;
                    }

                    for (var i = 0; i < maxIndex; ++i)
                    {
                        targetCabinetInfoList.Add(jsonCabinetInfoList[i]);
                    }
                }

                // The limited lists go to CabinetBaseinfoList and CabinetInfoList, while the
                // properties ending in All receive every cabinet found, sorted by ID.
                controllerInfo.CabinetBaseinfoList = targetCabinetBasicInfoList;
                controllerInfo.CabinetBaseinfoListAll = jsonCabinetBasicPropListTmp;
                controllerInfo.CabinetInfoList = targetCabinetInfoList;
                controllerInfo.CabinetInfoListAll = jsonCabinetInfoList;
 
            }
            catch (Exception ex)
            {
                //错误
                DefaultLogger.Instance.Log(Tag, "设备发现UServer,GetDetail" + ex.ToString());
            }
            return;
        }

        /// <summary>
        /// Sends bin data to the listed cabinets in one PUT with a timeout argument of 100000, and
        /// returns true only when the reply code is 0. Returns false without a request when
        /// deviceInfo is null, and false for any exception, logging only the exception message.
        /// </summary>
        public bool MxPutBinAsyncUServer(ControllerUServer deviceInfo, List<ulong> idList, string bin, bool isRefreshCard = true)
        {
            bool result = false;
            try
            {
                if (deviceInfo != null)
                {
                    string url = CoreHelper.RestHelper.GetBaseUrl(deviceInfo.ip, deviceInfo.protocols.FirstOrDefault(r => r.linkType == "http").port);
                    url = url + "/unico/v1/cabinet/bin";
                    Dictionary<string, object> PutBody = new Dictionary<string, object>();
                    List<string> strings = new List<string>();
                    // Cabinet IDs are sent as decimal strings; IDs 10 and 42 become "cabinetIDs":
                    // ["10","42"].
                    idList.ForEach(id => strings.Add(id.ToString()));
                    PutBody["cabinetIDs"] = strings.ToArray();
                    PutBody["binData"] = bin;
                    // notRefreshCard is sent as 0 on every call.
                    PutBody["notRefreshCard"] = 0;
                    var json = JsonUtils.ToJson(PutBody);
                    HttpClient.HttpResult httpRequest = HttpRequestAccesser.HttpRequestNew_Userver(url, json, "PUT", "application/json", null, 100000, deviceInfo.Token);

                    if (httpRequest.code != 0)
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                }
            }
            catch (Exception e)
            {
                DefaultLogger.Instance.Log(Tag, "MxPutBinAsyncUServer Exception =" + e.Message);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Sends the listed cabinet IDs, as decimal strings, to the solid endpoint and returns true
        /// only when the reply code is 0. Its timeout argument is 25000, lower than the 100000 the
        /// other cabinet commands pass.
        /// </summary>
        public bool MxPutSolidUServer(ControllerUServer deviceInfo, List<ulong> idList)
        {
            bool result = false;
            try
            {
                if (deviceInfo != null)
                {
                    string url = CoreHelper.RestHelper.GetBaseUrl(deviceInfo.ip, deviceInfo.protocols.FirstOrDefault(r => r.linkType == "http").port);
                    url = url + "/unico/v1/cabinet/solid";
                    Dictionary<string, object> PutBody = new Dictionary<string, object>();
                    List<string> strings = new List<string>();
                    idList.ForEach(id => strings.Add(id.ToString()));
                    PutBody["cabinetIDs"] = strings.ToArray();
                    var json = JsonUtils.ToJson(PutBody);
                    HttpClient.HttpResult httpRequest = HttpRequestAccesser.HttpRequestNew_Userver(url, json, "PUT", "application/json",null, 25000, deviceInfo.Token);
                    if (httpRequest.code != 0)
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                }
            }
            catch (Exception e)
            {
                DefaultLogger.Instance.Log(Tag, "MxPutSolidUServer Exception =" + e.Message);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Same request shape as MxPutSolidUServer, sent to the reboot endpoint with a timeout
        /// argument of 100000; a null deviceInfo returns false without a request, and any exception
        /// is logged by message and returns false.
        /// </summary>
        public bool MxPutRestartUServer(ControllerUServer deviceInfo, List<ulong> idList)
        {
            bool result = false;
            try
            {
                if (deviceInfo != null)
                {
                    string url = CoreHelper.RestHelper.GetBaseUrl(deviceInfo.ip, deviceInfo.protocols.FirstOrDefault(r => r.linkType == "http").port);
                    url = url + "/unico/v1/cabinet/reboot";
                    Dictionary<string, object> PutBody = new Dictionary<string, object>();
                    List<string> strings = new List<string>();
                    idList.ForEach(id => strings.Add(id.ToString()));
                    PutBody["cabinetIDs"] = strings.ToArray();
                    var json = JsonUtils.ToJson(PutBody);
                    HttpClient.HttpResult httpRequest = HttpRequestAccesser.HttpRequestNew_Userver(url, json, "PUT", "application/json", null, 100000, deviceInfo.Token);
                    if (httpRequest.code != 0)
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                }
            }
            catch (Exception e)
            {
                DefaultLogger.Instance.Log(Tag, "MxPutRestartUServer Exception =" + e.Message);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Uploads an upgrade file to the listed cabinets as a RestSharp PUT with a file part, then
        /// blocks in GetStatesProgress until the cabinets report done or polling gives up. Returns
        /// true only when the HTTP status is 200, the JSON code is "0" and the progress poll
        /// returns true; a null deviceInfo returns false without a request.
        /// </summary>
        public bool PutReceiverCardUpdateUserver(ControllerUServer deviceInfo, List<ulong> idList, ushort moduleID, byte[] fileBytes)
        {
            bool result = false;
            try
            {
                if (deviceInfo == null)
                    return result;
                string ip = CoreHelper.RestHelper.GetBaseUrl(deviceInfo.ip, deviceInfo.protocols.FirstOrDefault(r => r.linkType == "http").port);
                var client = new RestClient(ip);
                // The client timeout is given in milliseconds, so this is 600000, ten minutes.
                client.Timeout = 10 * 60 * 1000;//10min
                var request = new RestRequest("/unico/v1/cabinet/upgrade", Method.PUT);

                // Cabinet IDs are joined into one comma-separated parameter; IDs 3 and 7 become
                // "3,7".
                string param = string.Join(",", idList);
                // The token is placed in the Authorization header exactly as stored, with no
                // scheme prefix.
                request.AddHeader("Authorization", deviceInfo.Token);
                request.AddParameter("cabinetIds", param);
                request.AddParameter("moduleID", moduleID);
                // The file bytes go in the form field fileData under the file name "fileBytes".
                request.AddFile("fileData", fileBytes, "fileBytes");
                IRestResponse response = client.Execute(request);
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    DefaultLogger.Instance.Log(Tag, string.Format("PutReceiverCardUpdate ProcessResponse failed StatusCode={0}", response.StatusCode));
                    return false;
                }
                string str = response.Content;
                var responseJson = JsonUtils.ToObject<Dictionary<string, object>>(str);
                // A reply without a "code" key makes the indexer throw KeyNotFoundException, which
                // the catch turns into false.
                if (responseJson != null && responseJson["code"].ToString() == "0")
                {
                    // A successful upload only starts the upgrade; the value returned is that of
                    // the progress poll, which can hold this thread for about five minutes.
                    return GetStatesProgress(deviceInfo);
                }
                return false;
            }
            catch (Exception e)
            {
                DefaultLogger.Instance.Log(Tag, "PutReceiverCardUpdateUserver Exception =" + e.Message);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Polls upgrade progress every 3 seconds. It returns true once every returned entry has
        /// status 3, and false on a failed request, a null or empty list, or when 300 seconds have
        /// passed since the first poll. It has no try block, so exceptions such as a device without
        /// an "http" protocol reach the caller, and PutReceiverCardUpdateUserver catches them and
        /// returns false.
        /// </summary>
        public bool GetStatesProgress(ControllerUServer deviceInfo)
        {
            string url = CoreHelper.RestHelper.GetBaseUrl(deviceInfo.ip, deviceInfo.protocols.FirstOrDefault(r => r.linkType == "http").port);
            url = url + "/unico/v1/cabinet/states-progress";
            var StartTime = DateTime.Now;
            while (true)
            {
                var EndTime = DateTime.Now;
                var OverTime = (EndTime - StartTime).TotalSeconds;
                // The deadline is checked before each request, so the last poll can start just
                // under 300 seconds and the whole call can run slightly past that.
                if (OverTime >= 300)
                {
                    return false;
                }
                HttpClient.HttpResult httpRequest = HttpRequestAccesser.HttpRequestNew_Userver(url, "", "GET", "application/json", null, 500, deviceInfo.Token);
                if (httpRequest == null || httpRequest.code != 0)
                {
                    return false;
                }

                List<UpdateState> FindControllerList = JsonUtils.ToObject<List<UpdateState>>(httpRequest.data.ToString());

                if (FindControllerList != null && FindControllerList.Count > 0)
                {
                    // Returns true only when no entry has a status other than 3; one entry still
                    // at another status keeps the loop going.
                    if (FindControllerList.Exists(r => r.status != 3) == false)
                        return true;
                }
                else
                {
                    return false;
                }

                // Blocks the calling thread between polls; with the 300-second limit that allows
                // at most about 100 polls.
                Thread.Sleep(3000);
            }
        }

        /// <summary>
        /// Sends requestV1 as JSON to the write-data-transfer endpoint and returns true only on
        /// reply code 0. clientTimeout defaults to 30000 and is passed straight through, and the
        /// exception log includes requestV1.ToString().
        /// </summary>
        public bool WriteDataUserver(ControllerUServer deviceInfo, SelfTestWriteUServer requestV1, int clientTimeout = 30000)
        {
            try
            {
                string url = CoreHelper.RestHelper.GetBaseUrl(deviceInfo.ip, deviceInfo.protocols.FirstOrDefault(r => r.linkType == "http").port);
                url = url + "/unico/v1/cabinet/write-data-transfer";

                string strinfo = JsonUtils.ToJson(requestV1);
                HttpClient.HttpResult httpRequest = HttpRequestAccesser.HttpRequestNew_Userver(url,
                    strinfo,
                    "PUT",
                    "application/json",
                    null, clientTimeout, deviceInfo.Token);

                if (httpRequest == null || httpRequest.code != 0)
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                DefaultLogger.Instance.Log(Tag, "WriteDataUserver Exception=" + ex.ToString() + " requestV1=" + requestV1.ToString());
                return false;
            }
        }

        /// <summary>
        /// Sends requestV1 as JSON to the read-data-transfer endpoint and returns the single value
        /// inside data. A failed request or an exception yields an empty string, while an empty
        /// data object yields null from GetJsonObjVal, so callers must handle both.
        /// </summary>
        public string GetDataUserver(ControllerUServer deviceInfo, SelfTestReadUServer requestV1)
        {
            try
            {
                string url = CoreHelper.RestHelper.GetBaseUrl(deviceInfo.ip, deviceInfo.protocols.FirstOrDefault(r => r.linkType == "http").port);
                url = url + "/unico/v1/cabinet/read-data-transfer";

                string strinfo = JsonUtils.ToJson(requestV1);
                HttpClient.HttpResult httpRequest = HttpRequestAccesser.HttpRequestNew_Userver(url,
                    strinfo,
                    "PUT",
                    "application/json",
                    null, 100000, deviceInfo.Token);

                if (httpRequest == null || httpRequest.code != 0)
                {
                    return "";
                }

                return GetJsonObjVal(httpRequest.data.ToString());
            }
            catch (Exception ex)
            {
                DefaultLogger.Instance.Log(Tag, "GetDataUserver Exception=" + ex.ToString() + " requestV1=" + requestV1.ToString());
                return "";
            }
        }

        #region 扩充畅联NX-4卡下发功能

        //动态增益设置接口
        public bool DynamicBoosterUserver(ControllerUServer deviceInfo, bool enable, int level)
        {
            // Sends one dynamic booster setting as a single-element JSON array; enable becomes 1
            // or 0 and screenID is UInt16.MaxValue, 65535. Returns true only on reply code 0, and
            // false for a null deviceInfo or any exception.
            bool result = false;
            try
            {
                if (deviceInfo != null)
                {
                    string url = CoreHelper.RestHelper.GetBaseUrl(deviceInfo.ip, deviceInfo.protocols.FirstOrDefault(r => r.linkType == "http").port);
                    url = url + "/unico/v1/screen/dynamic-booster";
                    DynamicBoosterConfig config = new DynamicBoosterConfig();
                    config.screenID = UInt16.MaxValue;
                    config.enable = enable ? 1 : 0;
                    config.level = level;

                    var Putbody = new List<DynamicBoosterConfig>();
                    Putbody.Add(config);

                    string json = JsonUtils.ToJson(Putbody);

                    HttpClient.HttpResult httpRequest = HttpRequestAccesser.HttpRequestNew_Userver(url, json, "PUT", "application/json", null, 100000, deviceInfo.Token);

                    if (httpRequest == null || httpRequest.code != 0)
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                }
            }
            catch (Exception e)
            {
                DefaultLogger.Instance.Log(Tag, "DynamicBoosterUserver Exception =" + e.Message);
                result = false;
            }

            return result;
        }

        //设置帧率接口
        public bool MxPUTSetFrame(ControllerUServer deviceInfo, float val)
        {
            // Sets the frame rate through the sync-lock endpoint as a single-element array in
            // which syncLockType 3 and ledScreenID 65535 are fixed and val is sent unchanged as
            // frameRate. Exceptions are logged under the name MxPUTSyncLockUserver.
            bool result = false;
            try
            {
                if (deviceInfo != null)
                {
                    string url = CoreHelper.RestHelper.GetBaseUrl(deviceInfo.ip, deviceInfo.protocols.FirstOrDefault(r => r.linkType == "http").port);
                    url = url + "/unico/v1/ledscreen/sync-lock";
                    GenlockConfig config = new GenlockConfig();
                    config.frameRate = val;
                    config.syncLockType = 3;
                    config.ledScreenID = UInt16.MaxValue;
                    var Putbody = new List<GenlockConfig>();
                    Putbody.Add(config);
                    string json = JsonUtils.ToJson(Putbody);

                    HttpClient.HttpResult httpRequest = HttpRequestAccesser.HttpRequestNew_Userver(url, json, "PUT", "application/json", null, 100000, deviceInfo.Token);

                    if (httpRequest == null || httpRequest.code != 0)
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                }
            }
            catch (Exception e)
            {
                DefaultLogger.Instance.Log(Tag, "MxPUTSyncLockUserver Exception =" + e.Message);
                result = false;
            }

            return result;
        }

        public bool MxPUTRefreshUserver(ControllerUServer deviceInfo)
        {
            // Asks the controller to refresh every sub-card slot listed in the cached controller
            // info for deviceInfo.ip, returning true only on reply code 0.
            bool result = false;
            try
            {
                if (deviceInfo != null)
                {
                    string url = CoreHelper.RestHelper.GetBaseUrl(deviceInfo.ip, deviceInfo.protocols.FirstOrDefault(r => r.linkType == "http").port);
                    url = url + "/unico/v1/cabinet/refresh";

                    // The slots come from XxControllerInfoManagerService's cached data, not from a
                    // new GetCardsInfo request; nothing cached for this ip returns false without a
                    // request.
                    var controllerInfo = XxControllerInfoManagerService.Instance.GetControllerInfo(deviceInfo.ip);
                    if (controllerInfo == null)
                    {
                        return false;
                    }

                    Dictionary<string, object> PutBody = new Dictionary<string, object>();
                    List<int> slotIds = new List<int>();
                    // A null CardsInfo throws here and the catch returns false; cards in slots 1
                    // and 2 give a body whose slotIds list holds 1 and 2.
                    controllerInfo.ControllerInfo.CardsInfo.ForEach(card => slotIds.Add(card.SlotId));
                    PutBody["slotIds"] = slotIds;

                    string body = JsonUtils.ToJson(PutBody);

                    HttpClient.HttpResult httpRequest = HttpRequestAccesser.HttpRequestNew_Userver(url, body, "PUT", "application/json", null, 100000, deviceInfo.Token);

                    if (httpRequest == null || httpRequest.code != 0)
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                }
            }
            catch (Exception e)
            {
                DefaultLogger.Instance.Log(Tag, "MxPUTRefreshUserver Exception =" + e.Message);
                result = false;
            }

            return result;
        }

        public bool MxPUTGammaUserver(ControllerUServer deviceInfo, float gammaValue)
        {
            // Sends gammaValue as the only body field to the ledscreen gamma endpoint and returns
            // true only on reply code 0; a null deviceInfo returns false without a request.
            bool result = false;
            try
            {
                if (deviceInfo != null)
                {
                    string url = CoreHelper.RestHelper.GetBaseUrl(deviceInfo.ip, deviceInfo.protocols.FirstOrDefault(r => r.linkType == "http").port);
                    url = url + "/unico/v1/ledscreen/gamma";

                    Dictionary<string, object> PutBody = new Dictionary<string, object>();
                    PutBody["gammaValue"] = gammaValue;

                    var json = JsonUtils.ToJson(PutBody);

                    HttpClient.HttpResult httpRequest = HttpRequestAccesser.HttpRequestNew_Userver(url, json, "PUT", "application/json", null, 100000, deviceInfo.Token);

                    if (httpRequest.code != 0)
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                }
            }
            catch (Exception e)
            {
                DefaultLogger.Instance.Log(Tag, "MxPUTGammaUserver Exception =" + e.Message);
                result = false;
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Unwraps a JSON object with exactly one key and returns that key's value as a string;
        /// GetControllerList, GetToken and GetDataUserver use it to unwrap data. A null parse
        /// result or an empty object returns null, and {"token":"abc"} returns "abc".
        /// </summary>
        public string GetJsonObjVal(string val)
        {
            Dictionary<string, object> json = JsonUtils.ToObject<Dictionary<string, object>>(val);
            if (json == null || json.Count == 0) return null;
            // More than one key makes SingleOrDefault throw InvalidOperationException, which each
            // calling method's catch handles.
            return json.SingleOrDefault().Value.ToString();
        }
    }
}
