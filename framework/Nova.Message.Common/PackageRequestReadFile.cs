namespace Nova.Message.Common
{
    /// <summary>
    /// Reads DataLength bytes at the request's address into the file FileNameWithPath.
    /// </summary>
    public class PackageRequestReadFile : PackageBase
    {
        public PackageRequestReadFile(string portName, byte sourceAddr, byte desAddr, byte deviceType, byte portAddr,
            ushort scanBoardAddr, ushort highAddr, ushort lowAddr, byte failureOption, int timeout, string tag,
            string fileNameWithPath, int dataLength, BeginPackageRequestEventHandler beginRequest,
            CompletePackageRequestEventHandler completeRequest)
            : base(portName, sourceAddr, desAddr, deviceType, portAddr, scanBoardAddr, highAddr, lowAddr, failureOption,
                timeout, tag, beginRequest, completeRequest)
        {
            FileNameWithPath = fileNameWithPath;
            DataLength = dataLength;
        }

        public string FileNameWithPath { get; set; }

        public int DataLength { get; set; }
    }
}
