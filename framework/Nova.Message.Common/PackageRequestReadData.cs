namespace Nova.Message.Common
{
    /// <summary>
    /// Reads DataLength bytes at the request's address; on completion Data holds what the device
    /// answered.
    /// </summary>
    public class PackageRequestReadData : PackageBase
    {
        public PackageRequestReadData(string portName, byte sourceAddr, byte desAddr, byte deviceType, byte portAddr,
            ushort scanBoardAddr, ushort highAddr, ushort lowAddr, byte failureOption, int timeout, string tag,
            int dataLength, BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest)
            : base(portName, sourceAddr, desAddr, deviceType, portAddr, scanBoardAddr, highAddr, lowAddr, failureOption,
                timeout, tag, beginRequest, completeRequest)
        {
            DataLength = dataLength;
        }

        public int DataLength { get; set; }

        public byte[] Data { get; set; }
    }
}
