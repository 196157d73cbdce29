using Common.Log;

namespace Nova.SampleFrameWork.Log
{
    /// <summary>
    /// The framework's logger: writes to the program's log.
    /// </summary>
    public class DefaultLogger
    {
        public static DefaultLogger Instance { get; } = new DefaultLogger();

        public void Log(string caption, string content)
        {
            LogHelper.WriteLog(new MsgInfo { Caption = caption, Content = content });
        }
    }
}
