namespace Nova.SILayer.InternalObject
{
    /// <summary>
    /// One decode-chip register write: where, what, and how long to wait after it.
    /// </summary>
    public class ScanParamRegisterSendCmd
    {
        public ScanBoardRegisterAddress Address { get; set; }

        public int DelayTimeMilllSecond { get; set; }

        public byte[] ScanParamDataBytes { get; set; }
    }
}
