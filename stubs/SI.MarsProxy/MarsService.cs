// Stand-in for the Mars link service, which owns the serial links to the sending-card
// controllers: its one controller is the stand-in device (DeviceStore) on port COM1.
using System.Collections.Generic;
using System.Linq;
using SI.MarsProxy.Mode;
using Stubs.Device;

namespace SI.MarsProxy.Mars
{
    public static class MarsService
    {
        public const string PortName = "COM1";

        /// <summary>The device behind the links.</summary>
        public static DeviceStore Store { get; set; } = DeviceStore.Instance;

        /// <summary>
        /// The controllers on the links: the device's sending cards, with the model id that
        /// sending card 0 holds in bytes 0-1 of address 0 (little-endian).
        /// </summary>
        public static List<Equipment> Equipments()
        {
            int senders = Store.Devices.Count(d => d.Kind == DeviceKind.SendingCard);
            byte[] id = Store.Read(DeviceKind.SendingCard, 0, 0, 0, 0, 2);
            if (senders == 0 || id == null)
            {
                return new List<Equipment>();
            }
            int modelId = id[0] | id[1] << 8;
            return new List<Equipment> { new Equipment { PortName = PortName, ModelId = modelId, ModuleID = modelId.ToString("X"), Count = senders } };
        }

        /// <summary>cardType 0 reads a sending card, 1 a receiving card behind it.</summary>
        public static byte[] Read(Equipment equipment, uint address, int length, byte sender, byte port, ushort card, int cardType)
        {
            if (equipment == null || equipment.PortName != PortName)
            {
                return null;
            }
            return cardType == 1
                ? Store.Read(DeviceKind.ReceivingCard, sender, port, card, address, length)
                : Store.Read(DeviceKind.SendingCard, sender, 0, 0, address, length);
        }
    }
}
