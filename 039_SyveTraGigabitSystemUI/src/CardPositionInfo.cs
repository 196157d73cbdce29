/*
 * Carries the outcome of each single version read to a progress listener through the delegate
 * below: the read kind, the card's place, and whether it answered.
 */
namespace SyveTra.GigabitSystem.VersionInformation
{
    public delegate void ReadHWProstionInfoEventHander(object sender, CardPositionInfo info);

    /// <summary>One read done: which program of which card (zero-based places), and whether it answered.</summary>
    public class CardPositionInfo
    {
        public enum ReadProgramType
        {
            ReadSenderMCU,
            ReadScanerMCU,
            ReadScanerFPGA,
            ReadSender3DMCU,
            ReadSender3DFPGA,
            ReadModuleMCU,
        }

        public ReadProgramType ReadType { get; set; }

        public int SenderCardIndex { get; set; }

        public int PortIndex { get; set; }

        /// <summary>
        /// The card's place along its port; sending-card reads report 0 here and in PortIndex.
        /// </summary>
        public int ConnectIndex { get; set; }

        public bool IsReadSuccess { get; set; }
    }
}
