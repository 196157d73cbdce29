using LCT.DataManager.TGDataManager;
using LCT.Utils.Models;
using SyveTra.Message.Client;

namespace LCT.DataManager.CommonDataManager
{
    /// <summary>
    /// Finds the first cascaded receiving card of a link.
    /// </summary>
    public class HardWareFirstLink
    {
        /// <summary>Output ports a sending card may have.</summary>
        private const int MaxPortCount = 16;

        /// <summary>
        /// The first card (index 0) that answers, going through the sending cards in cascade order
        /// and their ports in order. SelectedPortName stays empty when none answers.
        /// </summary>
        public ScanBoardPositionNew GetFirstLinkScanBdPos(ILCTServerBaseProxy serverProxy, string selectedPortName, int equipTypeCount)
        {
            for (int sender = 0; sender < equipTypeCount; sender++)
            {
                for (int port = 0; port < MaxPortCount; port++)
                {
                    var position = new ScanBoardPositionNew { SelectedPortName = selectedPortName, SenderIndex = sender, PortIndex = port, ScanBdIndex = 0 };
                    if (MarsDataSend.ReceiveCommandByScanner(serverProxy, position, AddressMappingScanner.Scanner_ModelIdAddr, "FirstLink",
                        AddressMappingScanner.Scanner_ModelIdAddr_length) != null)
                    {
                        return position;
                    }
                }
            }
            return new ScanBoardPositionNew { SelectedPortName = string.Empty };
        }
    }
}
