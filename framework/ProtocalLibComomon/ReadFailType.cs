namespace ProtocalLibComomon
{
    /// <summary>
    /// What a failed read of a receiving card's parameters failed on.
    /// </summary>
    public enum ReadFailType
    {
        Unkonw,
        RunLineTable,
        RcfgxFileErr,
        NCPReadFail,
        IrCabinet,
        ChipOrDecodeTypeErr,
        ChipAutoAdjustArgs,
        CabinetTypeConflicts,
        AutoFreqCalculateFail
    }
}
