/*
 * Gives each receiving-card parameter block a 32-bit start address that a request splits into high
 * and low 16-bit halves, as ReadDataStruct does.
 */
namespace SyveTra.GigabitSystem.Assistant
{
    /// <summary>
    /// Start addresses of a receiving card's parameter blocks.
    /// </summary>
    public enum AddressCommandType : uint
    {
        /// <summary>
        /// The same address CtrllerProcessor probes to find a sending card.
        /// </summary>
        BaseParamAddr = 0x02000000,
        TimingParam = 0x03000000,
        DeviceLEDForCorrectLineParam = 0x03000800,
        ReverseGammaCoefficientParam = 0x03002000,
        CABCParam = 0x03004000,
        DisplayParam = 0x04000000,
        DeviceModelAddr = 0x05000000,
        MapParam = 0x06000000,
        FPGAParam = 0x0E000000,
        SMTDriverChipParam = 0x0F000000,
        INTDriverChipParam = 0x10000000,
        MCUParam = 0x1A000000,
        StructureParam = 0x1B000000,
        RoundingSetting = 0x28000000,
    }
}
