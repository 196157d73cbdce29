namespace Nova.Message.Common
{
    /// <summary>
    /// Acknowledge codes of the data protocol, as carried in PackageBase.AckCode.
    /// </summary>
    public static class NovaDataProtocol_ACK
    {
        public const byte ACK_OK = 0;
    }
}
