using Nova.DMLayer.Common;

namespace Nova.PDLayer.Plugins.ChipsLoader
{
    /// <summary>
    /// Turns a driver-chip code, as a module reports it, into its ModuleChipType.
    /// </summary>
    public static class ModuleChipTypeHelpher
    {
        public static ModuleChipType Parse(int chipCode)
        {
            return (ModuleChipType)chipCode;
        }
    }
}
