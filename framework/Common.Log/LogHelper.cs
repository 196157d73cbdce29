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

        public static void WriteLog(string caption, string content, ErrLevel errLevel)
        {
            WriteLog(new MsgInfo { Caption = caption, Content = content, ErrLevel = errLevel });
        }

        /// <summary>
        /// An exception's entry; every PathEnum goes to the one log.
        /// </summary>
        public static void WriteLog(string caption, Exception ex)
        {
            WriteLog(new MsgInfo { Caption = caption, Content = ex.ToString(), ErrLevel = ErrLevel.Error });
        }

        /// <summary>Logs where the caller stands: caption and the current call stack.</summary>
        public static void LogStackTrace(string caption)
        {
            WriteLog(new MsgInfo { Caption = caption, Content = Environment.StackTrace, ErrLevel = ErrLevel.Debug });
        }

        public static void WriteLog(string caption, Exception ex, ErrLevel errLevel, PathEnum path)
        {
            WriteLog(new MsgInfo { Caption = caption, Content = ex.ToString(), ErrLevel = errLevel });
        }

        /// <summary>An information entry.</summary>
        public static void WriteInfo(string content, PathEnum path)
        {
            WriteLog(new MsgInfo { Content = content, ErrLevel = ErrLevel.Information, FileNamePath = path });
        }
    }
}
