/*
 * Drives NcpSendHelper and the NCP helpers against the in-process device store: program packages,
 * cabinet bins, mode files and adjustment parameters are sent to receiving cards, and the bytes
 * each card ends up holding are read back from DeviceStore. The constructor gives every test a
 * fresh temporary folder and a store with sending card 0 and receiving cards 0 and 1 on its first
 * port; Dispose removes the folder. WithWindow supplies the owner window the helper's progress
 * windows need, running the job on the test's thread or on a worker while the test's thread pumps
 * messages. The last two tests run it on a thread of their own, so a hang ends in a failed join
 * instead of a stuck run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Nova.Equipment.Protocol.TGProtocol;
using Nova.Message.Common;
using Stubs.Device;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.HardwareUpdate;
using SyveTra.GigabitSystem.UI;
using SyveTra.Message.Client;
using SyveTra.Message.Server;
using SyveTra.Ncp.Manager;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// Shares the "Device" collection with the screen tests, so the two never change
    /// DeviceStore.Instance at once.
    /// </summary>
    [Collection("Device")]
    public class SyveTraNcpManagerTests : IDisposable
    {
        /// <summary>
        /// The link the helper is built on; the constructor registers it in the proxy's
        /// EquipmentTable.
        /// </summary>
        private const string Link = "COM1";

        /// <summary>
        /// Two cards on the same sender and port that differ only in their index, so a broadcast to
        /// port 0 reaches both.
        /// </summary>
        private static readonly ScanBoardPosition Card0 = new ScanBoardPosition { SenderIndex = 0, PortIndex = 0, ScanBdIndex = 0 };
        private static readonly ScanBoardPosition Card1 = new ScanBoardPosition { SenderIndex = 0, PortIndex = 0, ScanBdIndex = 1 };

        /// <summary>
        /// A new GUID per test instance keeps one test's packages and bins away from another's.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "ncp-" + Guid.NewGuid().ToString("N"));
        private readonly LCTServerMessageProxy _proxy = new LCTServerMessageProxy();

        /// <summary>Sending card 0 on the link, with receiving cards 0 and 1 on its first port.</summary>
        public SyveTraNcpManagerTests()
        {
            Directory.CreateDirectory(_folder);
            DeviceStore.Instance.Clear();
            DeviceStore.Instance.AddDevice(DeviceKind.SendingCard, 0);
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0, 0, 0);
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 0, 0, 1);
            _proxy.EquipmentTable[Link] = new EquipmentInfo { EquipTypeCount = 1 };
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Reads a receiving card's bytes straight from the shared store, not through the code
        /// under test.
        /// </summary>
        private static byte[] Read(ScanBoardPosition card, uint address, int length)
        {
            return DeviceStore.Instance.Read(DeviceKind.ReceivingCard, (byte)card.SenderIndex, (byte)card.PortIndex, (ushort)card.ScanBdIndex, address, length);
        }

        private static void Write(ScanBoardPosition card, uint address, byte[] data)
        {
            DeviceStore.Instance.Write(DeviceKind.ReceivingCard, (byte)card.SenderIndex, (byte)card.PortIndex, (ushort)card.ScanBdIndex, address, data);
        }

        /// <summary>
        /// The byte cast wraps i * 7 + seed modulo 256: Pattern(3, 1) is 1, 8, 15. Different seeds
        /// give different bytes, so a buffer that lands in the wrong place fails the comparison.
        /// </summary>
        private static byte[] Pattern(int length, int seed)
        {
            return Enumerable.Range(0, length).Select(i => (byte)(i * 7 + seed)).ToArray();
        }

        private string Save(string name, byte[] data)
        {
            string path = Path.Combine(_folder, name);
            File.WriteAllBytes(path, data);
            return path;
        }

        /// <summary>A program package: a zip of its configuration (Package.xml) and the MCU and FPGA programs it names.</summary>
        private string Package(byte[] mcu, byte[] fpga)
        {
            // The content goes in a subfolder, so the zip written beside it is not packed into
            // itself.
            string content = Path.Combine(_folder, "package");
            Directory.CreateDirectory(content);
            File.WriteAllBytes(Path.Combine(content, "mcu.bin"), mcu);
            File.WriteAllBytes(Path.Combine(content, "fpga.bin"), fpga);
            // FPGA is listed before MCU, the order in which the versions test expects them back;
            // the remark Cabinet A is the one Info writes for CompareVerScBd.
            File.WriteAllText(Path.Combine(content, "Package.xml"),
                "<DataPackage><FileConfigInfoList>" +
                "<FileConfigInfo><FileLabel>FPGA</FileLabel><FileName>fpga.bin</FileName><Version>4.6.1.0</Version><Remark>Cabinet A</Remark></FileConfigInfo>" +
                "<FileConfigInfo><FileLabel>MCU</FileLabel><FileName>mcu.bin</FileName><Version>3.2.1B.A</Version><Remark>Cabinet A</Remark></FileConfigInfo>" +
                "</FileConfigInfoList></DataPackage>");
            string zip = Path.Combine(_folder, "firmware.zip");
            // Recurse is false, so only the three files at the top of the content folder go into
            // the zip, at its root.
            new FastZip().CreateZip(zip, content, false, null);
            return zip;
        }

        /// <summary>A program-info block as a card reports it: the version fields lowest first from byte 4, the remark from byte 8.</summary>
        private static byte[] Info(string remark, params byte[] version)
        {
            byte[] block = new byte[AddressMapping.ProgramInfoOccupancy];
            version.CopyTo(block, 4);
            Encoding.UTF8.GetBytes(remark).CopyTo(block, 8);
            return block;
        }

        /// <summary>
        /// Runs job with a helper whose progress windows open over a window of the test's thread:
        /// on that thread (each send waits in its modal progress window), or, onWorker, on a worker
        /// thread while the test's thread handles the window messages, as a host keeps its window
        /// alive. (Under Mono a progress window opened while the last one is closing never returns,
        /// so a job on a worker sends to one position.)
        /// </summary>
        private T WithWindow<T>(Func<NcpSendHelper, T> job, bool onWorker = false, ILCTServerBaseProxy proxy = null)
        {
            using (var owner = new Form())
            {
                // Reading Handle creates the form's window handle, so the form can own the
                // progress windows although it is never shown.
                IntPtr handle = owner.Handle;
                var helper = new NcpSendHelper(proxy ?? _proxy, Link, owner, null);
                if (!onWorker)
                {
                    return job(helper);
                }
                Task<T> run = Task.Run(() => job(helper));
                var clock = Stopwatch.StartNew();
                // Handles the form's messages every 10 ms until the job ends or 60 s pass, so
                // windows opened over this thread's form get their messages handled here.
                while (!run.IsCompleted && clock.ElapsedMilliseconds < 60000)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                // A job still running after 60 s fails here instead of blocking on Result; Result
                // rethrows a job's exception wrapped in an AggregateException.
                Assert.True(run.IsCompleted);
                return run.Result;
            }
        }

        [Fact]
        public void SendAllNCPBinFileToScanner_UpdatesEachCardsProgramsThenSendsItTheCabinetBin()
        {
            byte[] mcu = Pattern(1500, 1);
            byte[] fpga = Pattern(700, 2);
            byte[] bin = Pattern(300, 3);
            bin[0] = 0x5A;
            var cabinet = new NcpFileModel.NCPFileModel_Cabinet { firmwareFilePath = Package(mcu, fpga), cabinetBinFilePath = Save("cabinet.bin", bin) };

            // Both cards go in one call, with the helper on the test's thread.
            Assert.True(WithWindow(h => h.SendAllNCPBinFileToScanner(new List<ScanBoardPosition> { Card0, Card1 }, cabinet)));

            var scanner = new DataFromScannerForNcp(_proxy, Link);
            foreach (ScanBoardPosition card in new[] { Card0, Card1 })
            {
                Assert.Equal(mcu, Read(card, AddressMapping.Scanner_McuProgramAddr, mcu.Length));
                Assert.Equal(fpga, Read(card, AddressMapping.Scanner_FPGAProgramAddr, fpga.Length));
                // Each card got both programs and a reload byte of 1, then the cabinet bin, and it
                // reports its file type as NCP.
                Assert.Equal(new byte[] { 0x01 }, Read(card, AddressMapping.Scanner_ReloadAddr, 1));
                Assert.Equal(bin, Read(card, AddressMapping.NcpCabinetInfoAddr, bin.Length));
                Assert.True(scanner.ScanBdFileCurType(card, out bool isNcp) && isNcp);
            }
        }

        [Fact]
        public void SendNCPModeFile_ToEveryCardOfAPort_WritesTheModeBin_AndLeavesEachCardsCabinetId()
        {
            byte[] id0 = Pattern(AddressMapping.ScannerCabinetIDOccupancy, 8);
            byte[] id1 = Pattern(AddressMapping.ScannerCabinetIDOccupancy, 9);
            Write(Card0, AddressMapping.NcpCabinetIDAddr, id0);
            Write(Card1, AddressMapping.NcpCabinetIDAddr, id1);
            byte[] mode = Pattern(2000, 4);
            // The broadcast index stands for every card on port 0 of sender 0.
            var port = new ScanBoardPosition { SenderIndex = 0, PortIndex = 0, ScanBdIndex = SystemAddress.SCANBOARD_BROADCAST_ADDRESS };

            Assert.True(WithWindow(h => h.SendNCPModeFile(new List<ScanBoardPosition> { port }, Save("mode.bin", mode))));

            // The cards the address stands for were found through the position being sent to.
            Assert.Equal(new[] { Card0, Card1 }, NCPFileHelper.ScannerAddrAll);
            // Offset of the cabinet ID inside the mode region; each card's ID is written there
            // beforehand and must survive the 2000-byte send.
            int idOffset = (int)(AddressMapping.NcpCabinetIDAddr - AddressMapping.NcpCabinetInfoAddr);
            foreach (var card in new[] { (Card0, id0), (Card1, id1) })
            {
                // The expected bytes are the mode file with that card's own ID laid over it, so
                // one file gives each card different contents.
                byte[] expected = (byte[])mode.Clone();
                card.Item2.CopyTo(expected, idOffset);
                Assert.Equal(expected, Read(card.Item1, AddressMapping.NcpCabinetInfoAddr, mode.Length));
            }
        }

        [Fact]
        public void GetAdjustPara_SendArgsAdjustToScanner_FromAWorkerThread_FactorySolidify()
        {
            // The card whose size is read is reached through the proxy handed to GetAdjustPara.
            var sized = new DeviceStore();
            // baseBlock is written at 0x02000000, so offset 0x17 lands on register 0x02000017. Its
            // bytes 0x40 0x01 0xA0 0x00 are 320 and 160, low byte first, the same as the Width 320
            // and Height 160 handed in for Card1.
            byte[] baseBlock = new byte[512];
            new byte[] { 0x40, 0x01, 0xA0, 0x00 }.CopyTo(baseBlock, 0x17);
            sized.Write(DeviceKind.ReceivingCard, 0, 0, 0, 0x02000000, baseBlock);
            var adjust = new AdjustParamter { IsRotate = true, RatateValue = 90, IsOpenLight = true, OpenOrClose = false };

            bool sent = WithWindow(h =>
            {
                // This proxy on the separate store serves only to read the card's size; the
                // helper's own proxy on DeviceStore.Instance does the later writes.
                h.GetAdjustPara(new LCTServerMessageProxy(sized), Link, new List<ILEDDisplayInfo>(), adjust, new List<ScanBoardPosition> { Card0 }, new ScanBoardProperty(), out List<NcpArgsAdjustModel> list);
                Assert.Equal(new uint[] { 0x0200009B, 0x02000017, 0x01000012, 0x02000099 }, list.Select(a => a.registerAddress));
                // Card 1 is not on that link: its read fails, and the size handed in is kept.
                h.GetAdjustPara(new LCTServerMessageProxy(sized), Link, new List<ILEDDisplayInfo>(), adjust, new List<ScanBoardPosition> { Card1 }, new ScanBoardProperty { Width = 320, Height = 160 }, out List<NcpArgsAdjustModel> unread);
                // The second entry is register 0x02000017, built from the ScanBoardProperty
                // because the read failed.
                Assert.Equal(new byte[] { 0x40, 0x01, 0xA0, 0x00 }, unread[1].registerData);
                // Card0's list is sent to Card1 on a worker thread while the test's thread pumps
                // the progress window.
                return h.SendArgsAdjustToScanner(new List<ScanBoardPosition> { Card1 }, list);
            }, true);

            Assert.True(sent);
            Assert.Equal(new byte[] { 1 }, Read(Card1, 0x0200009B, 1));
            Assert.Equal(new byte[] { 0x40, 0x01, 0xA0, 0x00 }, Read(Card1, 0x02000017, 4));
            Assert.Equal(new byte[] { 0x01 }, Read(Card1, 0x01000012, 1));
            Assert.Equal(new byte[] { 0xFE }, Read(Card1, 0x02000099, 1));
            // Card0 was only read, and only in the separate store, so its register in
            // DeviceStore.Instance is still zero.
            Assert.Equal(new byte[4], Read(Card0, 0x02000017, 4));
            Assert.True(NcpArgsAdjustHelper.ScannerFactSolidSend(_proxy, Link, Card1));
            Assert.Equal(new byte[] { 0xFE }, Read(Card1, 0x01000011, 1));
        }

        [Fact]
        public void GetNcpFileVersion_CompareVerScBd_AndScanningAllCards()
        {
            var helper = new NcpSendHelper(_proxy, Link);
            Assert.True(helper.GetNcpFileVersion(Package(new byte[8], new byte[8]), out List<VersionItem> versions));
            // Versions come back in Package.xml's order, FPGA then MCU.
            Assert.Equal(new[] { "4.6.1.0", "3.2.1B.A" }, versions.Select(v => v.VersionName));

            Write(Card0, AddressMapping.Scanner_FPGAProgramInfoAddr, Info("Cabinet A", 4, 6, 1, 0));
            Write(Card0, AddressMapping.Scanner_McuProgramInfoAddr, Info("Cabinet A", 0x03, 0x02, 0x1B, 0x0A));
            // Both program-info blocks carry the package's versions and remark, so they match;
            // raising only the MCU's first field from 3 to 4 makes the comparison fail.
            Assert.True(helper.CompareVerScBd(new List<ScanBoardPosition> { Card0 }, versions));
            Write(Card0, AddressMapping.Scanner_McuProgramInfoAddr, Info("Cabinet A", 0x04, 0x02, 0x1B, 0x0A));
            Assert.False(helper.CompareVerScBd(new List<ScanBoardPosition> { Card0 }, versions));

            // Port 1 of sending card 0 has a link; both cards report the same ID.
            DeviceStore.Instance.Write(DeviceKind.SendingCard, 0, 0, 0, 0x0200001F, new byte[] { 0x01 });
            // Address 0 of each card holds 0x34, 0x12, which reads back as ID 0x1234, low byte
            // first.
            Write(Card0, 0, new byte[] { 0x34, 0x12 });
            Write(Card1, 0, new byte[] { 0x34, 0x12 });
            Assert.True(helper.SenderAllSendNew());
            Assert.Equal(new[] { 0x1234, 0x1234 }, helper.ScannerIdList);
            // Only Card0 had an FPGA info block written, so Card1's all-zero block reads as
            // V0.0.0.0.
            Assert.Equal(new[] { "V4.6.1.0", "V0.0.0.0" }, helper.ScannVersionInfo.Select(v => v.FpgaVersion));
            Assert.Equal(Card0, helper.FisrstAliveAddr);
        }

        [Fact]
        public void AnUpdateReportingItsStart_GoesOnToComplete()
        {
            // The update's worker reports its steps while the window ProgramUpdate opens is up.
            MethodInfo report = typeof(NcpSendHelper).GetMethod("HardwareUpdateResultCallBack", BindingFlags.NonPublic | BindingFlags.Instance);
            bool done = false;
            var ui = new Thread(() => done = WithWindow(h =>
            {
                // The steps are reported from a worker while ProcessFrmShow holds the window
                // thread. WithWindow returns only after ProcessFrmShow returns, so the join below
                // succeeds only if the reported steps let ProcessFrmShow return.
                Task steps = Task.Run(() =>
                {
                    foreach (var step in new[] { StepResultType.StartUpdate, StepResultType.Complete })
                        report.Invoke(h, new object[] { new StepResultBase { StepResultType = step } });
                });
                h.ProcessFrmShow(ShowType.Show, "");
                return steps.Wait(30000);
            })) { IsBackground = true };
            ui.Start();
            // The window runs on a thread of its own, so a hang fails the test after 30 s.
            Assert.True(ui.Join(30000) && done);
        }

        /// <summary>A link whose service has gone: each write throws.</summary>
        private sealed class GoneLink : LCTServerMessageProxy, ILCTServerBaseProxy
        {
            /// <summary>
            /// The explicit interface implementation makes every write through ILCTServerBaseProxy
            /// throw, whatever the base class does.
            /// </summary>
            bool ILCTServerBaseProxy.SendRequestWriteData(PackageRequestWriteData request) => throw new IOException("the link service has gone");
        }

        [Fact]
        public void ABinSendWhoseLinkThrows_FailsInsteadOfWaitingForever()
        {
            string bin = Save("cabinet.bin", Pattern(300, 3));
            // Starts as null so a thread that never returns is told apart from a send that
            // returned false; Assert.False fails on null.
            bool? sent = null;
            // The send runs over the throwing proxy on a thread of its own, so a send that waits
            // for an answer shows up as a failed join.
            var ui = new Thread(() => sent = WithWindow(h => h.SendIntelligentNCPBinFileToScanner(new List<ScanBoardPosition> { Card0 }, bin), proxy: new GoneLink())) { IsBackground = true };
            ui.Start();
            Assert.True(ui.Join(30000));
            Assert.False(sent);
        }
    }
}
