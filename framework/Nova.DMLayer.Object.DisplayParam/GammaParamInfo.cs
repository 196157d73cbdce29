namespace Nova.DMLayer.Object.DisplayParam
{
    /// <summary>
    /// The gamma of red, green and blue, or a custom table (IsCustomGamma).
    /// </summary>
    public class GammaParamInfo
    {
        public GammaInfo RGammaInfo { get; set; } = new GammaInfo { Value = 2.8f };

        public GammaInfo GGammaInfo { get; set; } = new GammaInfo { Value = 2.8f };

        public GammaInfo BGammaInfo { get; set; } = new GammaInfo { Value = 2.8f };

        public bool IsCustomGamma { get; set; }
    }
}
