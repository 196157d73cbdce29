namespace SI.ControllerNetworkLayer
{
    /// <summary>
    /// The background scan of networked (Xx) controllers, stopped when the program closes. This
    /// program scans in the foreground only (Discovery.DoScanLCT at start), so no background scan
    /// runs and StopScan has nothing to end.
    /// </summary>
    public class XxControllerScanService
    {
        public void StopScan()
        {
        }
    }
}
