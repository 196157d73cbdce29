using System;
using System.IO;

namespace Common.Log
{
    /// <summary>
    /// The program's log: Log\yyyy-MM-dd.log in the program folder, one line an entry.
    /// </summary>
    public static class LogHelper
    {
        private static readonly object _sync = new object();

        public static void WriteLog(MsgInfo msg)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            string line = $"{DateTime.Now:HH:mm:ss.fff} [{msg.ErrLevel}] {msg.Caption} {msg.Content}{Environment.NewLine}";
            try
            {
                lock (_sync)
                {
                    Directory.CreateDirectory(folder);
                    File.AppendAllText(Path.Combine(folder, $"{DateTime.Now:yyyy-MM-dd}.log"), line);
                }
            }
            catch (IOException)
            {
            }
        }
    }
}
