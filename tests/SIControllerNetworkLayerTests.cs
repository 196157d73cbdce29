using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CoreHelper;
using SI.ControllerMode;
using SI.ControllerMode.Enum;
using SI.ControllerMode.Equipment;
using SI.ControllerMode.Event;
using SI.ControllerMode.NetWork;
using SI.ControllerMode.XxController;
using SI.ControllerMode.XxController.UServer;
using SI.ControllerNetworkLayer;
using SI.ControllerNetworkLayer.UServer;
using SI.ControllerNetworkLayer.XCenter;
using SI.MarsProxy;
using SI.MarsProxy.Mars;
using Singleton;
using Stubs.Device;
using Stubs.Servers;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// Runs alone: its discovery calls give the servers 500 ms, which a busy machine can exceed.
    /// </summary>
    [CollectionDefinition("SIControllerNetworkLayer", DisableParallelization = true)]
    public class SIControllerNetworkLayerCollection
    {
    }

    /// <summary>
    /// 055 against the stand-in device and the stand-in controller, XCenter and UServer server on
    /// 127.0.0.1: sending card 0 (model 0x1234, firmware 1.2.3.4) with receiving cards of model
    /// 0x0201 at port 0 cards 0 and 1 and port 1 card 0, ports 0 and 1 linked.
    /// </summary>
    [Collection("SIControllerNetworkLayer")]
    public class SIControllerNetworkLayerTests : IDisposable
    {
        private const string Ip = "127.0.0.1";
        /// <summary>
        /// This is a store of its own, not DeviceStore.Instance. Dispose points MarsService back at
        /// Instance.
        /// </summary>
        private readonly DeviceStore _store = new DeviceStore();
        private readonly ControllerServer _server;
        private readonly XxDeviceInfo _device;

        public SIControllerNetworkLayerTests()
        {
            _store.AddDevice(DeviceKind.ReceivingCard, 0, 0, 1);
            _store.AddDevice(DeviceKind.ReceivingCard, 0, 1, 0);
            // The sending-card model 0x1234 is written low byte first. In decimal it is the 4660
            // checked at the end.
            _store.Write(DeviceKind.SendingCard, 0, 0, 0, 0, new byte[] { 0x34, 0x12 });
            _store.Write(DeviceKind.SendingCard, 0, 0, 0, 0x04100004, new byte[] { 1, 2, 3, 4 });
            // The value 0x03 at 0x0200001F sets bits 0 and 1, so only ports 0 and 1 count as
            // linked.
            _store.Write(DeviceKind.SendingCard, 0, 0, 0, 0x02000000 + 0x1f, new byte[] { 0x03 });
            byte[] cabinet = new byte[0x100];
            cabinet[0] = 0x5A;
            // The text at offset 0xA0 is read back as the cabinet's Manufacture.
            Encoding.ASCII.GetBytes("Maker").CopyTo(cabinet, 0xA0);
            // This goes to every receiving card. Bytes 0x01, 0x02 give model 0x0201.
            _store.Write(DeviceKind.ReceivingCard, 0, DeviceStore.AllPorts, DeviceStore.AllCards, 0, new byte[] { 0x01, 0x02 });
            _store.Write(DeviceKind.ReceivingCard, 0, DeviceStore.AllPorts, DeviceStore.AllCards, 0x08000000, new byte[] { 0, 0, 0, 0, 4, 5, 6, 7 });
            _store.Write(DeviceKind.ReceivingCard, 0, DeviceStore.AllPorts, DeviceStore.AllCards, 0x06000200, cabinet);
            _server = new ControllerServer(_store);
            _server.Start();
            // XCenter and UServer both point at the one server.
            RestHelper.XCenterAddress = _server.DeviceKey;
            RestHelper.UServerAddress = _server.DeviceKey;
            _device = new XxDeviceInfo { Ip = Ip, ApiPort = _server.Port, ConnectionMode = EquipmentConnectionMode.ControllerMx };
            NormalSingleton<XxDeviceInfoManagerService>.Instance.AddDeviceInfo(_device);
            NetWorkOperUtils.GetIpV4Strs();
            // The discovery calls give the servers 500 ms; the process's first request, on a busy
            // machine, can take longer than that.
            HttpClient.HttpRequestAccesser.HttpRequestNew("http://" + _server.DeviceKey + "/api/protocol/version", "", "GET", "application/json");
        }

        public void Dispose()
        {
            // Dispose undoes each process-wide setting the tests change, so the next test starts
            // from the same point.
            NormalSingleton<SelectedEquipmentManager>.Instance.IsXCenter = false;
            NormalSingleton<XxDeviceInfoManagerService>.Instance.Clear();
            NormalSingleton<XCenterService>.Instance.ControllerXCenters = null;
            MarsService.Store = DeviceStore.Instance;
            _server.Dispose();
        }

        private static List<ulong> CabinetIds(XxControllerInfo info)
        {
            return info.CabinetInfoList.Select(c => c.ID).ToList();
        }

        /// <summary>Discovery's scan of the XCenter's controllers alone (no UServer answers).</summary>
        private static void ScanXCenter()
        {
            // The list is cleared so only what DoScan finds is there.
            NormalSingleton<XxDeviceInfoManagerService>.Instance.Clear();
            RestHelper.UServerAddress = "127.0.0.1:1";
            NormalSingleton<Discovery.Discovery>.Instance.DoScan();
        }

        [Fact]
        public void ControllerHardwareIsReadAndLockedDirectAndThroughXCenter()
        {
            XxControllerHwController hw = NormalSingleton<XxControllerHwController>.Instance;
            ControllerDetailInfo detail = hw.GetHw(_device);
            Assert.Equal(0x1234, detail.ModelID);
            Assert.Equal("V1.2.3.4", detail.HwVersion);
            Assert.True(hw.GetHwVersion(_device));
            Assert.Equal(0x1234, hw.GetHwCards(_device).Single().ModelId);
            Assert.Equal(Ip, hw.GetHwIpAddress(Ip).Address);
            // Lock gives Locked 1 and UnLock gives 0.
            Assert.Equal(1, hw.SetHwLock(Ip, HwlockMode.Lock).Locked);
            Assert.Equal(0, hw.SetHwLock(Ip, HwlockMode.UnLock).Locked);

            NormalSingleton<SelectedEquipmentManager>.Instance.IsXCenter = true;
            // The controller list is fetched before the lock calls, which go through XCenter here.
            NormalSingleton<XCenterService>.Instance.GetControllerList();
            Assert.Equal(1, hw.SetHwLock(Ip, HwlockMode.Lock).Locked);
            Assert.Equal(Ip, hw.SetHwLock(Ip, HwlockMode.Get).Ip);
            Assert.Equal(0, hw.SetHwLock(Ip, HwlockMode.UnLock).Locked);
        }

        [Fact]
        public void ControllerInfoCarriesItsCabinetsAndAnUnknownCabinetIsRefused()
        {
            XxControllerInfoManagerService service = NormalSingleton<XxControllerInfoManagerService>.Instance;
            XxControllerInfo info;
            Assert.True(service.GetXxControllerHwInfo(_device, out info));
            // The three receiving cards all report 0x0201.
            Assert.Equal(new ushort[] { 0x0201, 0x0201, 0x0201 }, info.CabinetBaseinfoList.Select(c => c.ModelId));
            Assert.Equal("4.5.6.7", info.CabinetBaseinfoList[0].UserVer);
            Assert.Equal("Maker", info.CabinetInfoList[0].Manufacture);
            service.AddControllerInfo(info);
            Assert.True(service.Check(Ip, CabinetIds(info)));
            // One past the largest ID matches no cabinet.
            Assert.False(service.Check(Ip, new List<ulong> { CabinetIds(info).Max() + 1 }));
        }

        [Fact]
        public void CardDataWrittenThroughXCenterAndUServerReadsBack()
        {
            ScanXCenter();
            XCenterService xcenter = NormalSingleton<XCenterService>.Instance;
            byte[] data = { 9, 8, 7, 6 };
            // Card (0, 1) lands at port 0 card 1 of the store, and ReadData returns Base64.
            Assert.True(xcenter.WriteData(Ip, new SelfTestWriteRequestCard(0, 1, 0x0200019C, data, 0, false, 0), 3000));
            Assert.Equal(data, Convert.FromBase64String(xcenter.ReadData(Ip, new SelfTestReadRequestCard(0, 1, 0x0200019C, 4, 0, 0))));
            Assert.Equal(data, _store.Read(DeviceKind.ReceivingCard, 0, 0, 1, 0x0200019C, 4));

            RestHelper.UServerAddress = _server.DeviceKey;
            UServerAPI userver = NormalSingleton<UServerAPI>.Instance;
            ControllerUServer device = userver.GetControllerList().Single();
            byte[] other = { 1, 3, 5 };
            // Here the order is port 1, card 0.
            Assert.True(userver.WriteDataUserver(device, new SelfTestWriteUServer(1, 0, 0x0200019C, other, false, 0)));
            Assert.Equal(other, Convert.FromBase64String(userver.GetDataUserver(device, new SelfTestReadUServer(1, 0, 0x0200019C, 0, 3))));
            Assert.Equal(other, _store.Read(DeviceKind.ReceivingCard, 0, 1, 0, 0x0200019C, 3));
        }

        [Fact]
        public void XCenterWriteIsRefusedWhileAnotherHostHoldsTheLock()
        {
            ScanXCenter();
            // A lock held by another IP makes the write fail. The address must still read 0, as it
            // was never written.
            NormalSingleton<EquipmentManagerService>.Instance.GetControllerInfo(Ip).LockState = new LockState { Locked = 1, Ip = "192.0.2.1" };
            Assert.False(NormalSingleton<XCenterService>.Instance.WriteData(Ip, new SelfTestWriteRequestCard(0, 0, 0x0200019C, new byte[] { 1 }, 0, false, 0), 3000));
            Assert.Equal(new byte[] { 0 }, _store.Read(DeviceKind.ReceivingCard, 0, 0, 0, 0x0200019C, 1));
        }

        [Fact]
        public void CabinetBinSolidRebootAndUpgradeReachOnlyKnownCabinets()
        {
            ScanXCenter();
            XCenterService xcenter = NormalSingleton<XCenterService>.Instance;
            List<ulong> ids = CabinetIds(NormalSingleton<XxControllerInfoManagerService>.Instance.GetControllerInfo(Ip));
            // Any ID outside the controller's cabinets is refused, as checked below.
            Assert.True(xcenter.MxPutBinAsyncXCenter(Ip, ids, Convert.ToBase64String(new byte[] { 0x52, 0x43, 0x43, 0x42 })));
            Assert.True(xcenter.PutSolid(Ip, ids));
            Assert.True(xcenter.PutReboot(Ip, ids));
            Assert.True(xcenter.PutReceiverCardUpdate(Ip, ids, 0x0201, new byte[] { 1, 2, 3 }));
            Assert.False(xcenter.PutSolid(Ip, new List<ulong> { ids.Max() + 1 }));

            RestHelper.UServerAddress = _server.DeviceKey;
            UServerAPI userver = NormalSingleton<UServerAPI>.Instance;
            ControllerUServer device = userver.GetControllerList().Single();
            Assert.True(userver.PutReceiverCardUpdateUserver(device, ids, 0x0201, new byte[] { 1, 2, 3 }));
            // The cards are model 0x0201, so an update for 0x0202 is refused.
            Assert.False(userver.PutReceiverCardUpdateUserver(device, ids, 0x0202, new byte[] { 1, 2, 3 }));
        }

        [Fact]
        public void UServerListsItsDevicesAfterLogIn()
        {
            UServerAPI userver = NormalSingleton<UServerAPI>.Instance;
            ControllerUServer device = userver.GetControllerList().Single();
            Assert.False(string.IsNullOrEmpty(device.Token));
            Assert.Equal(_server.Name, userver.GetDetail(device).CustomName);
            // A token the server never issued makes GetDetail return null.
            device.Token = "not-issued";
            Assert.Null(userver.GetDetail(device));
        }

        [Fact]
        public void MarsScanFindsTheReceivingCardsOnLinkedPorts()
        {
            // Port 2 is not in the link bits, so this card must not show in the scan.
            _store.AddDevice(DeviceKind.ReceivingCard, 0, 2, 0);
            MarsService.Store = _store;
            LCTMarsServerProxy.Instance.ResetProxy();
            List<ICustomEvent> events = new List<ICustomEvent>();
            CustomEventHandler handler = evt => events.Add(evt);
            Discovery.Discovery discovery = NormalSingleton<Discovery.Discovery>.Instance;
            discovery.AddEventListener(CustomEventEnum.OnMarsControllerScanCompleted, handler);
            try
            {
                discovery.DoScanLCT(MarsService.PortName);
            }
            finally
            {
                discovery.RemoveEventListener(CustomEventEnum.OnMarsControllerScanCompleted, handler);
                MarsCabinets.Forget();   // this device's cabinets, for the next scan of the port
            }
            MarsController controller = (MarsController)events.Single().Parames[0];
            Assert.Equal(new[] { "COM1_0_0_0", "COM1_0_0_1", "COM1_0_1_0" }, controller._marsControllerEquipments.Select(e => e.Id2));
            Assert.All(controller._marsControllerEquipments, e => Assert.Equal("4.5.6.7", e.CabinetBasicProp.UserVer));
            // The hardware version here is prefixed with the model in decimal: 0x1234 = 4660.
            Assert.Equal("4660 V1.2.3.4", controller._xxControllerInfo.ControllerInfo.HwVersion);
            Assert.NotNull(NormalSingleton<EquipmentManagerService>.Instance.GetControllerInfo(MarsService.PortName));
        }
    }
}
