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
        /// The gray levels put on the screen by the image-quality collection: nGray_{depth}.txt
        /// for a gray depth, nGray_White.txt for the colour temperature.
        /// </summary>
        public static readonly string GrayGammaFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resource", "GrayGamma");

        /// <summary>
        /// Where the image-quality collection writes its readings and results.
        /// </summary>
        public static readonly string FineGrayOutputFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Output", "FineGray");

        public static readonly string FineGraySpeedUpOutputFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Output", "FineGraySpeedUp");
        /// The temporary file a receiving card's run-line table is written to before it is sent.
        /// </summary>
        public static readonly string TEMP_SCANNER_RUNLINE_FILE = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Temp\ScannerRunLine.bin");

        /// <summary>
        /// The tag of the request that switches a receiving card's extended (22-bit) gray on or off.
        /// </summary>
        public const string SET_SCANNER_22BIT_ENABLE = "SetScannerxBitEnable";
    }
}
