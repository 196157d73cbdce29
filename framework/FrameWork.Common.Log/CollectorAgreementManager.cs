using Singleton;

namespace FrameWork.Common.Log
{
    /// <summary>
    /// What the collector protocol reports about each device, by serial number.
    /// </summary>
    public class CollectorAgreementManager : NormalSingleton<CollectorAgreementManager>
    {
        /// <summary>
        /// Whether the device with this serial number supports module flash; null while no
        /// collector has reported on it. No collector reports in this program.
        /// </summary>
        public bool? IsSupportModuleFlash(string serialNumber)
        {
            return null;
        }
    }
}
