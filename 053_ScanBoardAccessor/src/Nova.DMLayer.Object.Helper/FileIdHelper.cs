using System;
using Nova.DMLayer.Object.ScanBoard;

namespace Nova.DMLayer.Object.Helper
{
    /// <summary>
    /// The id (GUID) of a cabinet's parameter file.
    /// </summary>
    public static class FileIdHelper
    {
        /// <summary>
        /// Gives the card its file id: the one its software space holds when fromCard and it holds
        /// one, else a new one.
        /// </summary>
        public static void SetCabinetFileId(ref ReceiverCard card, bool fromCard)
        {
            byte[] stored = card.NcpSpace?.CabinetGUID;
            card.CabinetConfigGuid = fromCard && stored != null && stored.Length == 16 ? stored : Guid.NewGuid().ToByteArray();
        }
    }
}
