using System;
using System.IO;

namespace Nova.DMLayer.Common
{
    /// <summary>
    /// Files the program reads from its folder, and request tags.
    /// </summary>
    public static class ApplicationConstants
    {
        /// <summary>
        /// The chip list: the driver and decode chips offered, by vendor and series.
        /// </summary>
        public static readonly string ChipConfig = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Config\ChipConfig.xml");

        /// <summary>
        /// The temporary file a receiving card's run-line table is written to before it is sent.
        /// </summary>
        public static readonly string TEMP_SCANNER_RUNLINE_FILE = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Temp\ScannerRunLine.bin");

        /// <summary>
        /// The tag of the request that switches a receiving card's extended (22-bit) gray on or off.
        /// </summary>
        public const string SET_SCANNER_22BIT_ENABLE = "SetScannerxBitEnable";
    }
}
