using ProtocalLibComomon;

namespace FourthGenProtocolLib
{
    /// <summary>
    /// A fourth-generation packet: data written at (or Length bytes read from) an offset in the
    /// receiving card's block with the given tag; an offset of -1 addresses the whole block.
    /// </summary>
    public class PackageRequestV4 : IPackage
    {
        public byte[] DataFour { get; set; }

        public uint TagAddr { get; set; }

        public int Offset { get; set; }

        /// <summary>
        /// The number of bytes to read.
        /// </summary>
        public int Length { get; set; }

        public int SleepTime { get; set; }

        public int Timeout { get; set; }

        public int AfterTimeout { get; set; }


        /// <summary>The packet type (0: a parameter write).</summary>
        public int Type { get; set; }

        /// <summary>The receiving card addressed, by its index on the port.</summary>
        public int ScanBoardIndex { get; set; }
    }
}
