using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using SI.ControllerMode;
using SI.ControllerMode.Device;
using SI.ControllerMode.Enum;
using SI.ControllerMode.Equipment;
using SI.ControllerMode.Event;
using SI.ControllerMode.XxController;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    public class SIControllerModeTests
    {
        // An Mx controller with two cabinets (ids 11 and 12) on the sending card in slot 1 (card id 7).
        private static XxControllerInfo RegisterController(string ip)
        {
            // Single quotes are accepted by Json.NET. Replacing {0} with "" and then "All" fills
            // both lists of each pair with the same two cabinets.
            string cabinets = "'CabinetBaseinfoList{0}': [ { 'id': 11, 'macAddr': 'm11' }, { 'id': 12, 'macAddr': 'm12' } ],"
                + "'CabinetInfoList{0}': [ { 'id': 11, 'outputCardID': 7, 'index': 0 }, { 'id': 12, 'outputCardID': 7, 'index': 1 } ],";
            string json = "{ 'ControllerInfo': { 'ip': '" + ip + "', 'customName': 'name-" + ip + "', 'modelID': 5141,"
                + " 'capability': { 'deviceType': 1 }, 'CardsInfo': [ { 'id': 7, 'slotId': 1 } ] }, 'ModelId': 5141,"
                + cabinets.Replace("{0}", "") + cabinets.Replace("{0}", "All") + " }";
            XxControllerInfo info = JsonConvert.DeserializeObject<XxControllerInfo>(json);
            // The service is process-wide, so each test registers its own IP to keep their
            // cabinets apart.
            EquipmentManagerService.Instance.AddMxController(info);
            return info;
        }

        [Fact]
        public void RegistersControllersAndCabinetsAndFindsThem()
        {
            XxControllerInfo info = RegisterController("10.0.0.1");
            // Equipment found by adapter name takes the MAC address as its ID.
            EquipmentManagerService.Instance.AddReceiverCardBaseProperties(new ReceiverCardBaseProperties { AdapterName = "eth-test", MacAddr = "aa:bb" });
            EquipmentManagerService service = EquipmentManagerService.Instance;

            Assert.Equal(new ulong[] { 11, 12 }, service.GetAllEquipmentListByIp("10.0.0.1").Select(e => e.Id).OrderBy(i => i));
            Assert.Same(info, service.GetControllerInfo("name-10.0.0.1"));
            // Card 7 sits in slot 1, so the 1 here matches the slot ID, not the card ID.
            Assert.Equal(2, service.GetAllEquipmentListByIpAndCardId("10.0.0.1", 1).Count);
            Assert.Empty(service.GetAllEquipmentListByIpAndCardId("10.0.0.1", 2));
            Assert.Equal("aa:bb", service.GetAllEquipmentListByAdapterName("eth-test").Single().GetId());

            Assert.True(info.GetReceiverCardInfo(12, out JsonCabinetBasicProp basic, out JsonCabinetInfo cabinet));
            Assert.Equal("m12", basic.MacAddr);
            Assert.False(info.GetReceiverCardInfo(99, out basic, out cabinet));
        }

        [Fact]
        public void SelectionKeepsItsModeAndCountsAgainstTheController()
        {
            RegisterController("10.0.0.2");
            SelectedEquipmentManager selection = SelectedEquipmentManager.Instance;
            List<AbstractEquipment> all = EquipmentManagerService.Instance.GetAllEquipmentListByIp("10.0.0.2");
            try
            {
                // The mode is set before the device and the list.
                selection.SelectedEquipmentConnectionMode = EquipmentConnectionMode.ControllerMx;
                selection.ConnectionDevice = "10.0.0.2";
                selection.SelectedEquipmentList = all.Take(1).ToList();

                // The sending side (053 SetCommand) reads this mode as Xserver_Card.
                Assert.Equal(EquipmentConnectionMode.Xserver_Card, selection.SelectedEquipmentConnectionMode);
                Assert.True(selection.isV3());
                Assert.True(selection.CheckControllerMode());
                Assert.False(selection.CheckDirectConnectionMode());
                // One of the controller's two cabinets gives false; both give true.
                Assert.False(selection.IsNotExceedLimitCount);
                selection.SelectedEquipmentList = all;
                Assert.True(selection.IsNotExceedLimitCount);
            }
            finally
            {
                // Clear puts the mode back to DirectConnection for later tests on this shared
                // instance.
                selection.Clear();
            }
            Assert.Equal(EquipmentConnectionMode.DirectConnection, selection.SelectedEquipmentConnectionMode);
        }

        [Fact]
        public void WithoutAuthorisationNothingIsSampledOrSolidified()
        {
            RegisterController("10.0.0.3");
            EquipmentAuthorizingService gate = EquipmentAuthorizingService.Instance;

            Assert.Equal(-1, gate.Authorizing());
            Assert.False(gate.AuthorizingSendData());
            Assert.False(gate.AuthorizingSolid());
            // Without authorisation, the cabinets are still listed.
            Assert.Equal(2, EquipmentManagerService.Instance.GetEquipmentListByIp("10.0.0.3").Count);
        }

        [Fact]
        public void EventsReachTheirListenersUntilRemoved()
        {
            var received = new List<ICustomEvent>();
            CustomEventHandler handler = evt => received.Add(evt);
            CustomEventCenter center = CustomEventCenter.Instance;

            // A listener on MarsControllerInfoScanCompleted also gets
            // OnMarsControllerScanCompleted, but not DiscoverNewController. After removal it gets
            // nothing, so exactly one event arrives.
            Assert.True(center.AddEventListener(CustomEventEnum.MarsControllerInfoScanCompleted, handler));
            center.TriggerEvent(new CustomEvent { EventType = CustomEventEnum.OnMarsControllerScanCompleted, Parames = new object[] { "mars" } });
            center.TriggerEvent(new CustomEvent { EventType = CustomEventEnum.DiscoverNewController });
            Assert.True(center.RemoveEventListener(CustomEventEnum.MarsControllerInfoScanCompleted, handler));
            center.TriggerEvent(new CustomEvent { EventType = CustomEventEnum.MarsControllerInfoScanCompleted });

            Assert.Equal("mars", received.Single().Parames[0]);
        }

        [Fact]
        public void ReadsTheDeviceAndScanBoardTables()
        {
            // 5141 is an Mx model; 4624 is a Cx model and not an Mx one.
            Assert.True(XxControllerModelIds.IsControllerMx(5141));
            Assert.False(XxControllerModelIds.IsControllerMx(4624));
            Assert.True(XxControllerModelIds.IsControllerCx(4624));

            string file = Path.GetTempFileName();
            try
            {
                // Fields the XML leaves out are not checked.
                File.WriteAllText(file, "<ArrayOfScanBordInfo><ScanBordInfo><ModuleID>301</ModuleID><ScanBordName>B301</ScanBordName>"
                    + "<IsSupportGammaTable>true</IsSupportGammaTable></ScanBordInfo></ArrayOfScanBordInfo>");
                Assert.True(ScanBoardProgramVersionReader.ReadScanBordInfoFromFile(file, out List<ScanBordInfo> boards));
                Assert.True(boards.Single(b => b.ModuleID == 301).IsSupportGammaTable);
                Assert.Equal("B301", boards[0].ScanBordName);
            }
            finally
            {
                File.Delete(file);
            }
            // A module the table does not list is named from the remark.
            Assert.Equal("AB12", ScanBoardProgramVersionReader.Instance.GetScanBoardNameByModuleID(999, "V1 AB12_x"));
        }

        [Fact]
        public void LockModesGoOutAsHttpVerbs()
        {
            Assert.Equal("GET", HwlockMode.Get.ToString());
            Assert.Equal("PUT", HwlockMode.Lock.ToString());
            Assert.Equal("DELETE", HwlockMode.UnLock.ToString());
        }
    }
}
