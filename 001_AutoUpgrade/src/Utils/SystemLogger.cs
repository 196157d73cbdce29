/*
 * Appends timestamped lines to Log/Upgrader.log under the application base directory, and one lock
 * serialises the writers. Once the file passes 50 MB it is moved aside. Any exception inside the
 * method is swallowed, so a failed write does not reach callers.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace AutoUpgrade.Utils
{
    public class SystemLogger
    {
        static readonly string LogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", "Upgrader.log");
        static readonly object lockObj = new object();

        public static void WriteLog(params string[] message)
        {
            if (LogFile == null) return;

            try
            {
                lock (lockObj)
                {
                    string dir = Path.GetDirectoryName(LogFile);
                    if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);

                    var fi = new FileInfo(LogFile);
                    if (fi.Exists && fi.Length > 50 * 1024 * 1024)
                    {
                        // The rotated suffix is the count of files already in the Log folder:
                        // Upgrader.log plus Upgrader.log.1 gives 2, so the oversized log becomes
                        // Upgrader.log.2 and the next write starts a fresh file.
                        var count = Directory.GetFiles(dir).Count();
                        File.Move(LogFile, LogFile.Replace(".log", $".log.{count}"));
                    }

                    using (Stream fStream = new FileStream(LogFile, FileMode.Append))
                    {
                        foreach (var one in message)
                        {
                            var str = string.Format("{0}\t [@@@@@] {1}\r\n", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), one);
                            var data = Encoding.Default.GetBytes(str);
                            fStream.Write(data, 0, data.Length);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
