using System.Threading;

namespace Nova.SampleFrameWork.Utilities
{
    /// <summary>
    /// Waiting helpers.
    /// </summary>
    public static class ThreadUtils
    {
        /// <summary>Waits milliseconds, in slices of step milliseconds.</summary>
        public static void Delay(int milliseconds, int step)
        {
            int slice = System.Math.Max(1, step);
            for (int waited = 0; waited < milliseconds; waited += slice)
            {
                Thread.Sleep(System.Math.Min(slice, milliseconds - waited));
            }
        }
    }
}
