namespace Nova.DMLayer.Object.ScanBoard
{
    /// <summary>
    /// The brightness over-drive of one chip mode.
    /// </summary>
    public class OneModeBrightnessOverDive
    {
        public BrightnessOverDiveInfo BrightnessOverDive { get; set; } = new BrightnessOverDiveInfo();
    }
}
