namespace Nova.PDLayer.Plugins.ChipCommon.Data
{
    /// <summary>
    /// The block sizes of a chip's frequency package: one 8K slot a preset, cut into the 1K cbb
    /// block, the 1K register table and three 2K colour tables.
    /// </summary>
    public static class PackageSize
    {
        public const int Size_1K = 1024;
        public const int Size_2K = 2 * Size_1K;
        public const int Size_4K = 4 * Size_1K;
        public const int Size_6K = 6 * Size_1K;
        public const int Size_8K = 8 * Size_1K;
    }
}
