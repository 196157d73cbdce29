namespace Nova.Message.Common
{
    /// <summary>
    /// Writes the whole content of a file at the request's address.
    /// </summary>
    public class PackageRequestWriteFile : PackageRequestWrite
    {
        public PackageRequestWriteFile(string portName, byte sourceAddr, byte desAddr, byte deviceType, byte portAddr,
            ushort scanBoardAddr, ushort highAddr, ushort lowAddr, byte failureOption, int timeout, string tag,
            bool isHighPriority, string fileNameWithPath, BeginPackageRequestEventHandler beginRequest,
            CompletePackageRequestEventHandler completeRequest)
            : base(portName, sourceAddr, desAddr, deviceType, portAddr, scanBoardAddr, highAddr, lowAddr, failureOption,
                timeout, tag, isHighPriority, beginRequest, completeRequest)
        {
            FileNameWithPath = fileNameWithPath;
        }

        public string FileNameWithPath { get; set; }
    }
}
