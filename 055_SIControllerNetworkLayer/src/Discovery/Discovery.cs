/*
 * Runs two kinds of scan and publishes their results through the shared CustomEventCenter
 * singleton. DoScanLCT looks up the equipment on one link-service port, reads its Mars
 * controller's hardware info, registers it and raises OnMarsControllerScanCompleted. DoScan walks
 * three sources in order: directly registered devices, then XCenter's controller list, then
 * UServer's. It registers each controller it can read and finally raises
 * ControllerInfoScanCompleted once, with everything found. A listener must be added through
 * AddEventListener before a scan starts in order to receive that scan's event.
 */
using System.Collections.Generic;
using SI.ControllerMode;
using SI.ControllerMode.Device;
using SI.ControllerMode.Enum;
using SI.ControllerMode.Event;
using SI.ControllerMode.XxController;
using SI.ControllerMode.XxController.UServer;
using SI.ControllerMode.XxController.XCenter;
using SI.ControllerNetworkLayer;
using SI.ControllerNetworkLayer.UServer;
using SI.ControllerNetworkLayer.XCenter;
using SI.MarsProxy;
using SI.MarsProxy.Mode;
using Singleton;

namespace Discovery
{
    /// <summary>
    /// Finds the controllers, fills the registries (EquipmentManagerService and
    /// XxControllerInfoManagerService) with them and their cabinets, and tells the listeners of
    /// CustomEventCenter when a scan is done.
    /// </summary>
    public class Discovery : AbstractService<Discovery>
    {
        public bool AddEventListener(CustomEventEnum eventType, CustomEventHandler handler)
        {
            return NormalSingleton<CustomEventCenter>.Instance.AddEventListener(eventType, handler);
        }

        public bool RemoveEventListener(CustomEventEnum eventType, CustomEventHandler handler)
        {
            return NormalSingleton<CustomEventCenter>.Instance.RemoveEventListener(eventType, handler);
        }

        /// <summary>
        /// Scans the Mars controller on the link-service port portName and its receiving cards;
        /// OnMarsControllerScanCompleted carries the controller. Nothing happens when the link
        /// service lists no controller on that port.
        /// </summary>
        public void DoScanLCT(string portName)
        {
            // Only the first equipment listed on the port is used.
            Equipment equipment = LCTMarsServerProxy.Instance.Equipments.Find(r => r.PortName.Equals(portName));
            if (equipment == null)
            {
                return;
            }
            MarsController controller = NormalSingleton<XxControllerInfoManagerService>.Instance.GetMarsControllerHwInfo(equipment);
            NormalSingleton<EquipmentManagerService>.Instance.AddMarsController(controller);
            Trigger(CustomEventEnum.OnMarsControllerScanCompleted, controller);
        }

        /// <summary>
        /// Scans the networked controllers: those registered in XxDeviceInfoManagerService, the
        /// XCenter's and the UServer's. ControllerInfoScanCompleted carries the controllers found.
        /// </summary>
        public void DoScan()
        {
            // One list gathers all three sources, so the event carries them together; a controller
            // reported by two sources is added twice.
            List<XxControllerInfo> found = new List<XxControllerInfo>();
            XxControllerInfo info;
            foreach (XxDeviceInfo deviceInfo in NormalSingleton<XxDeviceInfoManagerService>.Instance.DeviceInfoList)
            {
                // A device whose hardware info cannot be read is skipped and does not appear in
                // the event.
                if (NormalSingleton<XxControllerInfoManagerService>.Instance.GetXxControllerHwInfo(deviceInfo, out info))
                {
                    found.Add(Register(info));
                }
            }
            // A null list from XCenter counts as no controllers; the same holds for UServer below.
            foreach (ControllerXCenter controller in NormalSingleton<XCenterService>.Instance.GetControllerList() ?? new List<ControllerXCenter>())
            {
                if (NormalSingleton<XCenterService>.Instance.GetXxControllerHwInfo(controller, out info))
                {
                    found.Add(Register(info));
                }
            }
            // UServer controllers skip Register. Each is first added to EquipmentManagerService,
            // then its info is fetched back by IP, filled with card info and put into the
            // controller registry.
            foreach (ControllerUServer controller in NormalSingleton<UServerAPI>.Instance.GetControllerList() ?? new List<ControllerUServer>())
            {
                NormalSingleton<EquipmentManagerService>.Instance.AddUServerController(controller);
                // GetControllerInfo must find the entry AddUServerController just created; if it
                // returns null, the next line throws and the scan stops before any event is
                // raised.
                info = NormalSingleton<EquipmentManagerService>.Instance.GetControllerInfo(controller.ip);
                info.ControllerInfo.CardsInfo = NormalSingleton<UServerAPI>.Instance.GetCardsInfo(controller);
                NormalSingleton<UServerAPI>.Instance.GetCards(controller, info);
                NormalSingleton<XxControllerInfoManagerService>.Instance.AddControllerInfo(info);
                found.Add(info);
            }
            Trigger(CustomEventEnum.ControllerInfoScanCompleted, found);
        }

        /// <summary>
        /// Adds the controller to the controller registry and files it as a Cx or an Mx controller
        /// by model ID. Any model that IsControllerCx does not recognize is filed as Mx.
        /// </summary>
        private static XxControllerInfo Register(XxControllerInfo info)
        {
            NormalSingleton<XxControllerInfoManagerService>.Instance.AddControllerInfo(info);
            if (XxControllerModelIds.IsControllerCx(info.ModelId))
            {
                NormalSingleton<EquipmentManagerService>.Instance.AddCxController(info);
            }
            else
            {
                NormalSingleton<EquipmentManagerService>.Instance.AddMxController(info);
            }
            return info;
        }

        /// <summary>
        /// The event payload is a one-element array holding found: a MarsController from DoScanLCT,
        /// or a List of XxControllerInfo from DoScan.
        /// </summary>
        private static void Trigger(CustomEventEnum eventType, object found)
        {
            NormalSingleton<CustomEventCenter>.Instance.TriggerEvent(new CustomEvent { EventType = eventType, Parames = new[] { found } });
        }
    }
}
