using Nova.DMLayer.Common;

namespace Commom.Helper
{
    /// <summary>
    /// Driver-chip families the parameter images treat apart.
    /// </summary>
    public static class ChipHelper
    {
        /// <summary>Whether the chip is one of the XM series (its name begins Chip_XM).</summary>
        public static bool IsXMDriverChip(ModuleChipType chipType)
        {
            return chipType != null && chipType.ToString().StartsWith("Chip_XM");
        }
    }
}
