namespace Common.ImageQuality.CommonData
{
    /// <summary>
    /// A measured colour gamut (LEDColorGamnut), the target gamut it is corrected to, whether
    /// the correction is on, and when it was measured. Both gamuts start empty (no points), for
    /// the collector to fill.
    /// </summary>
    public class LEDColorGamutInfo
    {
        public ColorGamut LEDColorGamnut { get; set; } = new ColorGamut();

        public ColorGamut TargetColorGamnut { get; set; } = new ColorGamut();

        public bool IsOpen { get; set; }

        public string Time { get; set; }

        public LEDColorGamutInfo DeepCopy()
        {
            return new LEDColorGamutInfo
            {
                LEDColorGamnut = LEDColorGamnut?.Clone(),
                TargetColorGamnut = TargetColorGamnut?.Clone(),
                IsOpen = IsOpen,
                Time = Time,
            };
        }
    }
}
