using ProtocalLibComomon;

namespace ThirdGenProtocolLib
{
    /// <summary>
    /// A third-generation packet: data written at (or Length bytes read from) a receiving card
    /// address.
    /// </summary>
    public class PackageRequestV3 : IPackage
    {
        public byte[] DataThree { get; set; }

        public uint ScanboardAddr { get; set; }

        /// <summary>
        /// The number of bytes to read.
        /// </summary>
        public int Length { get; set; }

        /// <summary>
        /// The receiving card addressed, by its index on the port.
        /// </summary>
        public int ScanBoardIndex { get; set; }

        public int SleepTime { get; set; }

        public int Timeout { get; set; }

        public int AfterTimeout { get; set; }


        /// <summary>Milliseconds the packet took to send (logged with the command).</summary>
        public long SpendTime { get; set; }
    }
}
