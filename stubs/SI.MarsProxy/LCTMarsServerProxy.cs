// Stand-in for the Mars link-service proxy library (SI.MarsProxy): the program's client of the
// link service. Reads go to the stand-in service (MarsService) and so to the stand-in device.
using System.Collections.Generic;
using SI.MarsProxy.Mars;
using SI.MarsProxy.Mode;

namespace SI.MarsProxy
{
    public class LCTMarsServerProxy
    {
        public static LCTMarsServerProxy Instance { get; } = new LCTMarsServerProxy();

        /// <summary>The controllers the link service reported at the last ResetProxy.</summary>
        public List<Equipment> Equipments { get; private set; } = new List<Equipment>();

        /// <summary>Connects to the link service anew and takes its list of controllers.</summary>
        public void ResetProxy()
        {
            Equipments = MarsService.Equipments();
        }

        public void CloseServer()
        {
            Equipments = new List<Equipment>();
        }

        /// <summary>
        /// Reads length bytes at address from a sending card (cardType 0) or from the receiving
        /// card at port and card behind sending card sender (cardType 1). False when nothing
        /// answers or the answer is short.
        /// </summary>
        public bool ReadData(out byte[] data, uint address, int length, Equipment equipment, byte port = 0, ushort card = 0,
            int timeout = 3000, string tag = "", byte sender = 0, int cardType = 0)
        {
            data = MarsService.Read(equipment, address, length, sender, port, card, cardType);
            return data != null && data.Length == length;
        }
    }
}
