namespace Nova.SILayer.HardwareWrapper.HWConfigAccessor
{
    /// <summary>
    /// Turns a chip script's RAM text into bytes.
    /// </summary>
    public class Helper
    {
    }
}
