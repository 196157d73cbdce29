namespace Nova.DMLayer.Object.ChipManager
{
    /// <summary>
    /// The 22bit+ gamma settings in use, which the gamma calculation takes: the data-path bit
    /// depth, the gray compensation (gamma_comp) and the low-gray setting key (lowgray_set, see
    /// ImageEngineConverter).
    /// </summary>
    public static class NewGammaParam
    {
        public static int data_path_bit_depth = 18;

        public static int gamma_comp;

        public static int lowgray_set;
    }
}
