namespace Nova.Equipment.Protocol.TGProtocol
{
    /// <summary>
    /// Register addresses of the cards. A program-info block is ProgramInfoOccupancy bytes: the
    /// version in bytes 4 to 7 (one byte a field, lowest field first) and the remark in bytes 8 to
    /// 129 (UTF-8, NUL-padded). The sending card holds its own blocks; the others are read from
    /// each card on an output port (a card that drives a 3D emitter holds the emitter's blocks).
    /// The module-MCU block gives the number of buses (byte 0), the modules on a bus (byte 1) and
    /// from byte 4 each module's 4-byte version, bus by bus. The receiving card's FPGA and MCU blocks
    /// are where 053 and 055 read them (0x08000000, 0x09000000).
    /// </summary>
    public static class AddressMapping
    {
        public const int ProgramInfoOccupancy = 256;

        public const uint Sender_McuProgramInfoAddr = 0x01100000;

        public const uint Sender_FPGAProgramInfoAddr = 0x01100100;

        public const uint Scanner_McuProgramInfoAddr = 0x09000000;

        public const int Scanner_McuProgramInfoOccupancy = ProgramInfoOccupancy;

        public const uint Scanner_FPGAProgramInfoAddr = 0x08000000;

        public const int Scanner_FPGAProgramInfoOccupancy = ProgramInfoOccupancy;

        public const uint Sender3D_McuProgramInfoAddr = 0x02100200;

        public const uint Sender3D_FPGAProgramInfoAddr = 0x02100300;

        public const uint Scanner_ModuleMcuInfoAddr = 0x02100400;

        /// <summary>
        /// The receiving card's cabinet area, where a cabinet (NCP) bin is written from its first
        /// byte on: the cabinet information (its first byte 0x5A marks a card set up from an NCP
        /// package), then the cabinet ID.
        /// </summary>
        public const uint NcpCabinetInfoAddr = 0x02200000;

        public const int NcpCabinetInfoOccupancy = 256;

        public const uint NcpCabinetIDAddr = 0x02200100;

        public const int ScannerCabinetIDOccupancy = 16;

        /// <summary>Where an update writes the receiving card's MCU and FPGA programs.</summary>
        public const uint Scanner_McuProgramAddr = 0x10000000;

        public const uint Scanner_FPGAProgramAddr = 0x11000000;

        /// <summary>Writing 0x01 here makes the receiving card load its programs and parameters again.</summary>
        public const uint Scanner_ReloadAddr = 0x01000012;
    }
}
