namespace Nova.SILayer.InternalObject
{
    /// <summary>
    /// A packet recorded instead of sent: its data, its card address and its timing (delay
    /// before, time-out, pause after, in milliseconds).
    /// </summary>
    public class ScanBoardRecordNoSendParams
    {
        public byte[] ParamsData { get; set; }

        public uint ScanBdAddr { get; set; }

        public int DelayMillisecond { get; set; }

        public int OverMillisecond { get; set; }

        public int AfterOverMillisecond { get; set; }
    }
}
