namespace ProtocalLibComomon
{
    /// <summary>
    /// A request to a receiving card: a third-generation (PackageRequestV3, by card address) or
    /// fourth-generation (PackageRequestV4, by tag and offset) packet, with its timing.
    /// </summary>
    public interface IPackage
    {
        /// <summary>
        /// Milliseconds to wait after the packet is sent.
        /// </summary>
        int SleepTime { get; set; }

        /// <summary>
        /// Milliseconds to wait for the card's answer.
        /// </summary>
        int Timeout { get; set; }

        /// <summary>
        /// Milliseconds to wait after the answer.
        /// </summary>
        int AfterTimeout { get; set; }
    }
}
