namespace Nova.SILayer.HardwareWrapper.HWConfigAccessor
{
    /// <summary>
    /// The parameter helpers (chip RAM text to bytes …) under the hardware wrapper's name: the
    /// same methods as ScanBoardAccessor.Helper.
    /// </summary>
    public class Helper : ScanBoardAccessor.Helper
    {
    }
}
