/*
 * Starts the monitoring UI after logging startup and hooking both unhandled-exception paths, then
 * runs MonitorMain with a flag taken from the first argument. Both handlers log the error. When
 * the message mentions OutOfMemory, they relaunch the executable with "false" and kill the current
 * process. Otherwise they write a timestamped minidump into the Log folder under the base
 * directory, and ClearDmpFile then trims that folder to the newest dumps.
 */
using SyveTra.GigabitSystem.Log;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Nova.Monitoring.UI.MonitorManager
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            SystemLogCtrl.Info("监控启动");
            // Windows Forms requires this mode to be set before any form is created.
            // CatchException routes UI-thread exceptions to Application_ThreadException instead of
            // the AppDomain handler.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += Application_ThreadException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The flag is true when there are no arguments or the first argument is "true" in any
            // letter case. Anything else gives false, including the "false" passed on an
            // out-of-memory relaunch.
            if (args == null || args.Length == 0 || args[0].ToLower() == "true")
                Application.Run(new MonitorMain(true));
            else
                Application.Run(new MonitorMain(false));
        }

        /// <summary>
        /// Current Domain Unhandled Exception
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e == null)
                return;

            // ExceptionObject can be a non-Exception object, and then nothing is logged or dumped.
            Exception ex = e.ExceptionObject as System.Exception;
            if (ex != null)
            {
                SystemLogCtrl.Error(string.Format("错误：{0} \r\n错误详情：{1}", ex.Message, ex.StackTrace));
                if (ex.Message.Contains("OutOfMemory"))
                {
                    //OOM错误,监控启动新的
                    Process.Start(Application.ExecutablePath, "false");
                    // The process ends here, so the dump and cleanup below are skipped for
                    // out-of-memory errors.
                    Process.GetCurrentProcess().Kill();
                }

                // The name is "M_" plus the local time to the second, so two dumps in the same
                // second share a name.
                SyveTra.GigabitSystem.SystemConfig.ExceptionHelper.TryDump(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Log", "M_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".dmp"),
                    SyveTra.GigabitSystem.SystemConfig.ExceptionHelper.Option.MiniDump);

                ClearDmpFile();
            }
        }

        /// <summary>
        /// Application Exception
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            if (e == null || e.Exception == null)
                return;

            SystemLogCtrl.Error(string.Format("错误：{0} \r\n错误详情：{1}", e.Exception.Message, e.Exception.StackTrace));
            if (e.Exception.Message.Contains("OutOfMemory"))
            {
                //OOM错误,监控启动新的
                Process.Start(Application.ExecutablePath, "false");
                Process.GetCurrentProcess().Kill();
            }

            SyveTra.GigabitSystem.SystemConfig.ExceptionHelper.TryDump(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Log", "M_" + DateTime.Now.ToString("yyyyMMdd_HHmmss")) + ".dmp",
                    SyveTra.GigabitSystem.SystemConfig.ExceptionHelper.Option.MiniDump);

            ClearDmpFile();
        }

        /// <summary>
        /// Clear Dmp File
        /// </summary>
        private static void ClearDmpFile(int remainFileMaxCount = 2)
        {
            try
            {
                var logDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Log");
                if (!Directory.Exists(logDir))
                    return;

                var dirInfo = new DirectoryInfo(logDir);
                var dirFileArr = dirInfo.GetFiles("*.dmp");

                // For example, with five dumps and the default of 2, the list is sorted newest
                // first and the three at indexes 2 to 4 are deleted.
                if (dirFileArr != null && dirFileArr.Length > 0 && dirFileArr.Length > remainFileMaxCount)
                {
                    var sortDirFileList = dirFileArr.OrderByDescending(m => m.CreationTime).ToList();

                    foreach (var dirFile in sortDirFileList)
                    {
                        // Only files past the newest remainFileMaxCount are deleted: with the
                        // default 2, indexes 0 and 1 stay. This covers only the dump files in
                        // Log.
                        if (sortDirFileList.IndexOf(dirFile) > (remainFileMaxCount - 1))
                            File.Delete(dirFile.FullName);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so cleanup failures do not escape the exception
                // handler that called it.
                SystemLogCtrl.Error("Error:" + ex.ToString());
            }
        }
    }
}
