namespace Nova.Message.Common
{
    /// <summary>The device's acknowledgement of a request (PackageBase.AckCode).</summary>
    public enum AckResults : byte
    {
        OK = NovaDataProtocol_ACK.ACK_OK,
    }
}
