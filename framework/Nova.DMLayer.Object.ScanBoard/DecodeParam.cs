namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// The decode (row) chip's settings: shadow elimination and the tiny line-feed and afterglow
    /// moments.
    /// </summary>
    public class DecodeParam
    {
        public bool IsShadowEliminationEnhance { get; set; }

        public int ShadowEliminationLevel { get; set; }

        public int EliminateMode { get; set; }

        public int EliminatePotential { get; set; }

        public int TinyLineFeedMoment { get; set; }

        public int TinyAfterglowMoment { get; set; }
    }
}
