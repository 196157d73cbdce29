using System;
using System.Collections.Concurrent;
using System.Linq;
using Nova.IO.Port;
using Stubs.Device;
using SyveTra.Message.Server;

namespace LCTServerProvider
{
    /// <summary>
    /// Owns the links to the controllers: one entry a network port in EquipmentTable, with the
    /// sending cards that answered on it. The cards are those of the stand-in device.
    /// </summary>
    public class CtrllerProcessor
    {
        /// <summary>The sending card's base parameters; a card that answers a read here is there.</summary>
        private const uint SenderBaseParamAddr = 0x02000000;

        private readonly DeviceStore _device;

        public CtrllerProcessor(DeviceStore device)
        {
            _device = device;
        }

        /// <summary>Port name (the adapter's description) to what answered on it.</summary>
        public ConcurrentDictionary<string, EquipmentInfo> EquipmentTable { get; } = new ConcurrentDictionary<string, EquipmentInfo>();

        /// <summary>Raised, on the thread that did the work, when a port's entry is set or dropped.</summary>
        public event Action<string, FrmMain.ConnectStatus> ConnectStatusChanged;

        /// <summary>
        /// Connects the port again: counts the cascaded sending cards that answer, from the first
        /// on, and puts the result in EquipmentTable.
        /// </summary>
        public void ConnectEquipment(string port)
        {
            int count = 0;
            while (count < DeviceStore.AllSenders && _device.Read(DeviceKind.SendingCard, (byte)count, 0, 0, SenderBaseParamAddr, 1) != null)
            {
                count++;
            }
            EquipmentTable[port] = new EquipmentInfo
            {
                EquipTypeCount = count,
                CommResult = count > 0 ? CommResults.Success : CommResults.NoAnswer
            };
            ConnectStatusChanged?.Invoke(port, count > 0 ? FrmMain.ConnectStatus.Connected : FrmMain.ConnectStatus.Disconnected);
        }

        /// <summary>
        /// Connects every Ethernet port and drops the ports that are gone.
        /// </summary>
        public void DetectEquipment()
        {
            var ports = EthernetDeviceEnumerator.GetValidInterface().Select(nic => nic.Description).Distinct().ToList();
            foreach (string gone in EquipmentTable.Keys.Except(ports).ToList())
            {
                EquipmentInfo dropped;
                EquipmentTable.TryRemove(gone, out dropped);
                ConnectStatusChanged?.Invoke(gone, FrmMain.ConnectStatus.Disconnected);
            }
            foreach (string port in ports)
            {
                ConnectEquipment(port);
            }
        }
    }
}
