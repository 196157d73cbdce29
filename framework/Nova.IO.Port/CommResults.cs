namespace Nova.IO.Port
{
    /// <summary>
    /// How a communication with the controller through a port ended.
    /// </summary>
    public enum CommResults
    {
        Success,
        Successful = Success,
        SUCCESS = Success,
        OK = Success,
        /// <summary>The port is held by another program.</summary>
        PortIsOccupy,
        /// <summary>Nothing answered on the port.</summary>
        NoAnswer
    }
}
