using System;
using System.IO;

namespace Common.Log
{
    /// <summary>
    /// The program's log: one line per entry, appended to Log\yyyyMMdd.log in the program folder.
    /// </summary>
    public static class LogHelper
    {
        private static readonly object _lock = new object();

        public static void WriteLog(MsgInfo msgInfo)
        {
            if (msgInfo == null)
            {
                return;
            }
            try
            {
                string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                lock (_lock)
                {
                    Directory.CreateDirectory(folder);
                    File.AppendAllText(Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                        $"{DateTime.Now:HH:mm:ss.fff} [{msgInfo.ErrLevel}] {msgInfo.Caption} {msgInfo.Content}{Environment.NewLine}");
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
