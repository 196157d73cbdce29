namespace Nova.DMLayer.Object.DisplayParam
{
    /// <summary>
    /// A receiving card's display settings: brightness (percent and 0-255) and gamma.
    /// </summary>
    public class DisplayParamInfo
    {
        public float BrightPercent { get; set; } = 100;

        public float Brightness { get; set; }

        public GammaParamInfo Gamma { get; set; } = new GammaParamInfo();

        public double GammaLumRatio { get; set; } = 1;
    }
}
