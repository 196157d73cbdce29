using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SI.ControllerMode;
using SI.MarsProxy.Mars;
using Singleton;
using Xunit.Sdk;

namespace EmbeddedHardwareRobotics.Tests
{
    /// <summary>
    /// UI threads of the tests' own (STA, background). Under Mono the open windows are one list for
    /// the whole process: a window one test leaves open is what the next test's "the visible window"
    /// or "the message box" finds, and a thread left in a modal loop holds the windows after it.
    /// </summary>
    public static class UiThread
    {
        private static readonly List<Thread> Started = new List<Thread>();

        /// <summary>Runs run (which shows its window and returns when the window closes) on a UI thread of its own.</summary>
        public static Thread Start(ThreadStart run)
        {
            var ui = new Thread(run) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            lock (Started)
                Started.Add(ui);
            ui.Start();
            return ui;
        }

        /// <summary>
        /// Closes every window still open (on its own thread), one at a time and the newest first,
        /// and waits for the UI threads to end; throws naming what would not close. One at a time: a window closed
        /// while a box it opened is still up closes inside the box's modal loop, which then takes
        /// the thread's quit for its own, and the thread's message loop runs on with no window.
        /// </summary>
        public static void EndAll()
        {
            var asked = new HashSet<Form>();
            Stopwatch clock = Stopwatch.StartNew();
            Form[] open;
            while ((open = OpenForms()).Length > 0 && clock.ElapsedMilliseconds < 20000)
            {
                Form newest = open.Last();
                if (asked.Add(newest))
                {
                    try
                    {
                        if (!newest.IsHandleCreated)
                            newest.Dispose();
                        else if (newest.InvokeRequired)
                            newest.BeginInvoke((Action)newest.Close);
                        else
                            newest.Close();   // a window of the test's own thread, which pumps no messages now
                    }
                    catch (InvalidOperationException)
                    {
                        // Closed meanwhile.
                    }
                }
                Thread.Sleep(50);
            }
            List<Thread> threads;
            lock (Started)
            {
                threads = Started.ToList();
                Started.Clear();
            }
            string[] alive = threads.Where(t => !t.Join(TimeSpan.FromMilliseconds(Math.Max(0, 20000 - clock.ElapsedMilliseconds)))).Select(t => "UI thread " + t.ManagedThreadId).ToArray();
            string[] left = OpenForms().Select(f => f.GetType().FullName).Concat(alive).ToArray();
            if (left.Length > 0)
                throw new InvalidOperationException("Left open after the test: " + string.Join(", ", left));
        }

        /// <summary>The open windows, oldest first, read from any thread.</summary>
        public static Form[] OpenForms()
        {
            for (;;)
            {
                try
                {
                    return Application.OpenForms.Cast<Form>().ToArray();
                }
                catch (InvalidOperationException)
                {
                    // A window opened or closed on its thread meanwhile.
                }
            }
        }
    }

    /// <summary>
    /// What every test run on this machine shares: the fixed ports of tests/App.config, and the
    /// folder Application.StartupPath names under dotnet test (the SDK's test-host folder, where the
    /// cloud dialogs, the Xcenter client and the card-model table look for their files). A test
    /// listens on those ports or puts files there while it holds this lock, a lock on a file that
    /// another run takes only when this one lets it go.
    /// </summary>
    public static class MachineWide
    {
        private static readonly object Sync = new object();
        private static FileStream _lock;
        private static int _holders;

        /// <summary>Waits for the lock (up to 10 minutes) and holds it until disposed; held again within the run, it counts.</summary>
        public static IDisposable Hold()
        {
            lock (Sync)
            {
                if (_holders == 0)
                {
                    _lock = new FileStream(Path.Combine(Path.GetTempPath(), "EmbeddedHardwareRobotics.Tests.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                    Stopwatch clock = Stopwatch.StartNew();
                    for (;;)
                    {
                        try
                        {
                            _lock.Lock(0, 1);
                            break;
                        }
                        catch (IOException) when (clock.Elapsed < TimeSpan.FromMinutes(10))
                        {
                            Thread.Sleep(200);
                        }
                    }
                }
                _holders++;
            }
            return new Release();
        }

        private sealed class Release : IDisposable
        {
            private bool _done;

            public void Dispose()
            {
                lock (Sync)
                {
                    if (!_done && --_holders == 0)
                        _lock.Dispose();
                    _done = true;
                }
            }
        }
    }

    /// <summary>
    /// A step of a test run in an AppDomain of its own (the same folder and configuration), which
    /// is unloaded after it. For a step that makes Mono load every type of the loaded assemblies
    /// (a chip loader's Assembly.GetTypes()): a type Mono fails to load there stays failed for
    /// the rest of its AppDomain, and the chip plug-ins' view models would fail in the later tests.
    /// </summary>
    public static class OwnDomain
    {
        public static void Run(Action step)
        {
            AppDomain domain = AppDomain.CreateDomain(step.Method.Name, null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(new Step(step).Run);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>The step, taken to the other AppDomain; its failure comes back as text (an assertion's exception does not cross).</summary>
        [Serializable]
        private sealed class Step
        {
            private readonly Action _step;

            public Step(Action step)
            {
                _step = step;
            }

            public void Run()
            {
                try
                {
                    _step();
                }
                catch (Exception e)
                {
                    throw new InvalidOperationException(e.ToString());
                }
            }
        }
    }

    /// <summary>
    /// The process-wide equipment registry (EquipmentManagerService): the cabinets a Mars scan
    /// registers stay there after the test, and a later scan of another device on the same port
    /// finds them beside its own.
    /// </summary>
    public static class MarsCabinets
    {
        /// <summary>Drops the cabinets registered for the stand-in link service's port (keys PortName_sender_output_index).</summary>
        public static void Forget()
        {
            EquipmentManagerService equipments = NormalSingleton<EquipmentManagerService>.Instance;
            foreach (var table in new[] { equipments.GetEquipmentDic(), equipments.GetEquipmentDicAll() })
            {
                foreach (string key in table.Keys.Where(k => k.StartsWith(MarsService.PortName + "_")).ToList())
                    table.TryRemove(key, out _);
            }
        }
    }

    /// <summary>After each test (TestAssembly.cs puts it on the assembly): the windows it left open are closed and its UI threads ended.</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class EndUiThreadsAttribute : BeforeAfterTestAttribute
    {
        public override void After(MethodInfo methodUnderTest)
        {
            UiThread.EndAll();
        }
    }
}
