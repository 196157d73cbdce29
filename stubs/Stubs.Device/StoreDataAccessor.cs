// Stand-in for the receiving-card protocol libraries' data accessors (the front end through which
// the program sends packets to the cards and reads them back): here every packet is applied to
// the stand-in device, DeviceStore, at its address. ThirdGenProtocolLib.DataAccessor maps a
// third-generation packet by its card address, FourthGenProtocolLib.DataAccessor a
// fourth-generation packet by tag and offset; a bin (a bundle of packets merged into one file)
// is applied record by record.
using System;
using System.Collections.Generic;
using System.Linq;
using FourthGenProtocolLib;
using ProtocalLibComomon;
using SI.ControllerMode.Equipment;
using ThirdGenProtocolLib;

namespace Stubs.Device
{
    public abstract class StoreDataAccessor : IDataAccessor
    {
        /// <summary>
        /// Where a fourth-generation packet lands in a card's 32-bit address space: 0xF000_0000,
        /// the tag in bits 16-27 and the offset in bits 0-15 (an offset of -1, the whole block,
        /// is offset 0). Third-generation addresses stay below 0xF000_0000.
        /// </summary>
        public const uint V4Base = 0xF0000000;

        private const ushort V3BinCommand = 0x03E9;
        private const ushort V4BinCommand = 0x03EA;
        private const ushort BinCrcSeed = 0x5555;

        protected StoreDataAccessor(DeviceStore store)
        {
            Store = store;
        }

        public DeviceStore Store { get; }

        public static uint V4Address(uint tag, int offset)
        {
            return V4Base | ((tag & 0x0FFF) << 16) | (uint)(offset < 0 ? 0 : offset & 0xFFFF);
        }

        /// <summary>The card address of a packet and its data (null for a packet this accessor does not take).</summary>
        protected static bool TryGetWrite(IPackage package, out uint address, out byte[] data)
        {
            switch (package)
            {
                case PackageRequestV3 v3:
                    address = v3.ScanboardAddr;
                    data = v3.DataThree;
                    return data != null;
                case PackageRequestV4 v4:
                    address = V4Address(v4.TagAddr, v4.Offset);
                    data = v4.DataFour;
                    return data != null;
                default:
                    address = 0;
                    data = null;
                    return false;
            }
        }

        protected static bool TryGetRead(IPackage package, out uint address, out int length)
        {
            switch (package)
            {
                case PackageRequestV3 v3:
                    address = v3.ScanboardAddr;
                    length = v3.Length;
                    return true;
                case PackageRequestV4 v4:
                    address = V4Address(v4.TagAddr, v4.Offset);
                    length = v4.Length;
                    return true;
                default:
                    address = 0;
                    length = 0;
                    return false;
            }
        }

        public PackageResult SendData(IPackage package)
        {
            return SendData(package, true, null, false);
        }

        public PackageReadResult ReadData(IPackage package)
        {
            return ReadData(package, true, null);
        }

        public PackageResult SendData(IPackage package, bool isPublicDevice = true, List<AbstractEquipment> listEquipment = null,
            bool isBroadcast = false, int clientTimeout = 30000, bool isWaitResult = true)
        {
            uint address;
            byte[] data;
            if (!TryGetWrite(package, out address, out data))
            {
                return PackageResult.NotParam;
            }
            return Write(Targets(isPublicDevice, listEquipment, isBroadcast), address, data);
        }

        public PackageReadResult ReadData(IPackage package, bool isPublicDevice = true, AbstractEquipment equipment = null,
            int clientTimeout = 30000, bool isPacketCheckEnable = false)
        {
            uint address;
            int length;
            if (!TryGetRead(package, out address, out length))
            {
                return new PackageReadResult { State = PackageResult.NotParam };
            }
            var target = Targets(isPublicDevice, equipment == null ? null : new List<AbstractEquipment> { equipment }, false)[0];
            byte[] data = Store.Read(DeviceKind.ReceivingCard, target.Sender, target.Port, target.Card, address, length);
            return data == null
                ? new PackageReadResult { State = PackageResult.ReadFail }
                : new PackageReadResult { State = PackageResult.Success, Data = data };
        }

        public PackageResult SendBinData(IPackage binPackage, bool isPublicDevice = true, List<AbstractEquipment> listEquipment = null,
            bool isBroadcast = false)
        {
            uint address;
            byte[] bin;
            List<(uint Address, byte[] Data)> records;
            if (!TryGetWrite(binPackage, out address, out bin) || !TryParseBin(bin, out records))
            {
                return PackageResult.BodyError;
            }
            var targets = Targets(isPublicDevice, listEquipment, isBroadcast);
            foreach (var record in records)
            {
                PackageResult result = Write(targets, record.Address, record.Data);
                if (result != PackageResult.Success)
                {
                    return result;
                }
            }
            return PackageResult.Success;
        }

        /// <summary>
        /// The cards a packet goes to: every card when broadcast; else the equipment listed, or
        /// for the public device (or an empty list) the selected equipment; with none selected,
        /// every card on the link.
        /// </summary>
        protected List<(byte Sender, byte Port, ushort Card)> Targets(bool isPublicDevice, List<AbstractEquipment> listEquipment, bool isBroadcast)
        {
            var all = (DeviceStore.AllSenders, DeviceStore.AllPorts, DeviceStore.AllCards);
            var manager = SelectedEquipmentManager.Instance;
            if (isBroadcast || (isPublicDevice && manager.IsBroadcast))
            {
                return new List<(byte, byte, ushort)> { all };
            }
            IEnumerable<AbstractEquipment> equipment = isPublicDevice || listEquipment == null || listEquipment.Count == 0
                ? manager.SelectedEquipmentList
                : listEquipment;
            var targets = (equipment ?? Enumerable.Empty<AbstractEquipment>()).Where(e => e != null)
                .Select(e => (e.SenderIndex, (byte)e.OutputId, (ushort)e.Index)).ToList();
            if (targets.Count == 0)
            {
                targets.Add(all);
            }
            return targets;
        }

        private PackageResult Write(List<(byte Sender, byte Port, ushort Card)> targets, uint address, byte[] data)
        {
            int cards = 0;
            foreach (var target in targets)
            {
                cards += Store.Write(DeviceKind.ReceivingCard, target.Sender, target.Port, target.Card, address, data);
            }
            return cards > 0 ? PackageResult.Success : PackageResult.DeviceError;
        }

        /// <summary>
        /// The records of a bin: a third-generation "RCCB" file (64-byte header: length at 4,
        /// checksum at 8, command 0x03E9 at 10; each record a 32-byte header with its length at
        /// 0, address at 6 and data length at 10, then its data) or a fourth-generation TLV file
        /// (16-byte header: command 0x03EA at 0, checksum at 12; each record's tag at 6, offset
        /// at 10, length at 14). The checksum is the byte sum after the header plus 0x5555.
        /// </summary>
        public static bool TryParseBin(byte[] bin, out List<(uint Address, byte[] Data)> records)
        {
            records = new List<(uint, byte[])>();
            if (bin == null || bin.Length < 16)
            {
                return false;
            }
            bool v3 = bin.Length >= 64 && bin[0] == 'R' && bin[1] == 'C' && bin[2] == 'C' && bin[3] == 'B';
            if (!v3 && BitConverter.ToUInt16(bin, 0) != V4BinCommand)
            {
                return false;
            }
            int header = v3 ? 64 : 16;
            if ((v3 && (BitConverter.ToInt32(bin, 4) != bin.Length || BitConverter.ToUInt16(bin, 10) != V3BinCommand))
                || BitConverter.ToUInt16(bin, v3 ? 8 : 12) != Checksum(bin, header))
            {
                return false;
            }
            for (int at = header; at < bin.Length;)
            {
                if (bin.Length - at < 32)
                {
                    return false;
                }
                int length = BitConverter.ToInt32(bin, at);
                uint place = BitConverter.ToUInt32(bin, at + 6);
                int dataLength = BitConverter.ToInt32(bin, at + (v3 ? 10 : 14));
                if (length < 32 || dataLength != length - 32 || at + length > bin.Length)
                {
                    return false;
                }
                byte[] data = new byte[dataLength];
                Array.Copy(bin, at + 32, data, 0, dataLength);
                records.Add((v3 ? place : V4Address(place, BitConverter.ToInt32(bin, at + 10)), data));
                at += length;
            }
            return true;
        }

        private static ushort Checksum(byte[] bin, int from)
        {
            ushort sum = BinCrcSeed;
            for (int i = from; i < bin.Length; i++)
            {
                sum += bin[i];
            }
            return sum;
        }
    }
}
