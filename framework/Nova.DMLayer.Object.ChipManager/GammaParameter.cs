using Nova.DMLayer.Object.RegValue;

namespace Nova.DMLayer.Object.ChipManager
{
    /// <summary>
    /// What a chip's gamma calculation takes: the gamma value, the card's refresh and gray depth,
    /// the low-gray settings, the chip's registers and the largest table value.
    /// </summary>
    public class GammaParameter
    {
        public double Gamma { get; set; }

        public uint RefNumPerVs { get; set; }

        public uint SubFields { get; set; }

        public SourceBitDepth Bit { get; set; }

        public bool IsXBit { get; set; }

        public int GrayScale { get; set; }

        public int CellScale { get; set; }

        public double LowGraySet { get; set; }

        public double lumRatio { get; set; } = 1;

        public RegValueGroup[] ChipRegisterGroups { get; set; }

        /// <summary>Whether the low bits are the valid ones.</summary>
        public bool LowEffect { get; set; }

        public uint MaxGammaValue { get; set; }

        /// <summary>The 22bit+ gray compensation (NewGammaParam.gamma_comp).</summary>
        public int gamma_comp { get; set; }
    }
}
