namespace ProtocalLibComomon
{
    /// <summary>
    /// The outcome of sending a packet.
    /// </summary>
    public enum PackageResult
    {
        Success = 0,
        TransferSuccess,
        NoError,
        BodyTrue,
        DATA,
        otherself,
        NotParam,
        DeviceError,
        ReadFail,
        BodyError,
        NotSupportCcmd,
        ErrorFrame,
        NotSpefic,

        /// <summary>The device did not take the request (DeviceError).</summary>
        FailDevice = DeviceError
    }
}
