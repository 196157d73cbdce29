namespace ProtocalLibComomon
{
    /// <summary>
    /// The outcome of sending a packet. The send path names the one "ok" TransferSuccess and the
    /// chip plug-ins name it Success: they are one value.
    /// </summary>
    public enum PackageResult
    {
        Success = 0,
        TransferSuccess = Success,
        NoError = 2,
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
        /// <summary>The packet was queued into a bundle, not sent.</summary>
        DATA_BUF_ERR,
        /// <summary>The send failed with an exception.</summary>
        Exception,
        /// <summary>The driver chip and the decode chip do not go together.</summary>
        DecodeChip,

        // The same outcomes under the names callers give them.
        UnKnow = Exception,
        NotSupport = NotSupportCcmd,
        UnSupport = NotSupportCcmd,
        FailDevice = DeviceError,
        Succ = Success,
        OK = Success,
    }
}
