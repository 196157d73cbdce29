using System.Collections.Generic;
using SI.ControllerMode.Equipment;

namespace ProtocalLibComomon
{
    /// <summary>
    /// The link to the receiving cards: writes a packet's data at its address, or reads the data
    /// stored there. A packet goes to the public device (the selected equipment) or to the
    /// equipment listed, or to every card when broadcast. It stands here, beside the equipment it
    /// names, because every part that sends packets references this assembly.
    /// </summary>
    public interface IDataAccessor
    {
        PackageResult SendData(IPackage package);

        PackageReadResult ReadData(IPackage package);

        PackageResult SendData(IPackage package, bool isPublicDevice = true, List<AbstractEquipment> listEquipment = null,
            bool isBroadcast = false, int clientTimeout = 30000, bool isWaitResult = true);

        PackageReadResult ReadData(IPackage package, bool isPublicDevice = true, AbstractEquipment equipment = null,
            int clientTimeout = 30000, bool isPacketCheckEnable = false);

        /// <summary>
        /// Sends a bundle of packets merged into one bin (PackageRequestV3: an "RCCB" file;
        /// PackageRequestV4: a TLV file); the card applies it record by record.
        /// </summary>
        PackageResult SendBinData(IPackage binPackage, bool isPublicDevice = true, List<AbstractEquipment> listEquipment = null,
            bool isBroadcast = false);
    }
}
