namespace Nova.Message.Common
{
    /// <summary>A request that writes to the device.</summary>
    public abstract class PackageRequestWrite : PackageBase
    {
        protected PackageRequestWrite(string portName, byte sourceAddr, byte desAddr, byte deviceType, byte portAddr,
            ushort scanBoardAddr, ushort highAddr, ushort lowAddr, byte failureOption, int timeout, string tag,
            bool isHighPriority, BeginPackageRequestEventHandler beginRequest, CompletePackageRequestEventHandler completeRequest)
            : base(portName, sourceAddr, desAddr, deviceType, portAddr, scanBoardAddr, highAddr, lowAddr, failureOption,
                timeout, tag, beginRequest, completeRequest)
        {
            IsHighPriority = isHighPriority;
        }

        public bool IsHighPriority { get; set; }

        /// <summary>Marks a special package (SpecialPackID).</summary>
        public byte Reserved2 { get; set; }
    }
}
