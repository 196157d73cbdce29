namespace Nova.Message.Common
{
    /// <summary>
    /// Names an exchange of special packages (by their package ID) that the service holds for a
    /// page, and how long it waits for them.
    /// </summary>
    public class SpecialPackageRequest
    {
        public SpecialPackageRequest(byte packageId, ushort timeout)
        {
            PackageId = packageId;
            Timeout = timeout;
        }

        public byte PackageId { get; private set; }

        public ushort Timeout { get; private set; }
    }
}
