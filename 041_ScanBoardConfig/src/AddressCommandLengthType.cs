namespace SyveTra.GigabitSystem.Assistant
{
    /// <summary>
    /// Lengths of the fixed-size parameter blocks (AddressCommandType). Where the program names a
    /// block's length elsewhere (the self-test reader's table) it is that length; the others are
    /// one 512-byte page.
    /// </summary>
    public enum AddressCommandLengthType
    {
        BaseParamLength = 512,
        DeviceModelLength = 3072,
        MapParamLength = 1024,
        FPGAParamLength = 512,
        SMTDriverChipParamLenth = 2048,
        INTDriverChipParamLength = 4096,
        MCUParamLength = 512,
        DeviceLEDForCorrectLineParamLength = 512,
        StructureParamLength = 512,
        RoundingSettingLength = 512,
        ReverseGammaCoefficientLength = 512,
    }
}
