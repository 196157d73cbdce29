/*
 * Singleton holding the application-wide selection. It records which equipment is picked, how it
 * is connected, through which adapter or address, and protocol flags. Callers set
 * SelectedEquipmentConnectionMode and ConnectionDevice, then ask CheckDirectConnectionMode,
 * CheckControllerMode or IsNotExceedLimitCount how to address the selection. Clear resets the
 * selection, mode, broadcast flag and device, but leaves the other flags and the last-selection
 * values untouched.
 */
namespace SI.ControllerMode.Equipment
{
    using Singleton;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class SelectedEquipmentManager : NormalSingleton<SelectedEquipmentManager>
    {
        /// <summary>
        /// 左侧树形结构选中的设备列表
        /// </summary>
        private List<AbstractEquipment> _selectedEquipmentList = new List<AbstractEquipment>();
        /// <summary>
        /// "" means no device chosen. The ConnectionDevice getter may then substitute the first
        /// adapter.
        /// </summary>
        private string _connectionDevice = "";
        private List<string> _lastSelectedEquipmentIdList = new List<string>();
        private string _lastSelectConnectionDevice = "";
        /// <summary>
        /// 左侧树结构选中的设备列表
        /// </summary>
        public List<AbstractEquipment> SelectedEquipmentList
        {
            get
            {
                // While IsFromOther is true, the stored list is ignored. Each read builds a new
                // one-item list, so adding to it changes nothing stored.
                if (IsFromOther)
                {
                    return new List<AbstractEquipment>() { SelectedEquipmentFromOther };
                }

                return _selectedEquipmentList;
            }
            set { _selectedEquipmentList = value; }
        }

        public bool IsFromOther { get; set; } = false;
        public AbstractEquipment SelectedEquipmentFromOther { get; set; }
        public List<AbstractEquipment> SelectedEquipmentListFromOther { get; set; }

        /// <summary>
        /// True for every mode other than DirectConnection and ControllerCx, including the values
        /// after ControllerMars.
        /// </summary>
        public bool isV3()
        {
            return this.SelectedEquipmentConnectionMode != EquipmentConnectionMode.ControllerCx
                && this.SelectedEquipmentConnectionMode != EquipmentConnectionMode.DirectConnection;
        }

        /// <summary>
        /// 选中设备的连接模式
        /// </summary>
        public EquipmentConnectionMode SelectedEquipmentConnectionMode { get; set; } = EquipmentConnectionMode.DirectConnection;

        private bool isBroadcast = false;
        /// <summary>
        /// 是否广播
        /// </summary>
        public bool IsBroadcast
        {
            get { return isBroadcast; }
            set { isBroadcast = value; }
        }

        /// <summary>
        /// 多卡设备标志
        /// </summary>
        public bool IsMultiCard { get; set; }

        /// <summary>
        /// 控制器 XX 协议类型
        /// </summary> 
        public bool IsXserverNewProtocol { get; set; }

        public bool IsUServer { get; set; }

        /// <summary>
        /// 是否是中心协议
        /// </summary>
        public bool IsXCenter { get; set; }

        /// <summary>
        /// 异步设备标志
        /// </summary>
        public bool IsAsynDevice { get; set; }

        /// <summary>
        /// 非异步设备序列号
        /// </summary>
        public string Sn { get; set; }
        /// <summary>
        /// 是否全选
        /// </summary>
        public bool IsSelectAll { get; set; }
        /// <summary>
        /// 是否发送单卡广播
        /// </summary>
        public bool IsSingleCardBoardCast { get; set; }

        public string ConnectionDevice
        {
            get
            {
                // In direct mode with nothing set, it returns the first adapter's name from
                // EquipmentManagerService without storing it. In controller modes, or with no
                // adapters, "" is returned.
                if (_connectionDevice == "")
                {
                    // 直连模式获取网卡
                    if (SelectedEquipmentConnectionMode == EquipmentConnectionMode.DirectConnection)
                    {
                        if (NormalSingleton<EquipmentManagerService>.Instance.AdapterList.Count > 0)
                        {
                            return NormalSingleton<EquipmentManagerService>.Instance.AdapterList.ToArray()[0].AdapterName;
                        }
                    }
                }

                return _connectionDevice;
            }
            set { _connectionDevice = value; }
        }

        public int CardId { get; set; } = -1;
        /// <summary>
        /// 是否包含 Binary 服务器
        /// </summary>
        public bool ContainsBin { get; set; } = false;

        public List<string> LastSelectedEquipmentIdList
        {
            get { return _lastSelectedEquipmentIdList; }
            set { _lastSelectedEquipmentIdList = value; }
        }

        public string LastSelectConnectionDevice
        {
            get { return _lastSelectConnectionDevice; }
            set { _lastSelectConnectionDevice = value; }
        }

        public List<AbstractEquipment> EquipmentList { get; set; } = new List<AbstractEquipment>();

        public bool IsPortMode { get; set; }
        /// <summary>
        /// Returns equipment whose OutputId is in SelectPorts. For SelectPorts {1, 3}, only outputs
        /// 1 and 3 are kept, and an empty SelectPorts gives an empty list.
        /// </summary>
        public List<AbstractEquipment> GetPortModeEquips(){
            return EquipmentList.Where(r => SelectPorts.Contains(r.OutputId)).ToList();
        }
        public List<int> SelectPorts { get; set; } = new List<int>();

        public void Clear()
        {
            _selectedEquipmentList.Clear();
            SelectedEquipmentConnectionMode = EquipmentConnectionMode.DirectConnection;
            IsBroadcast = false;
            // Resetting to "" lets the getter fall back to the first adapter again.
            ConnectionDevice = "";
        }

        /// <summary>
        /// True only for direct mode with a non-empty effective device, which includes the adapter
        /// fallback.
        /// </summary>
        public bool CheckDirectConnectionMode()
        {
            if (SelectedEquipmentConnectionMode != EquipmentConnectionMode.DirectConnection)
            {
                return false;
            }

            if (ConnectionDevice == "")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The counterpart of CheckDirectConnectionMode: any non-direct mode with a non-empty
        /// device.
        /// </summary>
        public bool CheckControllerMode()
        {
            if (SelectedEquipmentConnectionMode == EquipmentConnectionMode.DirectConnection)
            {
                return false;
            }

            if (ConnectionDevice == "")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True when nothing is selected or the mode is unlisted. Otherwise it is true when the
        /// selection count is at least the number of equipment known for the device. For example, 3
        /// selected of 3 on the adapter gives true, and 2 of 3 gives false.
        /// </summary>
        public bool IsNotExceedLimitCount
        {
            get
            {
                if (SelectedEquipmentList.Count == 0)
                {
                    return true;
                }
                switch (SelectedEquipmentConnectionMode)
                {
                    case EquipmentConnectionMode.DirectConnection:
                        return SelectedEquipmentList.Count >= NormalSingleton<EquipmentManagerService>.Instance
                            .GetAllEquipmentListByAdapterName(ConnectionDevice).Count;
                    case EquipmentConnectionMode.ControllerCx:
                    case EquipmentConnectionMode.ControllerMars:
                    case EquipmentConnectionMode.ControllerMx:
                        // With IsMultiCard set, only equipment on CardId (default -1) at that
                        // address is counted.
                        if (IsMultiCard)
                        {
                            return SelectedEquipmentList.Count >= NormalSingleton<EquipmentManagerService>.Instance.GetAllEquipmentListByIpAndCardId(ConnectionDevice, CardId)
                            .Count;
                        }
                        return SelectedEquipmentList.Count >= NormalSingleton<EquipmentManagerService>.Instance
                            .GetAllEquipmentListByIp(ConnectionDevice).Count;
                }

                return true;
            }
        }

        public string ToLogString()
        {
            return string.Format(
                "SelectedEquipmentConnectionMode={0}; IsBroadcast={1}; ConnectionDevice={2}; SelectedEquipmentList={3}"
               , this.SelectedEquipmentConnectionMode
                , this.IsBroadcast,
                this.ConnectionDevice, this.SelectedEquipmentListToLogString());
        }

        /// <summary>
        /// Reads the stored list directly, so the log ignores IsFromOther. Each item's GetId is
        /// joined with commas, and an empty list gives "".
        /// </summary>
        private string SelectedEquipmentListToLogString()
        {
            List<string> ids = new List<string>();
            foreach (AbstractEquipment abstractEquipment in _selectedEquipmentList)
            {
                ids.Add(abstractEquipment.GetId());
            }

            return string.Join(",", ids);
        }
    }
}
