using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Nova.Message.Common;
using ScanBoardConfig;
using Stubs.Device;
using SyveTra.GigabitSystem.Common;
using SyveTra.Message.Client;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>Tests that use the stand-in device share its one store, so they run one at a time.</summary>
    [CollectionDefinition("Device", DisableParallelization = true)]
    public class DeviceCollection
    {
    }

    /// <summary>
    /// Shares the "Device" collection, which runs its tests one at a time over the one DeviceStore.
    /// </summary>
    [Collection("Device")]
    public class ScanBoardConfigTests
    {
        /// <summary>Passes requests on to the stand-in proxy and keeps them, to see the timeouts asked for.</summary>
        private class KeepingProxy : ILCTServerBaseProxy
        {
            /// <summary>
            /// Holds the read requests in the order sent, so tests can check the timeout of each
            /// block read.
            /// </summary>
            public readonly List<PackageRequestReadData> Sent = new List<PackageRequestReadData>();
            private readonly LCTServerMessageProxy _proxy = new LCTServerMessageProxy();

            public Dictionary<string, SyveTra.Message.Server.EquipmentInfo> EquipmentTable => _proxy.EquipmentTable;

            public bool SendRequestReadData(PackageRequestReadData request)
            {
                Sent.Add(request);
                return _proxy.SendRequestReadData(request);
            }

            public bool SendRequestWriteData(PackageRequestWriteData request) => _proxy.SendRequestWriteData(request);

            public bool SendRequestWriteFile(PackageRequestWriteFile request) => _proxy.SendRequestWriteFile(request);

            public bool SendRequestReadFile(PackageRequestReadFile request) => _proxy.SendRequestReadFile(request);

            public bool SendEndRequestSpecialPacke(SpecialPackageRequest request, out int rtn) => _proxy.SendEndRequestSpecialPacke(request, out rtn);

            public event ConnectEquipmentEventHandler CompleteConnectEquipment;

            public event NotifyRegisterErrEventHandler NotifyRegisterErrEvent;

            public event EventHandler EquipmentChangeEvent;
        }

        /// <summary>
        /// Sender 1, port 2, scan 3 must match the indices of the card added to the store for the
        /// copy to find it.
        /// </summary>
        private static readonly ScannerAddr Card = new ScannerAddr { PortName = "COM1", SenderIndex = 1, PortIndex = 2, ScanIndex = 3 };

        private static byte[] Pattern(int length, int seed)
        {
            // The byte values wrap at 256. The seed makes each block's content differ, so a
            // swapped block fails the compare.
            return Enumerable.Range(0, length).Select(i => (byte)(i * 7 + seed)).ToArray();
        }

        private static ReasultCallBack Run(Action<Action<ReasultCallBack>> job)
        {
            // Defaults to ServerError so a job that never calls back is caught. The callback must
            // run before the job returns, because the result is read straight after.
            ReasultCallBack result = ReasultCallBack.ServerError;
            job(r => result = r);
            return result;
        }

        [Fact]
        public void CopyAllScannerParameter_WritesWhatTheCardHoldsToAnRccbFile()
        {
            DeviceStore store = DeviceStore.Instance;
            store.Clear();
            store.AddDevice(DeviceKind.ReceivingCard, 1, 2, 3);
            // Base block: timing block 4096 bytes (29-30); bit 0 of 33 on and its high nibble 0, so
            // the display block (byte 34 x 4096 x byte 13 x 2 = 8192 bytes) and the 4096-byte 0x03004000 block are read.
            byte[] baseBlock = Pattern(512, 1);
            // Bytes 29..30 hold 0x1000 = 4096, low byte first.
            baseBlock[29] = 0x00;
            baseBlock[30] = 0x10;
            baseBlock[33] = 0x01;
            baseBlock[34] = 1;
            baseBlock[13] = 1;
            baseBlock[251] = 0x00;
            store.Write(DeviceKind.ReceivingCard, 1, 2, 3, 0x02000000, baseBlock);
            byte[] timing = Pattern(4096, 5);
            store.Write(DeviceKind.ReceivingCard, 1, 2, 3, 0x03000000, timing);
            string path = Path.Combine(Path.GetTempPath(), "ScanBoardConfigTests.rccb");

            var proxy = new KeepingProxy();
            Assert.Equal(ReasultCallBack.Success, Run(cb => ScannerConfigManager.CopyAllScannerParameter(proxy, Card, path, cb)));

            byte[] file = File.ReadAllBytes(path);
            Assert.Equal("RCCB", System.Text.Encoding.ASCII.GetString(file, 0, 4));
            // Offset 4 holds the whole file length. Offset 8 holds the checksum.
            Assert.Equal(file.Length, BitConverter.ToInt32(file, 4));
            // The checksum starts at 0x5555 and adds every byte after the 64-byte header, wrapping
            // at 16 bits.
            ushort sum = 0x5555;
            for (int i = 64; i < file.Length; i++)
                sum += file[i];
            Assert.Equal(sum, BitConverter.ToUInt16(file, 8));
            // Records in order: address and data as the card holds them, the one-byte 0x01000012 last.
            var records = new List<(uint Addr, byte[] Data)>();
            // Each record starts with its own total length. The address is at +6, the data length
            // at +10, and the data at +32.
            for (int at = 64; at < file.Length; at += BitConverter.ToInt32(file, at))
                records.Add((BitConverter.ToUInt32(file, at + 6), file.Skip(at + 32).Take(BitConverter.ToInt32(file, at + 10)).ToArray()));
            Assert.Equal(new uint[] { 0x02000000, 0x03000000, 0x04000000, 0x03004000, 0x05000000, 0x06000000, 0x0E000000,
                0x0F000000, 0x10000000, 0x1A000000, 0x03000800, 0x1B000000, 0x28000000, 0x03002000, 0x01000012 },
                records.Select(r => r.Addr).ToArray());
            Assert.Equal(baseBlock, records[0].Data);
            Assert.Equal(timing, records[1].Data);
            Assert.Equal(8192, records[2].Data.Length);
            Assert.Equal(new byte[1], records[14].Data);
            // The variable blocks wait 200 ms a 256 bytes, at least 3000 ms.
            Assert.Equal(new[] { 3200, 6400, 3200 }, proxy.Sent.Skip(1).Take(3).Select(r => r.Timeout).ToArray());
        }

        [Fact]
        public void RecoveryScannerParameter_CardThatAnswersNothing_GivesReadScannerErrorAndNoFile()
        {
            DeviceStore.Instance.Clear();
            // The card sits at scan index 4 while Card addresses 3, so the recovery read gets no
            // answer.
            DeviceStore.Instance.AddDevice(DeviceKind.ReceivingCard, 1, 2, 4);
            string path = Path.Combine(Path.GetTempPath(), "ScanBoardConfigTests.absent.rccb");
            // The file is deleted first so that File.Exists below shows the failed recovery wrote
            // nothing.
            File.Delete(path);

            Assert.Equal(ReasultCallBack.ReadScannerError,
                Run(cb => ScannerConfigManager.RecoveryScannerParameter(new LCTServerMessageProxy(), Card, path, cb)));
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void ReadsTheShippedPackageDescriptionAndCardModelList()
        {
            // The program folder's Config\ (ConfiginfoFile.ProgramDataPath in the program; the test host runs elsewhere).
            string config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config") + "\\";
            Assert.True(ConfiginfoFile.ReadFromConfigFile(config + "ScanBoardPackage.xml", out DataPackage package));
            Assert.Equal(DeviceTypes.Receiver, package.DeviceTypes);
            Assert.Equal("EnterUpgrade", package.BeforeStartCmd.CommandConfig.Single().CmdName);
            Assert.Equal(0x08000000, package.FileInfoList.Single().Address);

            Assert.True(ConfiginfoFile.ReadScanBordInfoFromFile(config + "ScanBordInfo.xml", out List<ScanBordInfo> models));
            Assert.Equal(1, models.Single().ModuleID);

            // A missing file gives false and a null package.
            Assert.False(ConfiginfoFile.ReadFromConfigFile(config + "NoSuchPackage.xml", out package));
            Assert.Null(package);
        }
    }
}
