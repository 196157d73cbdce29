/*
 * Exercises the screen-configuration path against the in-process device store: ScreenSave writes
 * screens and backup port pairs, ScrScreen.Send loads a configuration file and sends it over the
 * screens the device already holds, ScreenCheck refuses bad layouts, and ScreenVerifiy checks
 * backup ports, low-delay ports and port load. Every test shares DeviceStore.Instance, which the
 * constructor clears and refills. Store and Stored write and read screens through the same
 * accessors the code under test uses, so a screen saved through one proxy is read back through
 * another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Nova.Message.Common;
using ScreenLineManager;
using ScreenLineManager.Mode;
using ScreenLineManager.ReadWrite;
using SendCardManager.Redu;
using Stubs.Device;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.CommonInfoAccessor;
using SyveTra.GigabitSystem.HWConfigAccessor.Accessors.CommonInfoAccessor;
using SyveTra.Message.Client;
using SyveTra.Message.Server;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// The "Device" collection keeps these tests from running beside other tests of that
    /// collection, since all of them change the one DeviceStore.Instance.
    /// </summary>
    [Collection("Device")]
    public class ScreenLineManagerTests
    {
        /// <summary>
        /// Key of the link in the proxy's EquipmentTable; every save, send and read-back here uses
        /// this same link name.
        /// </summary>
        private const string Link = "LAN1";

        // A sending-card model that the send starts (0x02000125 = 1) and stops around the configuration.
        private const int Model = 25137;

        private readonly LCTServerMessageProxy _proxy = new LCTServerMessageProxy();

        /// <summary>Answers the first write (the backup save) half a second late, as a slow card would.</summary>
        private class SlowFirstWriteProxy : LCTServerMessageProxy, ILCTServerBaseProxy
        {
            /// <summary>
            /// Counts writes across threads; Interlocked keeps two writes on different threads from
            /// both seeing 1.
            /// </summary>
            private int _writes;

            /// <summary>
            /// Listing ILCTServerBaseProxy again on the class makes this hiding method the one that
            /// calls through the interface reach; without it, those calls would go to the base
            /// method.
            /// </summary>
            public new bool SendRequestWriteData(PackageRequestWriteData request)
            {
                if (Interlocked.Increment(ref _writes) == 1)
                {
                    // Only the first write is delayed, so a later write can finish before it.
                    Thread.Sleep(500);
                }
                return base.SendRequestWriteData(request);
            }
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test: it empties
        /// the shared store, adds sending card 0 and receiving card 0,0,0, and gives the link the
        /// sending-card model so the code under test reads Model as the card type.
        /// </summary>
        public ScreenLineManagerTests()
        {
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.SendingCard, 0);
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0, 0, 0);
            _proxy.EquipmentTable[Link] = new EquipmentInfo { ModuleID = Model };
        }

        /// <summary>
        /// Y is left at its default, so boards differ only by port, connect index, X and size; with
        /// the default 128 x 128, Board(1, 0, 128) sits just right of Board(0, 0, 0).
        /// </summary>
        private static ScanBoardRegionInfo Board(byte port, ushort connect, int x, int width = 128, int height = 128)
        {
            return new ScanBoardRegionInfo { PortIndex = port, ConnectIndex = connect, X = x, Width = width, Height = height };
        }

        private static LEDDisplayInfo Screen(string uuid, params ScanBoardRegionInfo[] boards)
        {
            return new LEDDisplayInfo { UUID = uuid, ScanBoards = boards.ToList() };
        }

        // A screen configuration file as a user hands it in.
        private static string ConfigFile(params LEDDisplayInfo[] screens)
        {
            // A new GUID in the name keeps each call's file apart from every other test's files.
            string path = Path.Combine(Path.GetTempPath(), "screen-" + Guid.NewGuid().ToString("N") + ".xml");
            var config = new ScreenDviInfoObj { Graphics = { GraphicsWidth = 1920, GraphicsHeight = 1080 }, Screens = screens.ToList() };
            File.WriteAllBytes(path, config.ToBytes());
            return path;
        }

        private static List<ILEDDisplayInfo> Stored(ILCTServerBaseProxy proxy)
        {
            // Reads the screens back from the device, so a test asserts what the card holds, not
            // what was handed in.
            return ((ScreenDviInfoObj)new ScreenInfoAccessorNew(proxy, Model, Link).LoadDviScreenInfoFromHW().GetDataObject).DisplayInfoList;
        }

        private static void Store(ILCTServerBaseProxy proxy, params LEDDisplayInfo[] screens)
        {
            var done = new ManualResetEvent(false);
            // The save reports through a callback; the event turns it into a wait, and the
            // assertion fails the test if no callback comes within 5 s.
            new ScreenInfoAccessor(proxy, (NSCardType)Model, Link).SaveDviScreenInfoToHW(new GraphicsDVIPortInfo(),
                screens.Cast<ILEDDisplayInfo>().ToList(), (s, e) => done.Set());
            Assert.True(done.WaitOne(5000));
        }

        [Fact]
        public void SaveToHardware_StoresScreensAndBackupPairsThenReportsTheFlashSaveOnce()
        {
            var results = new List<CompeleteResult>();
            var done = new ManualResetEvent(false);
            var pair = new SenderRedundancyInfo { MasterPortIndex = 0, SlavePortIndex = 1 };
            // Callbacks can come on other threads, so each result is added under a lock; done
            // shows only that a first callback came, not how many.
            new ScreenSave(new SlowFirstWriteProxy(), Link, (s, e) => { lock (results) results.Add(e.Result); done.Set(); })
                .SaveToHardware((NSCardType)Model, new GraphicsDVIPortInfo { GraphicsWidth = 1920, GraphicsHeight = 1080 },
                    new List<ILEDDisplayInfo> { Screen("A", Board(0, 0, 0)) }, new List<SenderRedundancyInfo> { pair });

            Assert.True(done.WaitOne(15000));
            // The slow proxy wrote the screens, yet _proxy reads them back: both reach the same
            // DeviceStore.Instance.
            Assert.Equal("A", Stored(_proxy).Single().UUID);
            // The pair is read back through ReduManager, so slave port 1 shows the backup pair
            // reached the card.
            Assert.Equal(1, new ReduManager().GetSenderReduInfoList(_proxy, Link).Single().SlavePortIndex);
            // The flash save waits for the slower backup save and runs once.
            Thread.Sleep(1000);
            // The one-second pause leaves room for a second callback, and Single fails if the
            // flash save reported twice.
            Assert.Equal(CompeleteResult.OK, results.Single());

            // No sending card takes the save: the callback reports Fail.
            DeviceStore.Instance.Clear();
            // The event is still set from the first save; without the reset the wait would return
            // at once and Last would read the old OK.
            done.Reset();
            new ScreenSave(_proxy, Link, (s, e) => { lock (results) results.Add(e.Result); done.Set(); })
                .SaveToHardware((NSCardType)Model, new GraphicsDVIPortInfo(), new List<ILEDDisplayInfo> { Screen("A", Board(0, 0, 0)) }, null);
            Assert.True(done.WaitOne(15000));
            Assert.Equal(CompeleteResult.Fail, results.Last());
        }

        [Fact]
        public void Send_KeepsTheStoredUuidAndRefusesAnotherScreenCountOrAnOverloadedPort()
        {
            var scrScreen = new ScrScreen();
            var results = new List<CompeleteResult>();
            var done = new ManualResetEvent(false);
            // One callback serves every Send; only the accepted send is awaited, and the refused
            // ones are judged by their returned state alone.
            SaveCallBack callBack = (s, e) => { results.Add(e.Result); done.Set(); };

            // The device holds no screens yet: nothing is sent.
            Assert.Equal(ScreenState.CloudScreenFileErr, scrScreen.Send(ConfigFile(Screen(null, Board(0, 0, 0))), _proxy, Link, callBack));

            Store(_proxy, Screen("A", Board(0, 0, 0)));
            // Two 128-wide boards on ports 0 and 1 at X 0 and 128 make one screen 256 wide, the
            // width asserted below.
            Assert.Equal(ScreenState.OK, scrScreen.Send(ConfigFile(Screen(null, Board(0, 0, 0), Board(1, 0, 128))), _proxy, Link, callBack));
            Assert.True(done.WaitOne(15000));
            Assert.Equal(CompeleteResult.OK, results.Single());
            // Read after the callback, so it shows the finished send; Single shows the device
            // still holds one screen.
            ILEDDisplayInfo sent = Stored(_proxy).Single();
            Assert.Equal("A", sent.UUID);
            Assert.Equal(256, sent.GetScreenSize().Width);
            // Each output port's load width: 128 on ports 0 and 1.
            Assert.Equal(new byte[] { 128, 0, 128, 0 }, DeviceStore.Instance.Read(DeviceKind.SendingCard, 0, 0, 0, 0x02000340, 4));

            // The file holds two screens while the device holds one, so Send refuses it.
            Assert.Equal(ScreenState.CloudScreenFileErr,
                scrScreen.Send(ConfigFile(Screen(null, Board(0, 0, 0)), Screen(null, Board(1, 0, 0))), _proxy, Link, callBack));
            // 1024 x 1024 pixels on one port are over the 659722 a port loads at 60 Hz.
            Assert.Equal(ScreenState.OverLoad, scrScreen.Send(ConfigFile(Screen(null, Board(0, 0, 0, 1024, 1024))), _proxy, Link, callBack));
            Assert.Equal(ScreenState.FileNoExsit, scrScreen.Send("no-such-file.xml", _proxy, Link, callBack));
        }

        [Fact]
        public void ScreenCheck_RefusesRepeatedAddressesOverfullPortsAndScreensOutsideThePicture()
        {
            var dvi = new GraphicsDVIPortInfo { GraphicsWidth = 1920, GraphicsHeight = 1080 };
            // Each call builds a fresh ScreenCheck over the same 1920 x 1080 picture and discards
            // the four out values, so only the returned state is compared.
            Func<ILEDDisplayInfo[], ScreenState> check = screens => new ScreenCheck(dvi, screens.ToList())
                .SendScreenInfoToHWAux(out _, out _, out _, out _);

            // Boards may share a port when their connect indexes differ, and separate screens may
            // use separate ports.
            Assert.Equal(ScreenState.OK, check(new ILEDDisplayInfo[] { Screen("A", Board(0, 0, 0), Board(0, 1, 128)), Screen("B", Board(1, 0, 256)) }));
            // Port 0, connect 0 used twice in one screen is a repeat even at different X.
            Assert.Equal(ScreenState.RepeatScanBoard, check(new ILEDDisplayInfo[] { Screen("A", Board(0, 0, 0), Board(0, 0, 128)) }));
            // The same address split over two screens is refused too, so the check spans all
            // screens.
            Assert.Equal(ScreenState.RepeatScanBoard, check(new ILEDDisplayInfo[] { Screen("A", Board(0, 0, 0)), Screen("B", Board(0, 0, 128)) }));
            // The 1025 boards have connect indexes 0 to 1024, all distinct, so the refusal comes
            // from the count on port 0, not from a repeat.
            Assert.Equal(ScreenState.OverScanBoard,
                check(new ILEDDisplayInfo[] { Screen("A", Enumerable.Range(0, 1025).Select(i => Board(0, (ushort)i, i, 1, 1)).ToArray()) }));
            // A board starting at X 2000 lies past the 1920-pixel picture width.
            Assert.Equal(ScreenState.RealDviError, check(new ILEDDisplayInfo[] { Screen("A", Board(0, 0, 2000)) }));
            Assert.Equal(ScreenState.EmptyScanBoard, check(new ILEDDisplayInfo[] { Screen("A") }));
        }

        [Fact]
        public void ScreenVerifiy_BackupPortsLowDelayPortsAndFreeRoutedLoad()
        {
            var verify = new ScreenVerifiy();
            var pairs = new List<SenderRedundancyInfo> { new SenderRedundancyInfo { MasterPortIndex = 0, SlavePortIndex = 1 } };
            // A screen using only master port 0 passes.
            Assert.True(verify.CheckReduSenderExist(_proxy, Link, new List<ILEDDisplayInfo> { Screen("A", Board(0, 0, 0)) }, pairs, out _, out _));
            // A board on port 1, the pair's slave port, fails, and the out value names that port.
            Assert.False(verify.CheckReduSenderExist(_proxy, Link, new List<ILEDDisplayInfo> { Screen("A", Board(1, 0, 0)) }, pairs,
                out _, out int port));
            Assert.Equal(1, port);

            var sideBySide = new List<ILEDDisplayInfo> { Screen("A", Board(0, 0, 0), Board(1, 0, 128)) };
            var sameStart = new List<ILEDDisplayInfo> { Screen("A", Board(0, 0, 0), Board(1, 0, 0)) };
            // Boards on ports 0 and 1 that start at different X pass the low-delay check for this
            // card type; boards both at X 0 fail it.
            Assert.True(verify.CheckLowDelayPort(sideBySide, NSCardType.CARD_VT4U4_4));
            Assert.False(verify.CheckLowDelayPort(sameStart, NSCardType.CARD_VT4U4_4));

            // Two boards far apart on one port: their bounding box is over the limit, their pixels are not.
            var spread = new List<ILEDDisplayInfo> { Screen("A", Board(0, 0, 0, 512, 512), Board(0, 1, 3000, 512, 512)) };
            // SenderPortLoadArea works out each port's loaded area, which GetLoadingOver then
            // weighs against the port limit.
            CustomTransform.SenderPortLoadArea(spread, out List<SenderPortLoadedAreaInfo> areas);
            var property = new SenderProperty { ModalID = Model };
            // The bounding box is 3512 x 512 = 1798144 pixels, over 659722, while the boards hold
            // 2 x 512 x 512 = 524288; the default count gives OverLoad, and free routing gives
            // Nomal.
            Assert.Equal(OverLoadState.OverLoad, verify.GetLoadingOver(spread, areas, property, new LoadInfo(), out _, out _));
            Assert.Equal(OverLoadState.Nomal, verify.GetLoadingOver(spread, areas, property, new LoadInfo { IsFreeRouting = true }, out _, out _));
        }

        [Fact]
        public void ScreenVerifiy_ThreeDHalvesTheE6PortLimit()
        {
            // 2048 x 1024 pixels on one port: under the E6's 5 x 659722 at 60 Hz, over half of it in 3D.
            var screen = new List<ILEDDisplayInfo> { Screen("A", Board(0, 0, 0, 2048, 1024)) };
            CustomTransform.SenderPortLoadArea(screen, out List<SenderPortLoadedAreaInfo> areas);
            var e6 = new SenderProperty { ModalID = 4866 };
            Assert.Equal(OverLoadState.Nomal, new ScreenVerifiy().GetLoadingOver(screen, areas, e6, new LoadInfo(), out _, out _));
            // 2048 x 1024 = 2097152 is under 5 x 659722 = 3298610 but over its half, 1649305, so
            // only the 3D case is refused.
            Assert.Equal(OverLoadState.OverLoadBy3D, new ScreenVerifiy().GetLoadingOver(screen, areas, e6, new LoadInfo { Is3DState = true }, out _, out _));
        }
    }
}
