namespace Nova.SILayer.CommunicationProtocol
{
    /// <summary>
    /// Where a third-generation receiving card keeps each parameter block (its card address) and
    /// how many bytes the block takes. ThirdGenerationProtocolParserScanBoard writes the blocks
    /// at these addresses and the read commands read them back from here.
    /// </summary>
    public static class ThirdGenerationAddressMappingScanBoard
    {
        /// <summary>The "02" parameter block: the card's base parameters and capability.</summary>
        public const uint ScannerCapabilityParamAddr = 0x02000000;
        public const int ScannerCapabilityParamOccupancy = 512;

        public const uint LowGrayCorrectEnAddr = 0x0200049E;
        public const int LowGrayCorrectEnOccupancy = 1;

        /// <summary>The module's own point (run-line) table.</summary>
        public const uint ModuleRunLineTableAddr = 0x03000000;

        /// <summary>The refresh-rate adaptation parameters.</summary>
        public const uint NewAutoFrequencyAddr = 0x03000800;

        /// <summary>The module's scan order (ABCD code).</summary>
        public const uint Module_ScanSequenceInfoAddr = 0x03002000;
        public const int Module_ScanSequenceInfoOccupancy = 64;

        /// <summary>The cabinet's run-line (point) table.</summary>
        public const uint ScanBoardRunLineTableAddr = 0x04000000;

        /// <summary>The software space (NCP parameters and cabinet description).</summary>
        public const uint SoftWareSpaceAddr = 0x06000000;
        public const int SoftWareSpaceOccupancy = 1024;

        /// <summary>The FPGA program's version block.</summary>
        public const uint ScannerInfoAddr = 0x08000000;
        public const int ScannerInfoOccupancy = 256;

        public const uint CabinetAddr = 0x0C000200;
        public const int CabinetOccupancy = 512;

        /// <summary>The irregular-cabinet table.</summary>
        public const uint ScannerIrCanbinetCfgAddr = 0x0D000000;
        public const int ScannerIrCanbinetCfgOccupancy = 4096;

        /// <summary>The chip RAM area, which the ICN2038S blank optimisation level heads.</summary>
        public const uint Scanner_2038SBlankOptimizationLevelAddr1 = 0x0E000000;
        public const int Scanner_2038SBlankOptimizationLevelOccupancy = 1024;

        public const uint LightPlankFlashTopologyAddr = 0x0F000000;
        public const int LightPlankFlashTopologyOccupancy = 4096;

        public const uint NoSmartModuleLightPlankFlashTopologyAddr = 0x0F001000;

        public const uint ColorAdjustDataAddr = 0x0F002000;
        public const int ColorAdjustDataOccupancy = 64;

        /// <summary>The cbb chip RAM tables, one after another.</summary>
        public const uint Scanner_MutiChipcBBRamAddr = 0x10000000;

        /// <summary>The driver chip's register groups.</summary>
        public const uint Register5359Addres = 0x1B000000;

        public const uint PAMLUT_RAddr = 0x1D000000;
        public const int PAMLUT_ROccupancy = 1024;
        public const uint PAMLUT_GAddr = 0x1D001000;
        public const int PAMLUT_GOccupancy = 1024;
        public const uint PAMLUT_BAddr = 0x1D002000;
        public const int PAMLUT_BOccupancy = 1024;
        public const uint PAMLUTAddr = 0x1D003000;
        public const int PAMLUTOccupancy = 1024;
        public const uint PWMLUTAddr = 0x1D004000;
        public const int PWMLUTOccupancy = 1024;
        public const uint OddPWMLUTAddr = 0x1D005000;
        public const int OddPWMLUTOccupancy = 1024;
        public const uint EvenPWMLUTAddr = 0x1D006000;
        public const int EvenPWMLUTOccupancy = 1024;

        /// <summary>The precise gray-scale coefficients of red, green and blue.</summary>
        public const uint RGrayScaleCoefAddr = 0x21000000;
        public const int RGrayScaleCoefOccupancy = 4096;
        public const uint GGrayScaleCoefAddr = 0x22000000;
        public const int GGrayScaleCoefOccupancy = 4096;
        public const uint BGrayScaleCoefAddr = 0x23000000;
        public const int BGrayScaleCoefOccupancy = 4096;

        /// <summary>The temperature correction coefficients.</summary>
        public const uint TemptureCorrectCoefAddr = 0x2C000000;
        public const int TemptureCorrectCoefOccupancy = 4096;

        /// <summary>The OE table of irregular cabinets (block 0x3720, offset 1280).</summary>
        public const uint ScanCbbModeAddr = 0x37200500;
        public const int NewOEHighTableOccupancy = 128;

        public const uint OETableAddr = 0x37280000;

        /// <summary>The temperature calibration's division table (256 16-bit values) and its parameters.</summary>
        public const uint TemperatureCalibrationInfoNewRamAddr = 0x45000000;
        public const int TemperatureCalibrationInfoNewRamOccupancy = 512;
        public const uint TemperatureCalibrationInfoNewAddr = 0x45000200;
        public const int TemperatureCalibrationInfoNewOccupancy = 81;
    }
}
