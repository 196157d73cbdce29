/*
 * Runs one version scan on a background thread. ReadAll picks the sending cards and ports to visit
 * from the flags and the link's EquipmentInfo, and ReadSender and ReadCard turn each program block
 * into VersionItems. Every single read goes through Read, which blocks until the server's callback
 * or a timeout. The settable properties are read while the thread runs, so set them before
 * ReadVersionInformation. All three events fire on that worker thread, so a form must marshal
 * before touching its controls.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using Nova.Equipment.Protocol.TGProtocol;
using Nova.Message.Common;
using SyveTra.GigabitSystem.Common;
using SyveTra.Message.Client;
using SyveTra.Message.Server;

namespace SyveTra.GigabitSystem.VersionInformation
{
    /// <summary>
    /// Reads the program versions on one link through the LCT server: of each sending card (MCU,
    /// and FPGA when asked) and of the cards on its output ports (receiving-card FPGA and MCU, the
    /// 3D emitter a card drives, and the module MCUs when asked). Refresh-all reads every sending
    /// card the link has and every card along each port until one does not answer; otherwise the
    /// one card at SenderAddr, PortAddr, ScanderAddr. The reads run on a worker thread: each read
    /// is reported by ReadPositionInfoEvent, the versions of each sending card by
    /// ReadVersionResEvent, the end by OnCompletedReadAllResultEvent.
    /// </summary>
    public class HWVersionInfoRead
    {
        /// <summary>
        /// Station byte sent with each request; the same value as
        /// ControlerStationId.LedControlSystem.
        /// </summary>
        private const byte LedControlSystem = 254;
        /// <summary>
        /// Device-type bytes: 0 addresses a sending card, 1 a receiving card (ScanType.ScanCard is
        /// also 1).
        /// </summary>
        private const byte SenderDevice = 0;
        private const byte ScannerDevice = 1;
        /// <summary>
        /// Timeout handed to the server with each request; Read waits twice this long for the
        /// callback, so a card that never answers costs up to two seconds per read.
        /// </summary>
        private const int ReadTimeout = 1000;

        private readonly ILCTServerBaseProxy _serverProxy;

        public HWVersionInfoRead(ILCTServerBaseProxy serverProxy)
        {
            _serverProxy = serverProxy;
        }

        /// <summary>
        /// Raised once per sending card after all its ports are read, even when none of its reads
        /// answered and the batch is empty.
        /// </summary>
        public event ReadVersionResEventHandler ReadVersionResEvent;

        public event ReadHWProstionInfoEventHander ReadPositionInfoEvent;

        /// <summary>
        /// Raised at the end of every run, also when the link is not in EquipmentTable and nothing
        /// was read.
        /// </summary>
        public event CompletedMcuResultEventHandler OnCompletedReadAllResultEvent;

        /// <summary>An asynchronous controller: no output port can be picked, so every port is read.</summary>
        public bool IsAsynchronous { get; set; }

        /// <summary>
        /// Zero-based place of the single card to read; with IsRefreshAll set, SenderAddr, PortAddr
        /// and ScanderAddr are all ignored.
        /// </summary>
        public byte SenderAddr { get; set; }

        public byte PortAddr { get; set; }

        public ushort ScanderAddr { get; set; }

        public bool IsRefreshAll { get; set; }

        public bool IsReadModuleMCUFile { get; set; }

        public bool IsReadSenderFPGAVersionInfo { get; set; }

        public NSCardType nSCardType { get; set; }

        /// <summary>Starts reading the versions on the link portName; the results come through the events.</summary>
        public void ReadVersionInformation(string portName)
        {
            // Returns at once; each call starts its own background thread, so two calls in a row
            // scan side by side and their events interleave.
            new Thread(() => ReadAll(portName)) { IsBackground = true }.Start();
        }

        private void ReadAll(string portName)
        {
            EquipmentInfo equipment;
            // An unknown link reads nothing but still falls through to the completion event.
            if (_serverProxy.EquipmentTable.TryGetValue(portName, out equipment))
            {
                int firstSender = IsRefreshAll ? 0 : SenderAddr;
                // Example: EquipTypeCount 3 gives senders 0 to 2; a count of 0 gives lastSender -1
                // and the loop does not run.
                int lastSender = IsRefreshAll ? equipment.EquipTypeCount - 1 : SenderAddr;
                bool allPorts = IsRefreshAll || IsAsynchronous;
                // Every port when refreshing all or asynchronous, otherwise only PortAddr: with
                // PortAddr 2 the port loop runs from 2 while port < 3, once.
                int portCount = allPorts ? CustomTransform.GetPortNumber(equipment.ModuleID) : PortAddr + 1;
                for (int sender = firstSender; sender <= lastSender; sender++)
                {
                    VersionCont cont = new VersionCont();
                    ReadSender(portName, (byte)sender, cont);
                    for (int port = allPorts ? 0 : PortAddr; port < portCount; port++)
                    {
                        if (IsRefreshAll)
                        {
                            // The loop body is empty: the condition reads card 0, 1, 2 and so on,
                            // and the first card that does not answer ends the port, so any card
                            // beyond a gap is not read.
                            for (ushort card = 0; ReadCard(portName, (byte)sender, (byte)port, card, false, cont); card++)
                            {
                            }
                        }
                        else
                        {
                            // Misses are reported only when one port was chosen; in asynchronous
                            // mode a missing card on the other ports stays silent.
                            ReadCard(portName, (byte)sender, (byte)port, ScanderAddr, !allPorts, cont);
                        }
                    }
                    ReadVersionResEvent?.Invoke(new SenderInfo { SenderIndex = (byte)sender }, cont);
                }
            }
            OnCompletedReadAllResultEvent?.Invoke(this, new CompletedMcuResultEventArgs());
        }

        private void ReadSender(string portName, byte sender, VersionCont cont)
        {
            byte[] mcu = Read(portName, SenderDevice, sender, 0, 0, AddressMapping.Sender_McuProgramInfoAddr, AddressMapping.ProgramInfoOccupancy);
            // Sending-card reads report port 0 and card 0; a failed read is still reported, while
            // AddProgram skips the null block.
            Report(CardPositionInfo.ReadProgramType.ReadSenderMCU, sender, 0, 0, mcu != null);
            AddProgram(cont, mcu, EVersionType.SenderMCU, sender, 0, 0);
            if (IsReadSenderFPGAVersionInfo)
            {
                byte[] fpga = Read(portName, SenderDevice, sender, 0, 0, AddressMapping.Sender_FPGAProgramInfoAddr, AddressMapping.ProgramInfoOccupancy);
                AddProgram(cont, fpga, EVersionType.SenderFPGA, sender, 0, 0);
            }
        }

        /// <summary>
        /// Reads one card on a port; false when it does not answer (reported only when reportMissing).
        /// A 3D block that is all zeros means the card drives no emitter.
        /// </summary>
        private bool ReadCard(string portName, byte sender, byte port, ushort card, bool reportMissing, VersionCont cont)
        {
            byte[] fpga = Read(portName, ScannerDevice, sender, port, card, AddressMapping.Scanner_FPGAProgramInfoAddr, AddressMapping.Scanner_FPGAProgramInfoOccupancy);
            // The FPGA block decides whether the card is there: on a miss no MCU, 3D or module
            // read is tried.
            if (fpga != null || reportMissing)
            {
                Report(CardPositionInfo.ReadProgramType.ReadScanerFPGA, sender, port, card, fpga != null);
            }
            if (fpga == null)
            {
                return false;
            }
            AddProgram(cont, fpga, EVersionType.ScanFPGA, sender, port, card);
            byte[] mcu = Read(portName, ScannerDevice, sender, port, card, AddressMapping.Scanner_McuProgramInfoAddr, AddressMapping.Scanner_McuProgramInfoOccupancy);
            Report(CardPositionInfo.ReadProgramType.ReadScanerMCU, sender, port, card, mcu != null);
            AddProgram(cont, mcu, EVersionType.ScanMCU, sender, port, card);
            // 3D reads are reported only when they answer with a non-zero block; failures are
            // silent.
            Read3D(portName, sender, port, card, AddressMapping.Sender3D_FPGAProgramInfoAddr, EVersionType.Sender3DFPGA, CardPositionInfo.ReadProgramType.ReadSender3DFPGA, cont);
            Read3D(portName, sender, port, card, AddressMapping.Sender3D_McuProgramInfoAddr, EVersionType.Sender3DMCU, CardPositionInfo.ReadProgramType.ReadSender3DMCU, cont);
            if (IsReadModuleMCUFile)
            {
                ReadModules(portName, sender, port, card, cont);
            }
            return true;
        }

        private void Read3D(string portName, byte sender, byte port, ushort card, uint address, EVersionType type, CardPositionInfo.ReadProgramType readType, VersionCont cont)
        {
            byte[] block = Read(portName, ScannerDevice, sender, port, card, address, AddressMapping.ProgramInfoOccupancy);
            if (block != null && block.Any(b => b != 0))
            {
                Report(readType, sender, port, card, true);
                AddProgram(cont, block, type, sender, port, card);
            }
        }

        private void ReadModules(string portName, byte sender, byte port, ushort card, VersionCont cont)
        {
            byte[] block = Read(portName, ScannerDevice, sender, port, card, AddressMapping.Scanner_ModuleMcuInfoAddr, AddressMapping.ProgramInfoOccupancy);
            Report(CardPositionInfo.ReadProgramType.ReadModuleMCU, sender, port, card, block != null);
            if (block == null)
            {
                return;
            }
            // Module block layout as read here: byte 0 is the bus count, byte 1 the modules per
            // bus, then four version bytes per module from offset 4.
            int perBus = block[1];
            // The cap keeps every entry inside the block: 2 buses of 3 in a 512-byte block give
            // min(6, 127) = 6 entries at offsets 4 to 24; perBus 0 gives 0 entries, so the
            // divisions below never run.
            int count = Math.Min(block[0] * perBus, (block.Length - 4) / 4);
            for (int i = 0; i < count; i++)
            {
                VersionItem item = NewItem(EVersionType.ModuleMcu, sender, port, card);
                item.VersionName = FormatVersion(block, 4 + i * 4);
                item.BusIndex = i / perBus;
                item.PerNumberIndex = i % perBus;
                cont.VersionList.Add(item);
            }
        }

        private static void AddProgram(VersionCont cont, byte[] block, EVersionType type, byte sender, byte port, ushort card)
        {
            if (block == null)
            {
                return;
            }
            VersionItem item = NewItem(type, sender, port, card);
            // Version fields sit at offset 4 and a 122-byte remark from offset 8, so the block
            // must be at least 130 bytes long; trailing NULs are trimmed from the remark.
            item.VersionName = FormatVersion(block, 4);
            item.Remark = Encoding.UTF8.GetString(block, 8, 122).Trim('\0');
            cont.VersionList.Add(item);
        }

        private static VersionItem NewItem(EVersionType type, byte sender, byte port, ushort card)
        {
            // Names are one-based: sender 0, port 1, card 4 become "1", "2", "5".
            return new VersionItem
            {
                VersionType = type,
                SendName = (sender + 1).ToString(),
                NetName = (port + 1).ToString(),
                ScannerName = (card + 1).ToString(),
            };
        }

        /// <summary>Four version fields, lowest first, in hex joined by dots: 03 02 1B 0A gives "3.2.1B.A".</summary>
        private static string FormatVersion(byte[] block, int offset)
        {
            return string.Join(".", block.Skip(offset).Take(4).Select(b => b.ToString("X")));
        }

        private void Report(CardPositionInfo.ReadProgramType type, byte sender, byte port, ushort card, bool success)
        {
            // Listeners run on the worker thread before the next read starts, so a slow handler
            // delays the scan.
            ReadPositionInfoEvent?.Invoke(this, new CardPositionInfo
            {
                ReadType = type,
                SenderCardIndex = sender,
                PortIndex = port,
                ConnectIndex = card,
                IsReadSuccess = success,
            });
        }

        /// <summary>Reads length bytes at address and waits for the answer; null when none came whole.</summary>
        private byte[] Read(string portName, byte deviceType, byte sender, byte port, ushort card, uint address, int length)
        {
            byte[] data = null;
            ManualResetEvent done = new ManualResetEvent(false);
            // The address goes as two 16-bit halves: 0x03002000 is sent as 0x0300 and 0x2000.
            PackageRequestReadData request = new PackageRequestReadData(portName, LedControlSystem, sender, deviceType, port, card,
                (ushort)(address >> 16), (ushort)address, PackageBase.DoNothingWhenTimeoutOrError, ReadTimeout, "ReadVersion", length,
                null, (s, e) =>
                {
                    PackageRequestReadData answer = (PackageRequestReadData)e.Request;
                    // Only a successful answer of exactly the length asked fills data; any other
                    // answer still sets done, so Read returns null without waiting out the
                    // timeout.
                    if (answer.PackResult == PackageResults.Successful && answer.Data != null && answer.Data.Length == length)
                    {
                        data = answer.Data;
                    }
                    done.Set();
                });
            // Null when SendRequestReadData returns false or no callback comes within two
            // timeouts; a callback arriving later only writes the local of a finished call.
            if (!_serverProxy.SendRequestReadData(request) || !done.WaitOne(ReadTimeout * 2))
            {
                return null;
            }
            return data;
        }
    }
}
