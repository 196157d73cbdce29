namespace ProtocalLibComomon
{
    /// <summary>
    /// The outcome of a read: its state, the bytes read and, on failure, what failed.
    /// </summary>
    public class PackageReadResult
    {
        public PackageResult State { get; set; }

        public byte[] Data { get; set; }

        public ReadFailType ReadFailParamType { get; set; }
    }
}
