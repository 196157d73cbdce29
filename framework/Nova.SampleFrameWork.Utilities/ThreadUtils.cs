using System.Diagnostics;
using System.Threading;

namespace Nova.SampleFrameWork.Utilities
{
    /// <summary>
    /// Waiting helpers.
    /// </summary>
    public static class ThreadUtils
    {
        /// <summary>Blocks the calling thread for milliseconds, waking every step.</summary>
        public static void Delay(int milliseconds, int step = 10)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Thread.Sleep(System.Math.Max(1, System.Math.Min(step, milliseconds - (int)watch.ElapsedMilliseconds)));
            }
        }
    }
}
