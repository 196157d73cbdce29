namespace Nova.Message.Common
{
    /// <summary>
    /// A request that writes to the device, from data in memory or from a file.
    /// </summary>
    public abstract class PackageRequestWrite : PackageBase
    {
        protected PackageRequestWrite(string portName, byte sourceAddr, byte desAddr, byte deviceType, byte portAddr,
            ushort scanBoardAddr, ushort highAddr, ushort lowAddr, byte failureOption, int timeout, string tag,
            bool flag, BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest)
            : base(portName, sourceAddr, desAddr, deviceType, portAddr, scanBoardAddr, highAddr, lowAddr, failureOption,
                timeout, tag, beginRequest, completeRequest)
        {
            Flag = flag;
        }

        /// <summary>The option every caller passes after the tag (all pass false); the service reads it.</summary>
        public bool Flag { get; set; }
    }
}
