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

        /// <summary>The ICND3065 module board and its VHUB 1:2 variant (16 data groups, 320 shift units).</summary>
        ICND_3065,
        ICND_3065_VHUB_1_2,

        /// <summary>A HUB module: its shift units are the points of its table (ModuleInfo.TotalPointInTable).</summary>
        HUB,

        /// <summary>The name a CFD chip gives the 32-group drive (three times the shift units).</summary>
        ROW_SERIES = SD32,

        /// <summary>The DK468 module board: 32 data groups with three times the shift units.</summary>
        Dk468 = SD32,

        /// <summary>The name an ICND chip gives the 32-group drive (three times the shift units).</summary>
        BACKLIGHT_YC = SD32,
        /// <summary>The name an FM chip gives the 32-group drive (three times the shift units).</summary>
        FM6565E_ND_Pro_ThirtyTwoShiftClkSixteenScan = SD32,

        /// <summary>The colourful-point module and the PascalG8S1Cob01 board, as DP3367S names the 32-group drive (three times the shift units).</summary>
        IC_DP3367SCBB_ColorfulPoint = SD32,
        PascalG8S1Cob01 = SD32,

        /// <summary>The C-board module, as DP3368_CBB names the 32-group drive (three times the shift units).</summary>
        CboardModule = SD32,

        /// <summary>The CFD455C 240x4 full-point module: 32 data groups with three times the shift units.</summary>
        CFD455C_240X4_Full_point = SD32,

        /// <summary>The WS2816C32 module, as C8485 names the 32-group drive.</summary>
        WS2816C32 = SD32,

        /// <summary>The 237_128 module board, as SM16519S names the 32-group drive (three times the shift units).</summary>
        Type237_128 = SD32,

        /// <summary>Modules driven by these chips, which SM16380SH_ND sets up or refuses scan types for.</summary>
        IC_SM16159,
        IC_SM16158SH,
        IC_DP76920,
        IC_SM16163,
        IC_SM16163S,

        /// <summary>The alternately driven screen, as ICND1069L names the 32-group drive (three times the shift units).</summary>
        Alternately = SD32,
    }
}
