namespace SyveTra.GigabitSystem.Common
{
    /// <summary>
    /// What a version belongs to: a program of the sending card, the receiving card, the 3D
    /// emitter or a module's MCU; McuProgram and FpgaProgram name the two programs of an upgrade
    /// package.
    /// </summary>
    public enum EVersionType
    {
        SenderMCU,
        SenderFPGA,
        ScanMCU,
        ScanFPGA,
        Sender3DMCU,
        Sender3DFPGA,
        ModuleMcu,
        McuProgram,
        FpgaProgram,
    }
}
