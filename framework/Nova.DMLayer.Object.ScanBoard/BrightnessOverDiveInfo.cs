namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// Whether a mode drives its LEDs over the nominal brightness, and with which current.
    /// </summary>
    public class BrightnessOverDiveInfo
    {
        public bool IsBrightnessOverDive { get; set; }

        public int BrightnessCur { get; set; }
    }
}
