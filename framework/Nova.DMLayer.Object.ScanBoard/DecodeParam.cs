namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// The decode (row) chip's settings on a receiving card: its settings byte, shadow elimination
    /// and the tiny line-feed and afterglow moments.
    /// </summary>
    public class DecodeParam
    {
        /// <summary>
        /// The decode chip's settings byte, as written at 0x0200018E.
        /// </summary>
        public uint CbbPublcDecodeParam { get; set; }

        public bool IsShadowEliminationEnhance { get; set; }

        public int ShadowEliminationLevel { get; set; }

        public int EliminateMode { get; set; }

        public int EliminatePotential { get; set; }

        public int TinyLineFeedMoment { get; set; }

        public int TinyAfterglowMoment { get; set; }
    }
}
