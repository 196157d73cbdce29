namespace SyveTra.GigabitSystem.Common
{
    /// <summary>The LED module a scan board drives: its driver chip.</summary>
    public class StandardLedModuleProperty
    {
        public ChipType DriverChipType { get; set; } = ChipType.Unknown;
    }
}
