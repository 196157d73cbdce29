/*
 * Keeps an in-memory registry of controller equipment, receiver-card equipment, the controller
 * records they belong to, and 5GbE adapters, shared by every caller of this service. The Add
 * methods turn controller or card data into equipment objects and store them in two concurrent
 * tables: _equipmentTable, filled from a controller's main cabinet lists, and _equipmentTableAll,
 * filled from its ...All lists. Controller records go into _xxControllerInfoTable, keyed by IP
 * address, or by custom name for Mars controllers. The Clear methods drop entries by connection
 * mode. Queries filter by controller IP or name, sender slot or adapter name. Those reading
 * _equipmentTable stop after EquipmentAuthorizingService.Instance.HadAuthorizeCount matches, while
 * the GetAll variants read _equipmentTableAll with no cap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Singleton;
using SI.ControllerMode.Equipment;
using SI.ControllerMode.XxController;
using SI.ControllerMode._5G;
using SI.ControllerMode.Device;
using FrameWork.GlobalCommon.CommonMethods;
using Newtonsoft.Json;
using System.Collections.Concurrent;

namespace SI.ControllerMode
{
    public class EquipmentManagerService : AbstractService<EquipmentManagerService>
    {
        #region 成员变量

        /// <summary>
        /// 设备组表
        /// </summary>
        ConcurrentDictionary<string, AbstractEquipment> _equipmentTable = new ConcurrentDictionary<string, AbstractEquipment>();
        /// <summary>
        /// Parallel table filled from the CabinetBaseinfoListAll and CabinetInfoListAll lists and
        /// read by the GetAll... queries without the authorization cap. Receiver cards and Mars
        /// equipment put the same object into both tables.
        /// </summary>
        ConcurrentDictionary<string, AbstractEquipment> _equipmentTableAll = new ConcurrentDictionary<string, AbstractEquipment>();

        /// <summary>
        /// 仅用于 展示主控信息
        /// </summary>
        ConcurrentDictionary<string, XxControllerInfo> _xxControllerInfoTable = new ConcurrentDictionary<string, XxControllerInfo>();

        /// <summary>
        /// 网卡列表
        /// </summary>
        ConcurrentQueue<FiveGbEAdapterInfo> _adapterList = new ConcurrentQueue<FiveGbEAdapterInfo>();
        #endregion

        #region 属性
        /// <summary>
        /// XX主控列表
        /// </summary>
        public List<XxControllerInfo> ControllerInfoList
        {
            // Builds a new list on every read, so callers get a snapshot they can index or change
            // without touching the table. Its order follows ConcurrentDictionary enumeration,
            // which is not sorted.
            get
            {
                List<XxControllerInfo> result = new List<XxControllerInfo>();
                foreach (var item in _xxControllerInfoTable.Values)
                {
                    result.Add(item);
                }
                return result;
            }
        }

        /// <summary>
        /// 直连网卡列表
        /// </summary>
        public ConcurrentQueue<FiveGbEAdapterInfo> AdapterList
        {
            // Returns the live queue. No method of this class enqueues, so adapters are added
            // through this reference. A reference kept across CLearDirectConnectionReceiverCard
            // still points to the old, discarded queue.
            get { return _adapterList; }
        }

        /// <summary>
        /// Linear scan that returns the first adapter whose AdapterName is equal by ordinal string
        /// comparison, or null when none is.
        /// </summary>
        public FiveGbEAdapterInfo GetFiveGbEAdapterInfo(string adapterName)
        {
            foreach (var item in _adapterList)
            {
                if (item.AdapterName == adapterName)
                {
                    return item;
                }
            }
            return null;
        }
        #endregion

        #region 方法

        /// <summary>
        /// 清除直连设备
        /// </summary>
        public void CLearDirectConnectionReceiverCard()
        {
            // Swaps in a new empty queue instead of draining the old one, so anyone holding the
            // previous AdapterList reference keeps the old contents.
            _adapterList = new ConcurrentQueue<FiveGbEAdapterInfo>();
            List<string> removeItemTable = new List<string>();
            // Keys are gathered first and removed in a second pass. The same two-pass sweep
            // repeats for _equipmentTableAll, because AddReceiverCardBaseProperties puts receiver
            // cards into both tables.
            foreach (var item in _equipmentTable)
            {
                if (item.Value.ConnectionMode == EquipmentConnectionMode.DirectConnection)
                {
                    removeItemTable.Add(item.Key);
                }
            } 
            foreach (var item in removeItemTable)
            {
                AbstractEquipment value;
                // The removed value is discarded, and a key that is already gone is simply skipped
                // by TryRemove.
                _equipmentTable.TryRemove(item, out value);
            }
            // The key list is reused for the second table, so it must be emptied before the next
            // sweep collects keys.
            removeItemTable.Clear();
            foreach (var item in _equipmentTableAll)
            {
                if (item.Value.ConnectionMode == EquipmentConnectionMode.DirectConnection)
                {
                    removeItemTable.Add(item.Key);
                }
            }
            foreach (var item in removeItemTable)
            {
                AbstractEquipment value;
                _equipmentTableAll.TryRemove(item, out value);
            }
        }

        /// <summary>
        /// 清除主控接收卡
        /// </summary>
        public void ClearControllerReceiverCard()
        {
            //清除 已存在 的 主控设备
            List<string> removeItemTable = new List<string>();
            // Records of all three controller modes are removed here, including Mars, while the
            // equipment sweeps below only drop Mx and Cx entries.
            foreach (var item in _xxControllerInfoTable)
            {
                if (item.Value.ConnectionMode == EquipmentConnectionMode.ControllerMx
                    || item.Value.ConnectionMode == EquipmentConnectionMode.ControllerCx
                    || item.Value.ConnectionMode == EquipmentConnectionMode.ControllerMars)
                {
                    removeItemTable.Add(item.Key);
                }
            }
            
            removeItemTable.ForEach((r) => {
                
                XxControllerInfo value;
                _xxControllerInfoTable.TryRemove(r, out value);
                
            });

            List<string> removeEquList = new List<string>();
            #region Mx
            foreach (var item in _equipmentTable)
            {
                // Equipment whose controller record is flagged IsUserver is left in place, even
                // though ControllerMx-mode records, which include those built by
                // ToXxControllerInfo, are removed from _xxControllerInfoTable above.
                var mxEquipment = item.Value as SI.ControllerMode.Equipment.MxControllerEquipment;
                if (mxEquipment != null && mxEquipment.ControllerInfo.IsUserver) {
                    continue;
                }
                if (item.Value.ConnectionMode == EquipmentConnectionMode.ControllerMx
                    || item.Value.ConnectionMode == EquipmentConnectionMode.ControllerCx)
                {
                    // The removal key comes from GetId() rather than the dictionary key, so this
                    // matches entries stored under their GetId(), as AddMxController and
                    // AddCxController store them.
                    removeEquList.Add(item.Value.GetId());
                } 
            }
            //清除 已存在 的 Mx主控 设备
            foreach (var item in removeEquList)
            {

                AbstractEquipment value;
                _equipmentTable.TryRemove(item, out value);

            }
            // A fresh list keeps ids collected from _equipmentTable out of the _equipmentTableAll
            // sweep.
            removeEquList = new List<string>(); 

            foreach (var item in _equipmentTableAll)
            {
                var mxEquipment = item.Value as SI.ControllerMode.Equipment.MxControllerEquipment;
                if (mxEquipment != null && mxEquipment.ControllerInfo.IsUserver)
                {
                    continue;
                }
                if (item.Value.ConnectionMode == EquipmentConnectionMode.ControllerMx
                    || item.Value.ConnectionMode == EquipmentConnectionMode.ControllerCx)
                {
                    removeEquList.Add(item.Value.GetId());
                }
            }
            //清除 已存在 的 Mx主控 设备
            foreach (var item in removeEquList)
            {

                AbstractEquipment value;
                _equipmentTableAll.TryRemove(item, out value);

            }
            #endregion 
        }

        /// <summary>
        /// Mars-only counterpart of ClearControllerReceiverCard: it removes ControllerMars records
        /// from the record table and ControllerMars equipment from both equipment tables, with no
        /// IsUserver exception.
        /// </summary>
        public void ClearControllerReceiverCardMars()
        {
            //清除 已存在 的 主控设备
            List<string> removeItemTable = new List<string>();
            foreach (var item in _xxControllerInfoTable)
            {
                

                if (item.Value.ConnectionMode == EquipmentConnectionMode.ControllerMars)
                {
                    removeItemTable.Add(item.Key);
                }
            }

            removeItemTable.ForEach((r) => {

                XxControllerInfo value;
                _xxControllerInfoTable.TryRemove(r, out value);

            });

            List<string> removeEquList = new List<string>();
            #region Mars

            foreach (var item in _equipmentTable)
            {

                if (item.Value.ConnectionMode == EquipmentConnectionMode.ControllerMars)
                {
                    removeEquList.Add(item.Value.GetId());
                }
            }
            //清除 已存在 的 Mars主控 设备
            foreach (var item in removeEquList)
            {

                AbstractEquipment value;
                _equipmentTable.TryRemove(item, out value);

            }
            removeEquList = new List<string>();

            foreach (var item in _equipmentTableAll)
            {
                if (item.Value.ConnectionMode == EquipmentConnectionMode.ControllerMars)
                {
                    removeEquList.Add(item.Value.GetId());
                }
            }
            //清除 已存在 的 Mars主控 设备
            foreach (var item in removeEquList)
            {

                AbstractEquipment value;
                _equipmentTableAll.TryRemove(item, out value);

            }

            #endregion
        }

        /// <summary>
        /// 添加MX主控设备
        /// </summary>
        /// <param name="controllerInfo"></param>
        public void AddMxController(XxControllerInfo controllerInfo)
        {
            // A null record is ignored. Any other record is registered in _xxControllerInfoTable,
            // even when both cabinet lists are null.
            if (controllerInfo == null)
                return;

            if (controllerInfo.CabinetBaseinfoList!=null)
            {
                foreach (var cabinetBasicProp in controllerInfo.CabinetBaseinfoList)
                {
                    // Each base entry is paired with the cabinet whose ID equals its Id. Base
                    // entries with no matching cabinet produce no equipment.
                    JsonCabinetInfo cabinetInfo = FindCabinetInfo(controllerInfo.CabinetInfoList, cabinetBasicProp.Id);
                    if (cabinetInfo == null)
                        continue;

                    MxControllerEquipment mxControllerEquipment;
                    // An XCenter controller whose IpAddressData.Address starts with "M3/" gets
                    // MarsControllerEquipment, held through the MxControllerEquipment variable.
                    // Any other controller, including a non-XCenter one with that prefix, gets
                    // plain MxControllerEquipment.
                    if (controllerInfo.IsXCenter && controllerInfo.IpAddressData.Address.StartsWith("M3/"))
                    {
                        mxControllerEquipment = new MarsControllerEquipment(controllerInfo, cabinetInfo, cabinetBasicProp);
                    }
                    else
                    {
                        mxControllerEquipment = new MxControllerEquipment(controllerInfo, cabinetInfo, cabinetBasicProp);
                    }
                    // Stored under the equipment's own GetId(), which is also the key the Clear
                    // methods use to remove it.
                    _equipmentTable.AddOrUpdate(mxControllerEquipment.GetId(), mxControllerEquipment);
                }
            }
            // The same pairing and type choice as above, drawing on the ...All lists and filling
            // _equipmentTableAll.
            if (controllerInfo.CabinetBaseinfoListAll!=null)
            {
                foreach (var cabinetBasicProp in controllerInfo.CabinetBaseinfoListAll)
                {
                    JsonCabinetInfo cabinetInfo = FindCabinetInfo(controllerInfo.CabinetInfoListAll, cabinetBasicProp.Id);
                    if (cabinetInfo == null)
                        continue;

                    MxControllerEquipment mxControllerEquipmentAll;
                     if (controllerInfo.IsXCenter && controllerInfo.IpAddressData.Address.StartsWith("M3/"))
                    {
                        mxControllerEquipmentAll = new MarsControllerEquipment(controllerInfo, cabinetInfo, cabinetBasicProp);
                    }
                    else
                    {
                        mxControllerEquipmentAll = new MxControllerEquipment(controllerInfo, cabinetInfo, cabinetBasicProp);
                    }
                    _equipmentTableAll.AddOrUpdate(mxControllerEquipmentAll.GetId(), mxControllerEquipmentAll);
                }
            }
          
            // Keyed by ControllerInfo.IpAddress after the equipment is stored, so a later record
            // reporting the same IP uses the same key.
            _xxControllerInfoTable.AddOrUpdate(controllerInfo.ControllerInfo.IpAddress, controllerInfo);
            

        }


        /// <summary>
        /// 添加CX主控设备
        /// </summary>
        /// <param name="controllerInfo"></param>
        public void AddCxController(XxControllerInfo controllerInfo)
        {
            // controllerInfo must not be null; unlike AddMxController, there is no guard, and a
            // null argument throws here.
            if (controllerInfo.CabinetBaseinfoList != null)
            {
                foreach (var cabinetBasicProp in controllerInfo.CabinetBaseinfoList)
                {
                    JsonCabinetInfo cabinetInfo = FindCabinetInfo(controllerInfo.CabinetInfoList, cabinetBasicProp.Id);
                    if (cabinetInfo == null)
                        continue;

                    CxControllerEquipment cxControllerEquipment = new CxControllerEquipment(controllerInfo, cabinetInfo, cabinetBasicProp);
                    _equipmentTable.AddOrUpdate(cxControllerEquipment.GetId(), cxControllerEquipment);
                }
            }
            if (controllerInfo.CabinetBaseinfoListAll != null)
            {
                foreach (var cabinetBasicProp in controllerInfo.CabinetBaseinfoListAll)
                {
                    JsonCabinetInfo cabinetInfo = FindCabinetInfo(controllerInfo.CabinetInfoListAll, cabinetBasicProp.Id);
                    if (cabinetInfo == null)
                        continue;

                    MxControllerEquipment cxControllerEquipment = new MxControllerEquipment(controllerInfo, cabinetInfo, cabinetBasicProp);
                    _equipmentTableAll.AddOrUpdate(cxControllerEquipment.GetId(), cxControllerEquipment);
                }
            }
            _xxControllerInfoTable.AddOrUpdate(controllerInfo.ControllerInfo.IpAddress, controllerInfo);
        }

        /// <summary>
        /// 添加Mars主控设备
        /// </summary>
        /// <param name="data"></param>
        public void AddMarsController(MarsController data)
        {

            // Mars data arrives already split into per-cabinet entries, each carrying its own
            // CabinetInfo, CabinetBasicProp and indices, so no FindCabinetInfo lookup is needed.
            XxControllerInfo _xxControllerInfo = data._xxControllerInfo;

            foreach (var equ in data._marsControllerEquipments)
            {
                 

                MarsControllerEquipment marsControllerEquipment = new MarsControllerEquipment(_xxControllerInfo, equ.CabinetInfo, equ.CabinetBasicProp);
                // SenderIndex is set after construction, and the same value also forms part of the
                // table key below.
                marsControllerEquipment.SenderIndex = equ.SenderIndex;
                // The key is CustomName plus "_{SenderIndex}_{OutputId}_{Index}". For example,
                // CustomName "A" with sender 1, output 2 and index 3 gives "A_1_2_3". The same
                // object goes into both tables under that key.
                _equipmentTable.AddOrUpdate(_xxControllerInfo.ControllerInfo.CustomName + string.Format("_{0}_{1}_{2}", equ.SenderIndex, equ.OutputId,equ.Index), marsControllerEquipment);

                _equipmentTableAll.AddOrUpdate(_xxControllerInfo.ControllerInfo.CustomName + string.Format("_{0}_{1}_{2}", equ.SenderIndex, equ.OutputId, equ.Index), marsControllerEquipment);
               
            }
            // Mars records are keyed by CustomName, not IP. GetControllerInfo matches on either
            // field, so lookups by name find them.
            _xxControllerInfoTable.AddOrUpdate(_xxControllerInfo.ControllerInfo.CustomName, _xxControllerInfo);
        

        }
        /// <summary>
        /// Registers only the controller record, keyed by CustomName, and adds no equipment.
        /// </summary>
        public void AddMarsController( XxControllerInfo controllerInfo)
        {

            _xxControllerInfoTable.AddOrUpdate(controllerInfo.ControllerInfo.CustomName, controllerInfo);


        }


        /// <summary>
        /// Registers a UServer controller as a record only, keyed by its ip, and creates no
        /// equipment.
        /// </summary>
        public void AddUServerController(SI.ControllerMode.XxController.UServer.ControllerUServer controller) {
            var xx = ToXxControllerInfo(controller);

            _xxControllerInfoTable.AddOrUpdate(xx.ControllerInfo.IpAddress, xx);
        }

        /// <summary>
        /// Builds a minimal record with ControllerMx mode, model id, name, ip, a fresh LockState
        /// and IsUserver set; other fields keep XxControllerInfo's defaults. Because the mode is
        /// ControllerMx, ClearControllerReceiverCard removes these records too.
        /// </summary>
        private XxControllerInfo ToXxControllerInfo(SI.ControllerMode.XxController.UServer.ControllerUServer controller)
        {
            var xx = new XxControllerInfo();
            xx.ConnectionMode = EquipmentConnectionMode.ControllerMx;
            xx.ModelId = (ushort)controller.modelId;
            xx.ControllerInfo = new ControllerDetailInfo();
            xx.ControllerInfo.CustomName = controller.deviceName;
            xx.ControllerInfo.IpAddress = controller.ip;
            xx.LockState = new SI.ControllerMode.XxController.LockState();
            xx.IsUserver = true;
            return xx;
        }

        /// <summary>
        /// Returns the first cabinet whose ID equals id. It returns null for a null or empty list,
        /// or when nothing matches.
        /// </summary>
        JsonCabinetInfo FindCabinetInfo(List<JsonCabinetInfo> cabinetInfoList, ulong id)
        {
            if (cabinetInfoList == null || cabinetInfoList.Count == 0)
            {
                return null;
            }
            foreach (JsonCabinetInfo info in cabinetInfoList)
            {
                if (info.ID == id)
                    return info;
            }
            return null;
        }

        /// <summary>
        /// 添加接收卡设备 
        /// </summary>
        /// <param name="receiverCardBaseProperties"></param>
        public void AddReceiverCardBaseProperties(ReceiverCardBaseProperties receiverCardBaseProperties)
        {
            // One object is stored in both tables under GetId(), so both tables share the same
            // instance.
            ReceiverCardEquipment receiverCardEquipment = new ReceiverCardEquipment(receiverCardBaseProperties);
            _equipmentTable.AddOrUpdate(receiverCardEquipment.GetId(), receiverCardEquipment);
            _equipmentTableAll.AddOrUpdate(receiverCardEquipment.GetId(), receiverCardEquipment);
        }
        #endregion

        #region UI接口
        /// <summary>
        /// 通过Mac地址获得设备
        /// </summary>
        /// <param name="macAddr"></param>
        /// <returns></returns>
        public AbstractEquipment GetEquipment(string macAddr)
        {
            // Direct key lookup in _equipmentTable, whose keys are GetId() values for most entries
            // and composed CustomName_sender_output_index strings for entries from
            // AddMarsController(MarsController). Returns null when the key is absent.
            if (_equipmentTable.ContainsKey(macAddr))
            {
                return _equipmentTable[macAddr];
            }
            return null;
        }

        /// <summary>
        /// 通过Ip地址获得XX控制
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public XxControllerInfo GetControllerInfo(string ip)
        {
            // Compares the argument with both IpAddress and CustomName and returns the first hit
            // in enumeration order, so it serves both IP-keyed and name-keyed records.
            foreach (var item in _xxControllerInfoTable.Values)
            {
                if (item.ControllerInfo.IpAddress == ip || item.ControllerInfo.CustomName == ip)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Same first-match search by AdapterName as GetFiveGbEAdapterInfo; returns null when no
        /// adapter matches.
        /// </summary>
        public FiveGbEAdapterInfo GetAdapterInfo(string adapterName)
        {
            foreach (var item in _adapterList)
            {
                if (item.AdapterName == adapterName)
                {
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// 通过IP地址获得通过授权的设备
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public List<AbstractEquipment> GetEquipmentListByIp(string ip)
        {
            //未授权的设备不显示
            int authorizedNumber = EquipmentAuthorizingService.Instance.HadAuthorizeCount;
            List<AbstractEquipment> result = new List<AbstractEquipment>();
            XxControllerInfo controllerInfo = GetControllerInfo(ip);
            if (controllerInfo == null)
            {
                return result;
            }
            // index counts only items added to the result, and the scan stops once it reaches
            // HadAuthorizeCount. With a count of 0, the first check breaks and the result is
            // empty. With a count of 3 and five matching cabinets, only three are returned, and
            // which three depends on ConcurrentDictionary's unspecified enumeration order.
            int index = 0;
            foreach (var item in _equipmentTable.Values)
            {
                if (index == authorizedNumber)
                {
                    break;
                }

                // Only MxControllerEquipment and its subclass MarsControllerEquipment are
                // considered. Receiver cards are skipped without using up the cap.
                if (item is MxControllerEquipment)
                {
                    MxControllerEquipment eqp = item as MxControllerEquipment;
                    if (eqp.ControllerInfo.ControllerInfo.IpAddress != controllerInfo.ControllerInfo.IpAddress)
                    {
                        continue;
                    }

                    // Mars equipment must also match the found record's CustomName, so equipment
                    // of another Mars controller with the same IP but a different name is
                    // excluded.
                    if (item is MarsControllerEquipment) {
                        if (!eqp.ControllerInfo.ControllerInfo.CustomName.Equals(controllerInfo.ControllerInfo.CustomName)) {
                            continue;
                        }
                    }

                    result.Add(eqp);
                    index++;
                }
            }
            return result;
        }

        /// <summary>
        /// 通过IP地址,和发送卡Id获得通过授权的设备
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public List<AbstractEquipment> GetEquipmentListByIpAndCardId(string ip, int cardid)
        {
            //未授权的设备不显示
            int authorizedNumber = EquipmentAuthorizingService.Instance.HadAuthorizeCount;
            List<AbstractEquipment> result = new List<AbstractEquipment>();
            XxControllerInfo controllerInfo = GetControllerInfo(ip);
            if (controllerInfo == null)
            {
                return result;
            }
            int index = 0;
            foreach (var item in _equipmentTable.Values)
            {
                if (index == authorizedNumber)
                {
                    break;
                }

                if (item is MxControllerEquipment)
                {
                    MxControllerEquipment eqp = item as MxControllerEquipment;
                    // cardid is a SlotId. The first card in this equipment's CardsInfo with that
                    // slot supplies the Id that the cabinet's OutputCardID must equal. For
                    // example, slot 2 maps to a card with Id 7, so only cabinets with OutputCardID
                    // 7 are kept. Equipment with no CardsInfo, or no card in that slot, is
                    // skipped.
                    if (eqp.ControllerInfo.ControllerInfo.CardsInfo != null &&
                        eqp.ControllerInfo.ControllerInfo.CardsInfo.Exists(r => r.SlotId == cardid)) {
                        var cardId = eqp.ControllerInfo.ControllerInfo.CardsInfo.Find(r => r.SlotId == cardid).Id;

                        // Besides the IP and card match, the equipment's controller must report
                        // Capability.DeviceType 1.
                        if (eqp.ControllerInfo.ControllerInfo.IpAddress != controllerInfo.ControllerInfo.IpAddress || eqp.ControllerInfo.ControllerInfo.Capability.DeviceType != 1 || eqp.CabinetInfo.OutputCardID != cardId)
                        {
                            continue;
                        }

                        result.Add(eqp);
                        index++;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 通过网卡名称获取直连设备列表
        /// </summary>
        /// <param name="adapterName"></param>
        /// <returns></returns>
        public List<AbstractEquipment> GetEquipmentListByAdapterName(string adapterName)
        {
            //未授权的设备不显示
            int authorizedNumber = EquipmentAuthorizingService.Instance.HadAuthorizeCount;
            List<AbstractEquipment> result = new List<AbstractEquipment>();

            // Same authorization cap as GetEquipmentListByIp, counted only over matching receiver
            // cards.
            int index = 0;
            foreach (var item in _equipmentTable.Values)
            {
                if (index == authorizedNumber)
                {
                    break;
                }

                // Only ReceiverCardEquipment is considered, matched on BaseProperties.AdapterName
                // with ordinal equality.
                if (item is ReceiverCardEquipment)
                {
                    ReceiverCardEquipment eqp = item as ReceiverCardEquipment;
                    if (eqp.BaseProperties.AdapterName != adapterName)
                    {
                        continue;
                    }
                    result.Add(eqp);
                    index++;
                }
            }
            return result;
        }

        /// <summary>
        /// 通过IP地址获得所有设备
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public List<AbstractEquipment> GetAllEquipmentListByIp(string ip)
        {
            List<AbstractEquipment> result = new List<AbstractEquipment>();
            XxControllerInfo controllerInfo = GetControllerInfo(ip);
            if (controllerInfo == null)
            {
                return result;
            } 
            

            // Uncapped counterpart of GetEquipmentListByIp over _equipmentTableAll, with the same
            // IP and Mars CustomName filters; an unknown ip still yields an empty list above.
            foreach (var item in _equipmentTableAll.Values)
            { 
                if (item is MxControllerEquipment)
                {
                    MxControllerEquipment eqp = item as MxControllerEquipment;
                    if (eqp.ControllerInfo.ControllerInfo.IpAddress != controllerInfo.ControllerInfo.IpAddress)
                    {
                        continue;
                    }

                    if (item is MarsControllerEquipment)
                    {
                        if (!eqp.ControllerInfo.ControllerInfo.CustomName.Equals(controllerInfo.ControllerInfo.CustomName))
                        {
                            continue;
                        }
                    } 
                    result.Add(eqp);
                }
            }
            return result;
        }

        /// <summary>
        /// 通过IP地址,和发送卡Id获得所有设备
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public List<AbstractEquipment> GetAllEquipmentListByIpAndCardId(string ip, int cardid)
        {
            List<AbstractEquipment> result = new List<AbstractEquipment>();
            XxControllerInfo controllerInfo = GetControllerInfo(ip);
            if (controllerInfo == null)
            {
                return result;
            }  

            // Uncapped counterpart of GetEquipmentListByIpAndCardId. It uses the same slot-to-card
            // mapping and the same DeviceType 1 and OutputCardID checks, over _equipmentTableAll.
            foreach (var item in _equipmentTableAll.Values)
            {
                if (item is MxControllerEquipment)
                {
                    MxControllerEquipment eqp = item as MxControllerEquipment;
                    if (eqp.ControllerInfo.ControllerInfo.CardsInfo != null &&
                        eqp.ControllerInfo.ControllerInfo.CardsInfo.Exists(r => r.SlotId == cardid))
                    {
                        var cardId = eqp.ControllerInfo.ControllerInfo.CardsInfo.Find(r => r.SlotId == cardid).Id;

                        if (eqp.ControllerInfo.ControllerInfo.IpAddress != controllerInfo.ControllerInfo.IpAddress || eqp.ControllerInfo.ControllerInfo.Capability.DeviceType != 1 || eqp.CabinetInfo.OutputCardID != cardId)
                        {
                            continue;
                        }

                        result.Add(eqp);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 通过网卡名称获取直连设备列表
        /// </summary>
        /// <param name="adapterName"></param>
        /// <returns></returns>
        public List<AbstractEquipment> GetAllEquipmentListByAdapterName(string adapterName)
        {
            List<AbstractEquipment> result = new List<AbstractEquipment>();

            // Returns every receiver card in _equipmentTableAll on the named adapter, with no
            // authorization cap.
            foreach (var item in _equipmentTableAll.Values)
            {
                if (item is ReceiverCardEquipment)
                {
                    ReceiverCardEquipment eqp = item as ReceiverCardEquipment;
                    if (eqp.BaseProperties.AdapterName != adapterName)
                    {
                        continue;
                    }
                    result.Add(eqp);
                }
            }
            return result;
        }

        /// <summary>
        /// 获取第一个XX控制器设备
        /// </summary>
        /// <returns></returns>
        public MxControllerEquipment GetFirstControllerEquipment()
        {
            //未授权的设备不显示
            if (_xxControllerInfoTable.Count == 0)
            {
                return null;
            }
            // Takes the first record in dictionary enumeration order, not a sorted or
            // earliest-added controller.
            XxControllerInfo firstController = ControllerInfoList[0];

            // Goes through GetEquipmentListByIp, so the authorization cap applies, and null is
            // returned when that controller has no authorized equipment.
            List<AbstractEquipment> eqpList = GetEquipmentListByIp(firstController.ControllerInfo.IpAddress);

            if (eqpList.Count == 0)
            {
                return null;
            }
            return eqpList[0] as MxControllerEquipment;
        }
        #endregion

        #region   UI 展示功能接口

        /// <summary>
        /// 获取所有MX主控设备编号列表
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, List<ulong>> GetMxControllerEquipmentIdTable()
        {
            Dictionary<string, List<ulong>> result = new Dictionary<string, List<ulong>>();
            // Each controller's list comes from its own GetEquipmentListByIp call, so the
            // authorization cap is applied per controller rather than across the whole result.
            foreach (XxControllerInfo xxController in _xxControllerInfoTable.Values)
            {
                //获得已授权的设备的列表
                List<AbstractEquipment> eqpList = GetEquipmentListByIp(xxController.ControllerInfo.IpAddress);

                if (eqpList.Count == 0)
                {
                    continue;
                }
                List<ulong> eqpIdList = new List<ulong>();
                foreach (var item in eqpList)
                {
                    //获得所有设备的id(MAC地址)
                    eqpIdList.Add(item.Id);
                }
                // Controllers with no authorized equipment are left out. Dictionary.Add throws
                // ArgumentException if two records report the same IpAddress.
                result.Add(xxController.ControllerInfo.IpAddress, eqpIdList);
            }
            return result;
        }

        /// <summary>
        /// 获取所有MX主控设备列表
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, List<AbstractEquipment>> GetMxControllerEquipmentTable()
        {
            Dictionary<string, List<AbstractEquipment>> result = new Dictionary<string, List<AbstractEquipment>>();
            // Same per-controller build as GetMxControllerEquipmentIdTable, but it returns the
            // equipment objects and skips controllers whose ModelId IsControllerCx classifies as
            // Cx. Add also throws here on a repeated IpAddress.
            foreach (XxControllerInfo xxController in _xxControllerInfoTable.Values)
            {
                //获得已授权的设备的列表
                if (XxControllerModelIds.IsControllerCx(xxController.ModelId))
                {
                    continue;
                }
                List<AbstractEquipment> eqpList = GetEquipmentListByIp(xxController.ControllerInfo.IpAddress);

                if (eqpList.Count == 0)
                {
                    continue;
                }
                result.Add(xxController.ControllerInfo.IpAddress, eqpList);
            }
            return result;
        }

        /// <summary>
        /// 获取所有设备列表
        /// </summary>
        /// <returns></returns>
        public ConcurrentDictionary<string, AbstractEquipment> GetEquipmentDic()
        {
            // Returns the live table, not a copy, so changes made by callers alter the service's
            // shared state directly.
            return _equipmentTable;
        }

        /// <summary>
        /// Returns the live _equipmentTableAll, with no authorization filtering.
        /// </summary>
        public ConcurrentDictionary<string, AbstractEquipment> GetEquipmentDicAll()
        {
            return _equipmentTableAll;
        }
        #endregion
    }
}
