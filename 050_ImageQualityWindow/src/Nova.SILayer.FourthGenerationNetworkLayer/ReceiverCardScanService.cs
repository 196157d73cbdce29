namespace Nova.SILayer.FourthGenerationNetworkLayer
{
    /// <summary>
    /// The background scan of directly connected receiving cards, stopped when the program closes.
    /// Nothing in this program starts one, so StopScan has nothing to end.
    /// </summary>
    public class ReceiverCardScanService
    {
        public void StopScan()
        {
        }
    }
}
