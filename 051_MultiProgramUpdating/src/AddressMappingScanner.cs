namespace LCT.DataManager.TGDataManager
{
    /// <summary>
    /// Receiving-card registers this part reads: the model ID, the FPGA program information (whose
    /// bytes 8 to 129 are the remark) and the feature byte whose bit 4 tells NCP isolation. The hardware
    /// ID byte is at 0x02000509.
    /// </summary>
    public static class AddressMappingScanner
    {
        /// <summary>Two bytes, little-endian.</summary>
        public const uint Scanner_ModelIdAddr = 0x02000500;
        public const int Scanner_ModelIdAddr_length = 2;

        public const uint Scanner_RemarkAddr = 0x08000000;
        public const int Scanner_RemarkAddr_length = 256;

        public const uint NcpIsolateAddr = 0x0200050A;
        public const int NcpIsolateAddr_length = 1;
    }
}
