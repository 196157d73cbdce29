namespace Nova.DMLayer.Common
{
    /// <summary>
    /// How a module's driver chips are chained, as the receiving card stores it (a byte of its
    /// 02 block). CommonDrive is another name for the common chaining.
    /// </summary>
    public enum ModuleScreenDriverType
    {
        Common,
        ICN286SerialDriver,
        LedThreeWireSixByteShift_SPIOutput_Hunan_HigherAndLowerByte,
        CommonDrive = Common,

        /// <summary>32 data groups with three times the shift units (DP chips).</summary>
        SD32,
        /// <summary>Colours driven in series by one chip (ModuleInfo.SerialColorNum of them).</summary>
        Color,

        /// <summary>The CFML1207NDPRO module board (32 data groups).</summary>
        CFML1207NDPRO,

        /// <summary>The name a CFD chip gives the 32-group drive (three times the shift units).</summary>
        ROW_SERIES = SD32,

        /// <summary>The DK468 module board: 32 data groups with three times the shift units.</summary>
        Dk468 = SD32,

        /// <summary>The name an ICND chip gives the 32-group drive (three times the shift units).</summary>
        BACKLIGHT_YC = SD32,
        /// <summary>The name an FM chip gives the 32-group drive (three times the shift units).</summary>
        FM6565E_ND_Pro_ThirtyTwoShiftClkSixteenScan = SD32,

        /// <summary>The C-board module, as DP3368_CBB names the 32-group drive (three times the shift units).</summary>
        CboardModule = SD32,

        /// <summary>The CFD455C 240x4 full-point module: 32 data groups with three times the shift units.</summary>
        CFD455C_240X4_Full_point = SD32,
    }
}
