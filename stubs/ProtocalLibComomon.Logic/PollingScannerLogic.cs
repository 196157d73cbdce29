// Stand-in for the protocol library's receiving-card polling: a card is connected when the
// stand-in device (DeviceStore) answers a read of its FPGA version block.
using System.Threading;
using SI.ControllerMode.Equipment;
using Stubs.Device;
using ThirdGenProtocolLib;

namespace ProtocalLibComomon.Logic
{
    public class PollingScannerLogic
    {
        private const uint FpgaVersionAddress = 0x08000000;

        /// <summary>
        /// Whether the card answers within retryCount tries, waitMilliseconds apart: the given
        /// equipment, else the public device (the selected equipment). scannerIndex is not used
        /// here.
        /// </summary>
        public bool CheckOneScannerState(int retryCount, int waitMilliseconds, int scannerIndex, AbstractEquipment equipment = null)
        {
            var accessor = new DataAccessor(DeviceStore.Instance);
            var request = new PackageRequestV3 { ScanboardAddr = FpgaVersionAddress, Length = 1 };
            for (int i = 0; i < retryCount; i++)
            {
                if (accessor.ReadData(request, equipment == null, equipment).State == PackageResult.Success)
                {
                    return true;
                }
                Thread.Sleep(waitMilliseconds);
            }
            return false;
        }
    }
}
