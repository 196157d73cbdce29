/*
 * Runs the monitor program's private static Main on a UI thread of its own by reflection, then
 * checks its start argument and its crash handlers. The handlers write the exception into today's
 * system log and leave an M_date_time.dmp dump in the Log folder, keeping the two newest dumps.
 * RunMonitor waits for a window with a handle, runs the test body on it, closes it through Invoke
 * and unhooks the two handlers Main registered. Worker-thread crashes are tested by invoking the
 * handler directly, without starting Main.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Nova.Monitoring.UI.MonitorManager;
using SyveTra.GigabitSystem.Log;
using Xunit;

namespace EmbeddedHardwareRobotics.Tests
{
    public class MonitorManagerTests
    {
        /// <summary>
        /// The Program type is not public, so it is looked up by its full name in MonitorMain's
        /// assembly.
        /// </summary>
        private static readonly Type Program = typeof(MonitorMain).Assembly.GetType("Nova.Monitoring.UI.MonitorManager.Program");
        private static readonly string LogDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");

        private static MethodInfo Member(string name)
        {
            return Program.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static);
        }

        // Runs Program.Main on a UI thread of its own, hands its window to the test, then closes the
        // window and takes back the crash handlers Main set on this process.
        private static void RunMonitor(string[] args, Action<MonitorMain> test)
        {
            MonitorMain window = null;
            // Main blocks in its message loop, so it runs on a separate thread while this thread
            // polls for the window.
            Thread ui = UiThread.Start(() => Member("Main").Invoke(null, new object[] { args }));
            try
            {
                // Polls up to 100 times at 100 ms, about ten seconds, for a MonitorMain whose
                // handle exists, so that Invoke can reach it.
                for (int i = 0; i < 100 && window == null; i++)
                {
                    Thread.Sleep(100);
                    window = Application.OpenForms.OfType<MonitorMain>().FirstOrDefault(f => f.IsHandleCreated);
                }
                Assert.NotNull(window);
                test(window);
            }
            finally
            {
                // The window belongs to the UI thread, so it is closed through Invoke; the ?.
                // skips this when no window appeared.
                window?.Invoke((Action)window.Close);
                ui.Join(10000);
                // A delegate built for the same static method compares equal to the one Main
                // added, so -= removes Main's handler from this process-wide event.
                Application.ThreadException -= (ThreadExceptionEventHandler)Delegate.CreateDelegate(
                    typeof(ThreadExceptionEventHandler), Member("Application_ThreadException"));
                AppDomain.CurrentDomain.UnhandledException -= (UnhandledExceptionEventHandler)Delegate.CreateDelegate(
                    typeof(UnhandledExceptionEventHandler), Member("CurrentDomain_UnhandledException"));
            }
        }

        private static string[] EmptyLogDir()
        {
            Directory.CreateDirectory(LogDir);
            foreach (string file in Directory.GetFiles(LogDir))
                File.Delete(file);
            return Directory.GetFiles(LogDir);
        }

        private static string SystemLogText()
        {
            // The log file is named after today's date, so a test that runs across midnight looks
            // in the wrong file.
            return File.ReadAllText(Path.Combine(SystemLogCtrl.LogFolder, DateTime.Now.ToString("yyyy-MM-dd") + ".log"));
        }

        [Fact]
        public void TheRestartArgumentOpensTheWindowInRestartMode()
        {
            // "false" as the first argument starts the window in restart mode, so IsNormalStart
            // must be false.
            RunMonitor(new[] { "false" }, window => Assert.False(window.IsNormalStart));
        }

        [Fact]
        public void AUiThreadCrashIsLoggedDumpedAndLogKeepsTheTwoNewestFiles()
        {
            EmptyLogDir();
            // Three empty dumps aged one, two and three days give pruning something to choose
            // from.
            for (int i = 1; i <= 3; i++)
            {
                string file = Path.Combine(LogDir, "old" + i + ".dmp");
                File.WriteAllText(file, "");
                // Mono takes a file's creation time as the earlier of its change and write times.
                File.SetCreationTime(file, DateTime.Now.AddDays(-i));
                File.SetLastWriteTime(file, DateTime.Now.AddDays(-i));
            }

            RunMonitor(new string[0], window =>
            {
                PaintEventHandler crash = null;
                // The handler removes itself before throwing, so the crash happens once instead of
                // on every later repaint.
                crash = (sender, e) =>
                {
                    window.Paint -= crash;
                    throw new InvalidOperationException("ui crash 046");
                };
                window.Invoke((Action)(() =>
                {
                    window.Paint += crash;
                    // Refresh paints at once, so the throw happens inside this Invoke on the UI
                    // thread. The window must still be alive afterwards.
                    window.Refresh();
                }));
                Assert.False(window.IsDisposed);
            });

            Assert.Contains("ui crash 046", SystemLogText());
            // Sorted by name, the new M_ dump comes before old1.dmp. The two older dumps must be
            // gone, leaving the two newest.
            string[] kept = Directory.GetFiles(LogDir).Select(Path.GetFileName).OrderBy(n => n).ToArray();
            Assert.Equal(2, kept.Length);
            Assert.Matches(@"^M_\d{8}_\d{6}\.dmp$", kept[0]);
            Assert.Equal("old1.dmp", kept[1]);
            Assert.True(Directory.Exists(SystemLogCtrl.LogFolder));
        }

        [Fact]
        public void ANonUiThreadCrashIsLoggedAndDumped()
        {
            EmptyLogDir();

            // Called on the test thread with IsTerminating true, as the runtime would call it for
            // a worker-thread crash; no window is needed.
            Member("CurrentDomain_UnhandledException").Invoke(null, new object[]
            {
                null, new UnhandledExceptionEventArgs(new InvalidOperationException("worker crash 046"), true)
            });

            Assert.Contains("worker crash 046", SystemLogText());
            Assert.Matches(@"^M_\d{8}_\d{6}\.dmp$", Path.GetFileName(Assert.Single(Directory.GetFiles(LogDir))));
        }

        [Fact]
        public void ACrashKeepsTheLogFilesBesideTheDumps()
        {
            EmptyLogDir();
            string[] logs = { "a.log", "b.log", "c.log" };
            foreach (string log in logs)
                File.WriteAllText(Path.Combine(LogDir, log), log);

            Member("CurrentDomain_UnhandledException").Invoke(null, new object[]
            {
                null, new UnhandledExceptionEventArgs(new InvalidOperationException("crash 046"), true)
            });

            // Pruning must count only dumps: the three .log files in the same folder have to
            // survive it.
            Assert.All(logs, log => Assert.True(File.Exists(Path.Combine(LogDir, log))));
        }
    }
}
