using System.Diagnostics;
using System.Threading;
using System.Windows.Threading;

namespace Nova.SampleFrameWork.Utilities
{
    /// <summary>
    /// Waiting on a window's thread: the window keeps drawing and answering while it waits.
    /// </summary>
    public static class ThreadNewUtils
    {
        /// <summary>
        /// Waits milliseconds, every step letting the calling thread's dispatcher handle what is
        /// queued (a thread without a dispatcher just sleeps).
        /// </summary>
        public static void Delay(int milliseconds, int step = 10)
        {
            var dispatcher = Dispatcher.FromThread(Thread.CurrentThread);
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                if (dispatcher != null)
                {
                    var frame = new DispatcherFrame();
                    dispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(f => { ((DispatcherFrame)f).Continue = false; return null; }), frame);
                    Dispatcher.PushFrame(frame);
                }
                Thread.Sleep(System.Math.Max(1, System.Math.Min(step, milliseconds - (int)watch.ElapsedMilliseconds)));
            }
        }
    }
}
