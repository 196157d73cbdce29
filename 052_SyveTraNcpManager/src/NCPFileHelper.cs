using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nova.Equipment.Protocol.TGProtocol;
using SyveTra.GigabitSystem.Common;
using SyveTra.GigabitSystem.HWConfigAccessor;
using SyveTra.GigabitSystem.PollingScannerRegister;
using SyveTra.Message.Client;
using SyveTra.Message.Server;

namespace SyveTra.Ncp.Manager
{
    /// <summary>
    /// Sends the files of an NCP package and register values to receiving cards. A cabinet or mode
    /// bin is the image of the card's cabinet area (from AddressMapping.NcpCabinetInfoAddr on) and
    /// goes out in packages of PackageSize bytes; a mode bin leaves the cabinet ID as the card has it.
    /// </summary>
    public static class NCPFileHelper
    {
        private const int PackageSize = 1024;

        /// <summary>What a mode bin does not write: a mode changes how the cabinet shows, not which cabinet it is.</summary>
        private static readonly List<ModeNoneWriteAddressModel> ModeNoneWriteAddress = new List<ModeNoneWriteAddressModel>
        {
            new ModeNoneWriteAddressModel
            {
                addrDescription = "cabinet ID",
                startAddr = AddressMapping.NcpCabinetIDAddr,
                endAddr = AddressMapping.NcpCabinetIDAddr + AddressMapping.ScannerCabinetIDOccupancy - 1
            }
        };

        /// <summary>The card a broadcast sending-card address last resolved to.</summary>
        public static ScanBoardPosition BoardPosition_sendr { get; set; }

        /// <summary>The card a broadcast port address last resolved to.</summary>
        public static ScanBoardPosition BoardPosition_port { get; set; }

        /// <summary>The cards GetScannerAddrAllAndSendConfigArray last found.</summary>
        public static List<ScanBoardPosition> ScannerAddrAll { get; } = new List<ScanBoardPosition>();

        /// <summary>The screen's first receiving card when it answers; null when it does not (or the screen has none).</summary>
        public static PollingScannerRegisterAccessor.PackInfo GetAliveScan(ILCTServerBaseProxy serverProxy, string portName, ILEDDisplayInfo ledDisplayInfo)
        {
            ScanBoardRegionInfo first;
            if (ledDisplayInfo == null || !ledDisplayInfo.GetFirstScanBoardInList(out first))
            {
                return null;
            }
            return new PollingScannerRegisterAccessor(serverProxy).PollScanner(portName, first.SenderIndex, first.PortIndex, first.ConnectIndex);
        }

        /// <summary>Sends a cabinet bin (or, isMode, a mode bin) to the card at position; false when a package failed.</summary>
        public static bool ScannerBinFileSend(bool isMode, ILCTServerBaseProxy serverProxy, string portName, ScanBoardPosition position, byte[] binArray)
        {
            if (binArray == null || binArray.Length == 0)
            {
                return false;
            }
            string tag = isMode ? "SendModeBin" : "SendCabinetBin";
            return MakeSendPackages(binArray, isMode ? ModeNoneWriteAddress : new List<ModeNoneWriteAddressModel>())
                .All(p => CommonMarsTransportOperate.CommonSendCommand(serverProxy, portName, DeviceTypes.Receiver, position, (int)p.sendAddr, tag, p.date));
        }

        /// <summary>
        /// Finds the receiving cards that answer under position, whose parts may be broadcast
        /// (every sending card of the link, every output port with a link, the cards of a port up
        /// to the first that does not answer), and keeps them in ScannerAddrAll. Unless onlyGetAddr,
        /// configArray is then sent to each of them as ScannerBinFileSend does. False when no card
        /// answered or a send failed.
        /// </summary>
        public static bool GetScannerAddrAllAndSendConfigArray(bool isMode, ILCTServerBaseProxy serverProxy, string portName,
            ScanBoardPosition position, byte[] configArray, bool onlyGetAddr)
        {
            ScannerAddrAll.Clear();
            var accessor = new PollingScannerRegisterAccessor(serverProxy);
            EquipmentInfo equipment;
            List<int> senders = (byte)position.SenderIndex != SystemAddress.SENDER_BROADCAST_ADDRESS ? new List<int> { position.SenderIndex }
                : Enumerable.Range(0, serverProxy.EquipmentTable.TryGetValue(portName, out equipment) ? equipment.EquipTypeCount : 0).ToList();
            bool allCards = (ushort)position.ScanBdIndex == SystemAddress.SCANBOARD_BROADCAST_ADDRESS;
            foreach (int sender in senders)
            {
                var ports = new List<int> { position.PortIndex };
                if ((byte)position.PortIndex == SystemAddress.PORT_BROADCAST_ADDRESS)
                {
                    ports.Clear();
                    new SenderPortLinkStatusAccessor(serverProxy).GetSenderPortLinkStateByComSenderIndex(portName, sender,
                        status => ports.AddRange(Enumerable.Range(0, status[0].LinkList.Count).Where(i => status[0].LinkList[i])));
                }
                foreach (int port in ports)
                {
                    for (int card = allCards ? 0 : position.ScanBdIndex; card < SystemAddress.SCANBOARD_BROADCAST_ADDRESS; card++)
                    {
                        if (accessor.PollScanner(portName, (byte)sender, (byte)port, (ushort)card) == null)
                        {
                            break;
                        }
                        ScannerAddrAll.Add(new ScanBoardPosition { SenderIndex = sender, PortIndex = port, ScanBdIndex = card });
                        if (!allCards)
                        {
                            break;
                        }
                    }
                }
            }
            return ScannerAddrAll.Count > 0
                && (onlyGetAddr || ScannerAddrAll.All(p => ScannerBinFileSend(isMode, serverProxy, portName, p, configArray)));
        }

        /// <summary>
        /// Writes dataLength bytes of registerData, from offset on, at registerAddress of the card,
        /// waiting up to waitTimelong milliseconds (3 s when 0) for its answer, and tries again up to
        /// retryTimes times when it fails.
        /// </summary>
        public static bool WriteParamFromScanBorad(ILCTServerBaseProxy serverProxy, string portName, byte senderIndex, byte portIndex,
            ushort scanBdIndex, uint registerAddress, byte[] registerData, int dataLength, int offset, int waitTimelong, int retryTimes)
        {
            byte[] data = new byte[dataLength];
            Array.Copy(registerData, offset, data, 0, dataLength);
            var position = new ScanBoardPosition { SenderIndex = senderIndex, PortIndex = portIndex, ScanBdIndex = scanBdIndex };
            for (int attempt = 0; attempt <= retryTimes; attempt++)
            {
                if (CommonMarsTransportOperate.CommonSendCommand(serverProxy, portName, DeviceTypes.Receiver, position,
                    (int)registerAddress, "WriteParamFromScanBorad", data, waitTimelong))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>As WriteParamFromScanBorad, with the content of a file from offset on; false when there is no such file.</summary>
        public static bool WriteParamFromScanBorad_File(ILCTServerBaseProxy serverProxy, string portName, byte senderIndex, byte portIndex,
            ushort scanBdIndex, uint registerAddress, string filePath, int offset, int waitTimelong, int retryTimes)
        {
            if (!File.Exists(filePath))
            {
                return false;
            }
            byte[] fileData = File.ReadAllBytes(filePath);
            return WriteParamFromScanBorad(serverProxy, portName, senderIndex, portIndex, scanBdIndex, registerAddress,
                fileData, fileData.Length - offset, offset, waitTimelong, retryTimes);
        }

        /// <summary>The packages of a bin: runs of at most PackageSize bytes, none of them at an address not to write.</summary>
        private static List<ModeSendPackageModel> MakeSendPackages(byte[] binArray, List<ModeNoneWriteAddressModel> noneWriteAddress)
        {
            var packages = new List<ModeSendPackageModel>();
            int start = 0;
            for (int i = 0; i <= binArray.Length; i++)
            {
                uint addr = AddressMapping.NcpCabinetInfoAddr + (uint)i;
                bool noneWrite = noneWriteAddress.Any(n => addr >= n.startAddr && addr < n.startAddr + (uint)n.addrLong);
                if (i < binArray.Length && !noneWrite && i - start < PackageSize)
                {
                    continue;
                }
                if (i > start)
                {
                    packages.Add(new ModeSendPackageModel
                    {
                        sendAddr = AddressMapping.NcpCabinetInfoAddr + (uint)start,
                        date = binArray.Skip(start).Take(i - start).ToArray()
                    });
                }
                start = noneWrite ? i + 1 : i;
            }
            return packages;
        }
    }
}
