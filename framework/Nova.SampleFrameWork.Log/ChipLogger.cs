namespace Nova.SampleFrameWork.Log
{
    /// <summary>
    /// The chip plug-ins' logger: writes to the program's log.
    /// </summary>
    public class ChipLogger : DefaultLogger
    {
        public static new ChipLogger Instance { get; } = new ChipLogger();
    }
}
