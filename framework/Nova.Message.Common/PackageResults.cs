namespace Nova.Message.Common
{
    /// <summary>
    /// How a request ended at the device. Callers name the one success under several names;
    /// they are one value.
    /// </summary>
    public enum PackageResults
    {
        Successful = 0,
        Success = Successful,
        OK = Successful,
        SUCCESS = Successful,
        /// <summary>No device answered the request in its time.</summary>
        Timeout,
    }
}
