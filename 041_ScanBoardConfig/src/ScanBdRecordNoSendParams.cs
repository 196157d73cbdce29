namespace SyveTra.GigabitSystem.Assistant
{
    /// <summary>
    /// One record of an "RCCB" parameter file: the data written at a card address, and the pause
    /// after it.
    /// </summary>
    public class ScanBdRecordNoSendParams
    {
        public uint ScanBdAddr { get; set; }

        public byte[] ParamsData { get; set; }

        public int DelayMillisecond { get; set; }
    }
}
