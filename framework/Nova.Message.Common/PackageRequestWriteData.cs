namespace Nova.Message.Common
{
    /// <summary>Writes the first DataLength bytes of Data at the request's address.</summary>
    public class PackageRequestWriteData : PackageRequestWrite
    {
        public PackageRequestWriteData(string portName, byte sourceAddr, byte desAddr, byte deviceType, byte portAddr,
            ushort scanBoardAddr, ushort highAddr, ushort lowAddr, byte failureOption, int timeout, string tag,
            bool isHighPriority, byte[] data, int dataLength, BeginPackageRequestEventHandler beginRequest,
            CompletePackageRequestEventHandler completeRequest)
            : base(portName, sourceAddr, desAddr, deviceType, portAddr, scanBoardAddr, highAddr, lowAddr, failureOption,
                timeout, tag, isHighPriority, beginRequest, completeRequest)
        {
            Data = data;
            DataLength = dataLength;
        }

        public byte[] Data { get; set; }

        public int DataLength { get; set; }
    }
}
