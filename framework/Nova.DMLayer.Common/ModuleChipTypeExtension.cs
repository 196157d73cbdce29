namespace Nova.DMLayer.Common
{
    /// <summary>
    /// Chip codes as chip names.
    /// </summary>
    public static class ModuleChipTypeExtension
    {
        /// <summary>The chip name of a chip code (see ModuleChipType).</summary>
        public static string GetChipName(this int chipCode)
        {
            return ((ModuleChipType)chipCode).ToString();
        }
    }
}
