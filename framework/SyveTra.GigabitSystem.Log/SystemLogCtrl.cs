using System;
using System.IO;

namespace SyveTra.GigabitSystem.Log
{
    /// <summary>
    /// The program's system log: one file a day under Log\SystemLog in the program folder.
    /// </summary>
    public static class SystemLogCtrl
    {
        private static readonly object _lock = new object();

        public static string LogFolder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", "SystemLog"); }
        }

        public static void Info(string msg)
        {
            Write("INFO", msg);
        }

        public static void Error(string msg)
        {
            Write("ERROR", msg);
        }

        private static void Write(string level, string msg)
        {
            try
            {
                lock (_lock)
                {
                    Directory.CreateDirectory(LogFolder);
                    File.AppendAllText(Path.Combine(LogFolder, DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                        DateTime.Now.ToString("HH:mm:ss.fff") + " [" + level + "] " + msg + Environment.NewLine);
                }
            }
            catch (IOException)
            {
            }
        }
    }
}
